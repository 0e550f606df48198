using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new device: an empty scene, no saved prefs, the game's static state as at
/// launch, online, Google Play sign-in working and an empty cloud slot. The scene is built as the
/// example builds it, and the log is kept.
/// </summary>
public abstract class SceneTest
{
    protected const string Gift = "Here's some Energy Bars!";
    protected const string Ask = "I need Energy Bars!  Please send me some!";

    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(log);
        Engine.Reset();
        PlayerPrefs.Use(null);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Social.localUser = new LocalUser();
        GooglePlayGames.CloudSlot.text = string.Empty;
        FB.UseGraph(Graph());
        ResetStatics();
    }

    // The game's static state as at launch, kept before any test changes it.
    static readonly Dictionary<FieldInfo, object> launch = new[] { typeof(Stuff), typeof(TagMan), typeof(Load_File_Array) }
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .ToDictionary(f => f, f => Copy(f.GetValue(null)));

    static object Copy(object value) { return value is Array array ? array.Clone() : value is List<string> list ? new List<string>(list) : value; }

    // Stuff reads the network state at launch.
    protected static void ResetStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> field in launch) { field.Key.SetValue(null, Copy(field.Value)); }
        Stuff.netVerified = Application.internetReachability.ToString();
    }

    // The player Sam (100); Ann (101) and Bob (102) use the game, Cy (103) and Di (104) do not.
    protected static string Graph(string requests = "", bool logged_in = true, string more = "")
    {
        return $$"""
            {"me":{"id":"100","first_name":"Sam","name":"Sam Lee"},
             "friends":[{"id":"101","name":"Ann","installed":true},{"id":"102","name":"Bob","installed":true},
                        {"id":"103","name":"Cy","installed":false},{"id":"104","name":"Di","installed":false}],
             "apprequests":[{{requests}}],"scores":[{"user":{"id":"101","name":"Ann"},"score":700}],
             "permissions":["public_profile"],"logged_in":{{(logged_in ? "true" : "false")}}{{more}}}
            """;
    }

    protected static string Request(string id, string from_id, string from_name, string message)
    {
        return $$"""{"id":"{{id}}_100","from":{"name":"{{from_name}}","id":"{{from_id}}"},"message":"{{message}}","created_time":"2026-12-01T10:00:00+0000"}""";
    }

    // Requests that reach the player after the panel has read the first ones.
    protected static void AddRequests(params string[] requests)
    {
        foreach (string request in requests) { FB.graph["apprequests"].AsArray().Add(JsonNode.Parse(request)); }
    }

    protected static string[] RequestIds()
    {
        return FB.graph["apprequests"].AsArray().Select(r => (string)r["id"]).ToArray();
    }

    protected static void Start(string graph = null)
    {
        if (graph != null) { FB.UseGraph(graph); }
        Scene.Build();
        Engine.Frames(60);
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
        Engine.Frames(60);
    }

    protected static UILabel Label(string name) { return GameObject.Find(name).GetComponent<UILabel>(); }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }

    // Money and gold are each held in three forms that must decode to the same amount.
    protected static void AssertMoney(int amount)
    {
        Assert.Equal(new[] { amount, (amount + 1283) * 9, amount * 7 + 15987 }, new[] { Stuff.mg_player_array[10], Stuff.mg_bin_array[4], Stuff.mg_bin_array[5] });
    }

    protected static void AssertGold(int amount)
    {
        Assert.Equal(new[] { amount, (amount + 1457) * 6, amount * 13 + 2763 }, new[] { Stuff.mg_player_array[11], Stuff.mg_bin_array[7], Stuff.mg_bin_array[10] });
    }
}
