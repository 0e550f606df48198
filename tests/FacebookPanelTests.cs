/*
 * Checks what opening the Facebook panel does on its own, through login, logout and the first
 * frames: the bonus labels, payouts, gifts, asks, invites and news layout, and retries. Each test
 * presets Stuff, TagMan, PlayerPrefs or the graph before Start, because the panel reads them while
 * the scene's first frames run. Money and gold are checked with AssertMoney and AssertGold, which
 * check all three stored forms at once.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class FacebookPanelTests : SceneTest
{
    [Fact]
    public void Opening_the_panel_fills_the_bonus_labels_and_shows_the_not_logged_notice()
    {
        // A logged-out graph still initialises FB while online, and the labels show the default
        // bonuses.
        Start(Graph(logged_in: false));

        Assert.True(FB.IsInitialized);
        Assert.Equal(new[] { "+10000", "+25", "Earn 25" }, new[] { Label("loginBonus_money").text, Label("loginBonus_gold").text, Label("inviteBonus_gold").text });
        Assert.True(Shown("Group_notlogged"));
        Assert.False(Shown("requiresInternet"));
    }

    [Fact]
    public void Offline_the_panel_asks_for_internet_and_locks_the_portal()
    {
        // Reachability is set before ResetStatics so that Stuff.netVerified reads as offline.
        // Going offline also drops the preset 26 in equip[59] to 0.
        Application.internetReachability = NetworkReachability.NotReachable;
        ResetStatics();
        Stuff.equip[59] = 26;

        Start();

        Assert.True(Shown("requiresInternet"));
        Assert.False(FB.IsInitialized);
        Assert.Equal(0, Stuff.equip[59]);
    }

    [Theory]
    [InlineData(30000, 60, 60, "+10000", "+25", "Earn 25")]
    [InlineData(25000, 50, 50, "+25000", "+50", "Earn 50")]
    public void Remote_rewards_above_their_caps_fall_back_to_the_defaults(int money, int gold, int invite, string money_label, string gold_label, string invite_label)
    {
        // The first row exceeds the caps and falls back to 10000/25/25. The second row stays
        // within them and is shown as given.
        TagMan.FB_logreward_money = money;
        TagMan.FB_logreward_gold = gold;
        TagMan.FB_invite_reward = invite;

        Start(Graph(logged_in: false));

        Assert.Equal(new[] { money_label, gold_label, invite_label }, new[] { Label("loginBonus_money").text, Label("loginBonus_gold").text, Label("inviteBonus_gold").text });
    }

    [Fact]
    public void First_login_welcomes_the_player_and_pays_and_saves_the_bonus_once()
    {
        Start(Graph(logged_in: false));

        Click("FB_button_login");

        // The welcome uses first_name, not the full name.
        Assert.Equal("Welcome back, Sam", Label("Label_welcome").text);
        Assert.Equal("Welcome back, Sam", Label("Label_welcome_b").text);
        AssertMoney(10000);
        AssertGold(25);
        // Slots 250 and 251 of the comma-separated save hold the money and gold just paid.
        Assert.Equal("10000,25", string.Join(",", PlayerPrefs.GetString("data").Split(',').Skip(250).Take(2)));
        Assert.Equal(25, Stuff.equip[59]);
        Assert.True(Shown("like_button"));
        Assert.Contains("Track: OpenGame:organic", log.ToString());

        Click("FB_button_logout");
        // Clicking Facebook_Control logs in again, and the amounts must not grow: the bonus is
        // paid once.
        Click("Facebook_Control");

        Assert.True(FB.IsLoggedIn);
        AssertMoney(10000);
        AssertGold(25);
    }

    [Fact]
    public void A_cancelled_login_shows_the_not_logged_notice_and_pays_nothing()
    {
        Start(Graph(logged_in: false, more: ",\"cancel_login\":true"));
        // The notice is hidden first so that seeing it afterwards proves the cancel path showed
        // it.
        Group("Group_notlogged").SetActive(false);

        Click("FB_button_login");

        Assert.False(FB.IsLoggedIn);
        Assert.True(Shown("Group_notlogged"));
        AssertMoney(0);
    }

    [Fact]
    public void Invited_friends_who_joined_pay_the_invite_gold_once_and_leave_the_saved_list()
    {
        // Bob (102) now has the game, so he pays 25 gold and leaves the list. Cy (103) has not
        // joined and stays.
        PlayerPrefs.SetString("ites_inv", "102;103");
        Stuff.equip[60] = 981476; // the login bonus was paid on an earlier run

        Start();

        AssertGold(25);
        Assert.Equal("Bob", Label("Label_newfriendlist").text);
        Assert.Equal("103", PlayerPrefs.GetString("ites_inv"));
        Assert.True(PlayerPrefs.HasKey("data"));

        Click("FB_button_logout");
        Click("FB_button_login");

        // After logging in again only 103 is saved, so no more gold is paid.
        AssertGold(25);
    }

    [Fact]
    public void Gifts_add_energy_bars_and_one_gift_or_ask_per_sender_is_kept()
    {
        Stuff.equip[62] = 100;
        Stuff.mg_player_array[0] = 900;

        // Ann sent two gifts and Bob two asks. One gift gives one bar, equip[31] becomes 31, and
        // of the four requests only Bob's first ask, 5002, survives.
        Start(Graph(string.Join(",", Request("5001", "101", "Ann", Gift), Request("5002", "102", "Bob", Ask), Request("5003", "101", "Ann", Gift), Request("5004", "102", "Bob", Ask))));

        Assert.Equal(new[] { 1, 31 }, new[] { Stuff.equip[11], Stuff.equip[31] });
        Assert.Equal("Ann", Label("Label_friendsent").text);
        Assert.Equal("Bob", Label("Label_friendrequest").text);
        Assert.Equal(new[] { "5002_100" }, RequestIds());
        Assert.Equal(new Vector3(-90f, 180f, 0f), Group("news_sent").transform.localPosition);
        Assert.Equal(new Vector3(-90f, 0f, 0f), Group("news_request").transform.localPosition);
        Assert.Equal("2", Label("red_circle_number").text);
        // The player's 900 score is posted on opening.
        Assert.Contains("{\"user\":{\"id\":\"100\",\"name\":\"Sam Lee\"},\"score\":900}", FB.graph["scores"].ToJsonString());
    }

    [Fact]
    public void Energy_gifts_are_capped_at_three_a_sender_and_nine_bars()
    {
        // Each sender gives at most 3 of the 5 bars, so the log shows +6. Starting from 8, the
        // total is capped at 9, and equip[31] is 9 × 31 = 279.
        Stuff.equip[11] = 8;
        TagMan.FB_energy_gift = 5;

        Start(Graph(Request("5001", "101", "Ann", Gift) + "," + Request("5002", "102", "Bob", Gift)));

        Assert.Equal(new[] { 9, 279 }, new[] { Stuff.equip[11], Stuff.equip[31] });
        // Several senders are listed with a trailing ", ".
        Assert.Equal("Ann, Bob, ", Label("Label_friendsent").text);
        Assert.Contains("Track: Energy +6", log.ToString());
        Assert.Empty(RequestIds());
    }

    [Fact]
    public void Old_invites_sent_to_the_player_are_deleted()
    {
        Start();
        Click("FB_button_invite");
        // The panel's own invite text, once it comes back as a request to the player, is deleted
        // at the next login.
        string invite = (string)FB.graph["sent"][0]["message"];
        AddRequests(Request("5009", "101", "Ann", invite));

        Click("FB_button_logout");
        Click("FB_button_login");

        Assert.Empty(RequestIds());
    }

    [Fact]
    public void All_three_news_are_stacked_and_counted_on_the_badge()
    {
        // Ann (101) has the game, so a friend-joined news item is added to the gift and the ask.
        PlayerPrefs.SetString("ites_inv", "101");

        Start(Graph(Request("5001", "101", "Ann", Gift) + "," + Request("5002", "102", "Bob", Ask)));

        Assert.True(Shown("Group_news"));
        // With three news items they stack at 180, 30 and -100; with only a gift and an ask, the
        // gift sits at 180 and the ask at 0.
        Assert.Equal(new Vector3(-90f, 180f, 0f), Group("news_friendjoined").transform.localPosition);
        Assert.Equal(new Vector3(-90f, 30f, 0f), Group("news_sent").transform.localPosition);
        Assert.Equal(new Vector3(-90f, -100f, 0f), Group("news_request").transform.localPosition);
        Assert.Equal("3", Label("red_circle_number").text);
        Assert.True(GameObject.Find("ChaChing").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void With_no_news_the_invite_tab_is_shown_and_the_badge_hidden()
    {
        Start();

        Assert.True(Shown("Group_invite"));
        Assert.False(Shown("Group_news"));
        Assert.False(Shown("red_circle"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(55, 55)]
    public void Logout_locks_the_portal_unless_55_and_asks_MG_to_check_the_location(int portal, int locked)
    {
        Stuff.equip[59] = portal;
        Start();
        log.GetStringBuilder().Clear();

        Click("FB_button_logout");

        Assert.False(FB.IsLoggedIn);
        Assert.Equal(locked, Stuff.equip[59]);
        Assert.Contains("SendMessage CheckLocation7 has no receiver!", log.ToString());
    }

    [Theory]
    [InlineData("me", null)]
    [InlineData("me/friends", null)]
    [InlineData("me/apprequests", null)]
    [InlineData("me/apprequests", "FB_button_getRequestIds")]
    [InlineData("me/permissions", "Button_highscores")]
    [InlineData("app/scores", "Button_highscores")]
    public void A_failing_query_is_tried_again_three_times_at_most(string failing, string button)
    {
        // Queries made on opening fail from the start. Queries made by a button are set to fail
        // only after Start, so opening succeeds.
        Start(button == null ? Graph(more: ",\"failing\":[\"" + failing + "\"]") : null);
        if (button != null)
        {
            FB.graph["failing"] = new JsonArray(failing);
            Click(button);
        }

        Assert.NotNull(FB.graph["errors"]);
        // Four entries per query are the first try plus three retries.
        Assert.All(FB.graph["errors"].AsArray().GroupBy(query => (string)query), tries => Assert.Equal(4, tries.Count()));
    }

    // Finds an object of the scene whether it is shown or not.
    static GameObject Group(string name) { return Engine.objects.First(o => o.name == name); }
}
