/*
 * Drives the Facebook panel's buttons in a built scene and checks what they leave behind in the
 * fake graph, the saved prefs, the labels and the console log. Each test builds the scene with
 * Start, sometimes with a graph holding pending requests or a deep link, then presses buttons with
 * Click. Sent requests are read from FB.graph["sent"] and deleted requests from what remains in
 * "apprequests". Requests added with AddRequests after Start arrive after the panel has read the
 * first batch, so only the button under test handles them.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class FacebookButtonTests : SceneTest
{
    /// <summary>
    /// The request_ids value percent-decodes to "6001,6002" and ref to
    /// "notif,YOUR_FACEBOOK_OBJECT_ID"; the deep-link tests expect all three values to be listed
    /// but only 6001 or 6002 to be picked.
    /// </summary>
    const string DeepLink = ",\"deep_link\":\"https://game.example/?request_ids=6001%2C6002&ref=notif%2CYOUR_FACEBOOK_OBJECT_ID\"";

    /// <summary>
    /// Returns the recipient ids of the i-th sent request as strings, in the order they were sent.
    /// </summary>
    static string[] SentTo(int i) { return FB.graph["sent"][i]["to"].AsArray().Select(id => (string)id).ToArray(); }

    [Fact]
    public void Invite_saves_the_ids_of_friends_who_do_not_use_the_game()
    {
        // In the default graph only Cy (103) and Di (104) lack the game, so their ids are saved
        // joined by ";".
        Start();

        Click("FB_button_invite");

        Assert.Equal("103;104", PlayerPrefs.GetString("ites_inv"));
    }

    [Fact]
    public void Invite_with_nobody_to_invite_saves_nothing()
    {
        Start();
        // With every friend marked installed there is nobody to invite, and the ites_inv key must
        // not be written at all, not even as an empty string.
        foreach (JsonNode friend in FB.graph["friends"].AsArray()) { friend["installed"] = true; }

        Click("FB_button_invite");

        Assert.False(PlayerPrefs.HasKey("ites_inv"));
    }

    [Fact]
    public void Sending_energy_bars_deletes_the_pending_asks_of_the_friends_it_reaches()
    {
        // Bob's ask 5002 is pending, and the gift goes to Ann and Bob, so his ask is among those
        // reached and removed.
        Start(Graph(Request("5002", "102", "Bob", Ask)));

        Click("FB_button_send");

        Assert.Equal(Gift, (string)FB.graph["sent"][0]["message"]);
        Assert.Equal(new[] { "101", "102" }, SentTo(0));
        Assert.Empty(RequestIds());
    }

    [Fact]
    public void Asking_for_energy_bars_reaches_the_friends_who_use_the_game()
    {
        Start();

        Click("FB_button_askfor");

        Assert.Equal(Ask, (string)FB.graph["sent"][0]["message"]);
        Assert.Equal(new[] { "101", "102" }, SentTo(0));
        Assert.Contains("Track: Facebook:request_energy", log.ToString());
    }

    [Theory]
    [InlineData("Button_invite", "Group_invite")]
    [InlineData("Button_send", "Group_send")]
    [InlineData("Button_request", "Group_request")]
    [InlineData("Button_like", "Group_like")]
    public void Each_tab_shows_its_group(string button, string group)
    {
        Start();

        Click(button);

        Assert.True(Shown(group));
        // Assert.Single with Shown as the predicate means exactly one of the seven groups is
        // active.
        Assert.Single(new[] { "Group_news", "Group_invite", "Group_send", "Group_request", "Group_highscores", "Group_notlogged", "Group_like" }, Shown);
    }

    [Fact]
    public void High_scores_ask_for_publish_actions_post_the_score_and_list_the_top_ten()
    {
        // A score of 900 puts the player above Ann's 700, so row 0 is the player's full name.
        Stuff.mg_player_array[0] = 900;
        Start();

        Click("Button_highscores");

        Assert.True(Shown("Group_highscores"));
        Assert.Contains("publish_actions", FB.graph["permissions"].ToJsonString());
        Assert.Equal(100, Stuff.equip[62]);
        Assert.Equal(new[] { "Sam Lee", "900", "Ann", "700" }, new[] { Label("friend_name[0]").text, Label("friend_score[0]").text, Label("friend_name[1]").text, Label("friend_score[1]").text });
    }

    [Fact]
    public void More_than_ten_scores_fill_the_ten_labels()
    {
        // This adds P0 to P10 with scores 600 down to 590; with Ann at 700 ranked first, the ten
        // labels end at P8, and P9 and P10 fall off the list.
        for (int i = 0; i < 11; i++) { FB.graph["scores"].AsArray().Add(JsonNode.Parse("{\"user\":{\"id\":\"2" + i + "\",\"name\":\"P" + i + "\"},\"score\":" + (600 - i) + "}")); }
        Stuff.equip[62] = 100;
        Start();

        Click("Button_highscores");

        Assert.Equal(new[] { "Ann", "P8" }, new[] { Label("friend_name[0]").text, Label("friend_name[9]").text });
        // Twelve scores for ten labels must not cause an indexing exception.
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void Tabs_show_the_not_logged_notice_when_logged_out_and_do_nothing_offline()
    {
        Start();
        Click("FB_button_logout");
        Click("Button_send");
        Assert.True(Shown("Group_notlogged"));
        Assert.False(Shown("Group_send"));

        Engine.Reset();
        // Reachability is set before ResetStatics because ResetStatics copies it into
        // Stuff.netVerified.
        Application.internetReachability = NetworkReachability.NotReachable;
        ResetStatics();
        Start();
        Click("Button_send");
        Assert.False(Shown("Group_send"));
    }

    [Fact]
    public void Request_ids_turn_gifts_into_energy_bars_and_delete_what_was_counted()
    {
        Start();
        // Two gifts from Ann count once, so there is one bar. The gifts are deleted and Bob's ask
        // 6003 is kept. The info label shows the ids without their "_100" suffix.
        AddRequests(Request("6001", "101", "Ann", Gift), Request("6002", "101", "Ann", Gift), Request("6003", "102", "Bob", Ask));

        Click("FB_button_getRequestIds");

        Assert.Equal("Energy Bars:  1", Label("energybars_label").text);
        Assert.Equal("SENT Energy Bars:\nAnn;101  6001\n\nASKFOR Energy Bars:\nBob;102  6003\n", Label("info").text);
        Assert.Equal(new[] { "6003_100" }, RequestIds());
    }

    [Fact]
    public void Deep_link_request_ids_are_listed_and_one_is_picked()
    {
        Start(Graph(more: DeepLink));

        Click("FB_button_getdeeplink");

        Assert.Equal("Request Ids:\n6001\n6002\nYOUR_FACEBOOK_OBJECT_ID\n", Label("request_ids").text);
        // The picked id comes from request_ids, never from the ref value.
        Assert.Contains(Stuff.facebook_requestId, new[] { "6001", "6002" });
    }

    [Fact]
    public void Without_a_deep_link_the_log_says_so()
    {
        Start();

        Click("FB_button_getdeeplink");

        // The default graph has no deep_link key.
        Assert.Equal("Empty GetDeepLink\n", Label("log").text);
    }

    [Theory]
    [InlineData("FB_button_getdeeplink")]
    [InlineData("FB_button_processRequestIds")]
    public void A_deep_link_without_request_ids_is_read_without_error(string button)
    {
        // A deep link that carries only ref has no request_ids to split.
        Start(Graph(more: ",\"deep_link\":\"https://game.example/?ref=bookmarks\""));

        Click(button);

        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void Deep_link_requests_set_the_gift_and_ask_flags_and_are_deleted()
    {
        Start(Graph(more: DeepLink));
        // Unlike the request-ids button, this path also deletes the ask once its flag is set.
        AddRequests(Request("6001", "101", "Ann", Gift), Request("6002", "102", "Bob", Ask));

        Click("FB_button_processRequestIds");

        Assert.True(Stuff.friend_sent_energybar);
        Assert.True(Stuff.friend_request_energybar);
        Assert.Empty(RequestIds());
    }

    [Fact]
    public void A_deep_link_request_that_is_gone_does_not_stop_the_others()
    {
        Start(Graph(more: DeepLink));
        // Request 6002 is named in the deep link but absent from the graph.
        AddRequests(Request("6001", "101", "Ann", Gift));

        Click("FB_button_processRequestIds");

        Assert.True(Stuff.friend_sent_energybar);
        Assert.Empty(RequestIds());
    }

    [Fact]
    public void The_game_link_is_posted_after_publish_actions_is_granted()
    {
        Start();

        Click("FB_button_postgamelink");

        // Publish permission is asked for first, so the login result is logged before the post
        // succeeds. One feed entry shows the link was posted once.
        Assert.Contains("Login result:", Label("log").text);
        Assert.Contains("Success PostGame", Label("log").text);
        Assert.Single(FB.graph["feed"].AsArray());
    }

    [Fact]
    public void The_banner_image_is_posted_by_url()
    {
        Start();

        Click("FB_button_postimage");

        Assert.StartsWith("Success PostImage:\n{\"id\":", Label("log").text);
    }

    [Fact]
    public void The_profile_shows_the_user_id_and_is_asked_for_once()
    {
        Start();
        // Sixty frames beyond Start's sixty must still leave a single "calling FB.API..." in the
        // log.
        Engine.Frames(60);

        Assert.Equal("user_id: \n100", Label("user_id").text);
        Assert.Equal("\ncalling FB.API...\nAPICallback...", Label("log").text);
    }
}
