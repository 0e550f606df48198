/*
 * Checks the menu buttons and the rotator: the store link, both video-ad providers chosen through
 * Stuff.videoad_provider, and the rotation the rotator builds up over sixty frames.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void More_games_opens_the_store_page()
    {
        Start();

        Click("button_moregames");

        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/developer?id=Example+Developer", log.ToString());
    }

    [Fact]
    public void The_Chartboost_video_blocks_the_screen_and_fades_the_music()
    {
        Stuff.videoad_provider = 1;
        Start();

        Click("button_vungle");

        Assert.Contains("Chartboost: rewarded video shown at location Map", log.ToString());
        Assert.Equal(new Vector3(0f, 0f, -25f), GameObject.Find("blocker_ad").transform.localPosition);
        // The iTween stub sets volume at once, so the fade is already at 0.
        Assert.Equal(0f, GameObject.Find("MusicPlayer").GetComponent<AudioSource>().volume);
        Assert.True(Stuff.ad_showing && Stuff.video_ad_started);
        Assert.Equal(new Vector3(60f, 1900f, -20f), GameObject.Find("tapjoy_panel").transform.localPosition);
    }

    [Fact]
    public void The_Tapjoy_video_only_sets_its_flags()
    {
        Stuff.videoad_provider = 2;
        Start();

        Click("button_vungle");

        Assert.True(Stuff.tapjoy_video_toggle);
        // Tapjoy sets its toggle but does not show the blocker, and it moves the tapjoy panel like
        // Chartboost does.
        Assert.False(Stuff.ad_showing);
        Assert.Equal(new Vector3(60f, 1900f, -20f), GameObject.Find("tapjoy_panel").transform.localPosition);
    }

    [Fact]
    public void The_rotator_turns_a_quarter_turn_a_second_on_top_of_its_start_rotation()
    {
        // Building without Start's frames lets the start rotation be set before any frame runs.
        Scene.Build();
        Transform turned = GameObject.Find("SimpleRotatorCS").transform;
        turned.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));

        Engine.Frames(60);

        Quaternion q = turned.localRotation;
        // The expected value is Euler(90, 0, 0) multiplied by a 90° turn about the negative local
        // z axis: (0.707, 0, 0, 0.707) × (0, 0, -0.707, 0.707) gives (0.5, 0.5, -0.5, 0.5),
        // compared within 1e-4.
        Assert.Equal(new[] { 0.5, 0.5, -0.5, 0.5 }, new double[] { q.x, q.y, q.z, q.w }, (a, b) => System.Math.Abs(a - b) < 1e-4);
    }
}
