/*
 * Starts a rewarded video ad through the provider chosen in Stuff.videoad_provider, then moves the
 * Tapjoy panel out of view. Start looks up the music player and the Tapjoy listener by object
 * name.
 */
using UnityEngine;

public class button_vungle : MonoBehaviour
{
    public GameObject tapjoy_panel;
    public GameObject music_player;
    public GameObject blocker_ad;
    TapjoySample_ES tapjoy_control;

	// Use this for initialization
	void Start () {
        // The fields are assigned only when the object is found, so otherwise any value set in the
        // inspector stays.
        if (GameObject.Find("MusicPlayer")) { music_player = GameObject.Find("MusicPlayer"); }
        if (GameObject.Find("Tapjoy_Listener_INIT")) 
        { 
            tapjoy_control = GameObject.Find("Tapjoy_Listener_INIT").GetComponent<TapjoySample_ES>(); 
        }
	}
    void OnClick()
    {
        Stuff.vungle_step = 0;
        Stuff.video_ad_started = true;
        // Handles provider 0, 1 or 2. Any other value only resets the step, sets the started flag
        // and moves the panel.
        switch (Stuff.videoad_provider)
        {
            case 0:
                Stuff.tapjoy_video_toggle = false;
                break;
            case 1:
                ChartboostAndroid.showRewardedVideo("Map");
                // Brings the ad blocker to the centre at z -25 while the Chartboost video plays.
                blocker_ad.transform.localPosition = new Vector3(0f, 0f, -25f);
                Stuff.ad_showing = true;
                // Fades the music volume to 0 over one second, leaving the pitch at 1.
                iTween.AudioTo(music_player, 0f, 1f, 1f);
                Stuff.tapjoy_video_toggle = false;
                break;
            case 2:
                Stuff.tapjoy_OFF_buffer = false;
                Stuff.tapjoy_video_toggle = true;
                break;
        }
        // Moves the panel to y 1900, which takes it out of view, whichever provider was used.
        tapjoy_panel.transform.localPosition = new Vector3(60f, 1900f, -20f);
    }
}
