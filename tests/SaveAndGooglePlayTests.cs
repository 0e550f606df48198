/*
 * Checks how the game's state is saved to PlayerPrefs and the cloud and restored from them. It
 * also checks how Google Play sign-in decides between the local and cloud saves, and what its test
 * buttons report. Tests that need two runs call Engine.Reset and ResetStatics but keep
 * PlayerPrefs, so the second run reads what the first run saved. CloudSlot.text stands for the
 * cloud save.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SaveAndGooglePlayTests : SceneTest
{
    /// <summary>
    /// The debug text ends this way whenever the local save wins and is uploaded.
    /// </summary>
    const string Uploaded = "Checking Cloud File...\nLOCAL file is newer.  Uploading LOCAL file";

    // A save of the game's own layout: the mark in slot 0, XP in slot 240, money in slot 250.
    static string Save(int xp, int money = 0, string mark = "1zo1")
    {
        string[] slots = Enumerable.Repeat("0", 420).ToArray();
        slots[0] = mark;
        slots[240] = "" + xp;
        slots[250] = "" + money;
        return string.Join(",", slots);
    }

    [Fact]
    public void The_cloud_string_packs_Stuff_into_420_slots()
    {
        Stuff.equip[0] = 7;
        Stuff.autofire_on = true;
        Stuff.tech_slot_equipped[4] = "laser";

        Start();

        // Splitting on spaces gives 421 parts with an empty last one, so each of the 420 slots is
        // followed by a space. Booleans are written as "True".
        string[] slots = GameObject.Find("Cloud_file_create").GetComponent<Cloud_file_create>().cloud_super_string.Split(' ');
        Assert.Equal(421, slots.Length);
        Assert.Equal(new[] { "True", "7", "laser", "" }, new[] { slots[87], slots[90], slots[298], slots[420] });
    }

    [Fact]
    public void A_later_run_restores_what_the_first_login_saved()
    {
        Start();

        Engine.Reset();
        ResetStatics();
        // The second run is logged out, so everything it shows comes from the save written by the
        // first login.
        Start(Graph(logged_in: false));

        AssertMoney(10000);
        AssertGold(25);
        Assert.Equal(981476, Stuff.equip[60]);
    }

    [Fact]
    public void Only_a_lowercase_true_turns_a_saved_flag_on()
    {
        string[] slots = Save(0).Split(',');
        // "True" is how the cloud string writes a flag, yet only "true" in slot 88 turns one on
        // when loading.
        slots[87] = "True";
        slots[88] = "true";
        PlayerPrefs.SetString("data", string.Join(",", slots));

        Start(Graph(logged_in: false));

        Assert.False(Stuff.autofire_on);
        Assert.True(Stuff.auto_buyammo);
    }

    [Theory]
    [InlineData(200, "CLOUD file is newer.  Using CLOUD file", 200)]
    [InlineData(50, "LOCAL file is newer.  Uploading LOCAL file", 100)]
    public void Signed_in_the_save_with_more_XP_wins(int cloud_xp, string ending, int xp)
    {
        Stuff.mg_player_array[0] = 100;
        Start(); // the first login saves XP 100 and 10000 money

        Engine.Reset();
        ResetStatics();
        CloudSlot.text = Save(cloud_xp, 5000);
        Start(Graph(logged_in: false));

        Assert.True(Stuff.GPGS_loggedin);
        Assert.EndsWith(ending, Stuff.debug);
        Assert.Equal(xp, Stuff.mg_player_array[0]);
        // A cloud save with 200 XP replaces XP and money (5000). A cloud save with 50 XP loses,
        // and the local 100 XP and 10000 money are kept.
        Assert.Equal(xp == 200 ? 5000 : 10000, Stuff.mg_player_array[10]);
    }

    [Theory]
    [InlineData("1zo1,9", Uploaded)]
    [InlineData("0zo0", Uploaded)]
    [InlineData("tie", "Checking Cloud File...  Splitting file to array...  Comparing XP from CLOUD to LOCAL...\n" + "LOCAL file is newer.  Uploading LOCAL file")]
    public void A_short_or_unmarked_cloud_save_or_a_tie_keeps_the_local_one(string cloud, string ending)
    {
        PlayerPrefs.SetString("data", Save(100, 1000));
        // "1zo1,9" is longer than 4 characters, so it is used as is: a two-slot save. "0zo0"
        // becomes a full save with 200 XP but a different mark. A tie has equal XP.
        CloudSlot.text = cloud == "tie" ? Save(100, 5000) : cloud.Length > 4 ? cloud : Save(200, 5000, cloud);

        Start(Graph(logged_in: false));

        Assert.EndsWith(ending, Stuff.debug);
        Assert.Equal(1000, Stuff.mg_player_array[10]);
    }

    [Fact]
    public void The_resign_button_signs_in_again_and_checks_the_cloud_again()
    {
        Start(Graph(logged_in: false));
        // Clearing debug shows that the sign-in and the cloud check run again on the click.
        Stuff.debug = string.Empty;

        Click("googleplay_resign_in_safety_ES2");

        Assert.Equal("\n" + Uploaded, Stuff.debug);
    }

    [Fact]
    public void Signed_in_the_test_buttons_report_and_the_leaderboard_opens()
    {
        Start(Graph(logged_in: false));

        Click("googleplay_loadcloud_test");
        Assert.Equal("Loading from Cloud...", Stuff.debug);
        Click("googleplay_savecloud_test");
        Assert.StartsWith("Saving random number: ", Stuff.debug);
        Click("googleplay_leaderboards");
        Assert.Contains("Social.ShowLeaderboardUI", log.ToString());
    }

    [Fact]
    public void Signed_out_the_test_buttons_say_not_logged_in()
    {
        // Turning sign-in off before Start makes Google Play stay signed out.
        Social.localUser.signInAvailable = false;
        Start(Graph(logged_in: false));

        Click("googleplay_loadcloud_test");
        Assert.Equal("Not logged in", Stuff.debug);
        Stuff.debug = string.Empty;
        Click("googleplay_savecloud_test");
        Assert.Equal("Not logged in", Stuff.debug);
        Click("googleplay_leaderboards");
        Assert.DoesNotContain("Social.ShowLeaderboardUI", log.ToString());
    }
}
