/*
 * When clicked, shows the leaderboard screen, but only if Google Play Games is logged in.
 */
using UnityEngine;

public class googleplay_leaderboards : MonoBehaviour {

    private void OnClick()
    {
        if(Stuff.GPGS_loggedin){ Social.ShowLeaderboardUI(); }
    }
}
