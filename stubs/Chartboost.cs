// Stand-in for the Chartboost ad service: it only tells that the rewarded video is shown.
using UnityEngine;

public static class ChartboostAndroid
{
    public static void showRewardedVideo(string location)
    {
        Debug.Log("Chartboost: rewarded video shown at location " + location);
    }
}
