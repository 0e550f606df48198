// Stand-in for the Facebook SDK for Unity and its Graph server: only the members that the game's
// scripts call, answering from a small in-memory graph for one player that the host loads (FB.UseGraph).
// Every answer arrives on a later frame of the engine stand-in's loop, as the real SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Facebook;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public class FBResult
{
    public string Error;
    public string Text = string.Empty;
    public Texture2D Texture;
}

public static class FB
{
    // me {id, first_name, name}; friends [{id, name, installed}]; apprequests [{id, from {name, id},
    // message, created_time}]; scores [{user {id, name}, score}]; permissions [names]; deep_link;
    // logged_in (kept from an earlier run); cancel_login (the player cancels the login dialog);
    // failing (paths the server answers with an error, as with an expired token or no network).
    // The server adds sent (app requests sent), feed (posts) and errors (the queries it failed).
    public static JsonObject graph = new JsonObject();

    static int next_id = 9000;

    // Compact, and ' and & are not escaped.
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    public static string UserId { get { return IsLoggedIn ? (string)graph["me"]["id"] : string.Empty; } }

    public static void UseGraph(string json)
    {
        graph = JsonNode.Parse(json).AsObject();
        IsInitialized = false;
        IsLoggedIn = false;
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        Engine.Later(() =>
        {
            IsInitialized = true;
            IsLoggedIn = (bool?)graph["logged_in"] == true;
            onInitComplete();
        });
    }

    public static void ActivateApp() { }

    public static void Login(string scope, FacebookDelegate callback)
    {
        if ((bool?)graph["cancel_login"] == true)
        {
            Answer(callback, null, string.Empty);
            return;
        }
        IsLoggedIn = true;
        JsonArray granted = graph["permissions"].AsArray();
        foreach (string permission in scope.Split(','))
        {
            if (!granted.Any(p => (string)p == permission)) { granted.Add(permission); }
        }
        Answer(callback, null, Write(new JsonObject { ["user_id"] = UserId, ["granted_scopes"] = scope }));
    }

    public static void Logout() { IsLoggedIn = false; }

    public static void GetDeepLink(FacebookDelegate callback)
    {
        Answer(callback, null, (string)graph["deep_link"] ?? string.Empty);
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        string path = query.TrimStart('/').Split('?')[0];
        bool failing = graph["failing"]?.AsArray().Any(p => (string)p == path) == true;
        JsonNode answer = IsLoggedIn && !failing ? Graph(method, path, query, formData) : null;
        if (answer == null)
        {
            Keep("errors", query);
            Answer(callback, "Graph: cannot " + method + " " + query, null);
        }
        else { Answer(callback, null, Write(answer)); }
    }

    static JsonNode Graph(HttpMethod method, string path, string query, Dictionary<string, string> form)
    {
        JsonNode me = graph["me"];
        JsonArray requests = graph["apprequests"].AsArray();
        JsonArray scores = graph["scores"].AsArray();
        switch (method + " " + path)
        {
            case "GET me":
                var profile = new JsonObject { ["id"] = (string)me["id"], ["first_name"] = (string)me["first_name"] };
                if (query.Contains("friends")) { profile["friends"] = Data(Friends(true).Select(f => new JsonObject { ["first_name"] = ((string)f["name"]).Split(' ')[0], ["id"] = (string)f["id"] })); }
                return profile;
            case "GET me/friends":
                return Data(Friends(true).Select(f => new JsonObject { ["id"] = (string)f["id"], ["name"] = (string)f["name"] }));
            case "GET me/apprequests":
                return Data(requests.Select(Request));
            case "GET me/permissions":
                return Data(graph["permissions"].AsArray().Select(p => new JsonObject { ["permission"] = (string)p, ["status"] = "granted" }));
            case "POST me/scores":
                scores.Remove(scores.FirstOrDefault(s => (string)s["user"]["id"] == (string)me["id"]));
                scores.Add(new JsonObject { ["user"] = new JsonObject { ["id"] = (string)me["id"], ["name"] = (string)me["name"] }, ["score"] = long.Parse(form["score"]) });
                return true;
            case "GET app/scores":
                // limit(10) in the query limits the user field, not the list.
                return Data(scores.OrderByDescending(s => (long)s["score"]).Select(s => s.DeepClone()));
            case "POST me/photos":
                string photo = NextId();
                return new JsonObject { ["id"] = photo, ["post_id"] = (string)me["id"] + "_" + photo };
        }
        // A request by its id, with or without the "_<user>" part.
        JsonNode request = requests.FirstOrDefault(r => (string)r["id"] == path || ((string)r["id"]).StartsWith(path + "_"));
        if (request == null) { return null; }
        if (method == HttpMethod.DELETE)
        {
            requests.Remove(request);
            return true;
        }
        return method == HttpMethod.GET ? Request(request) : null;
    }

    // The dialog picks every friend that the filter fits: "app_users" use the game, "app_non_users" do not.
    public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        AppRequest(message, null, filters, excludeIds, maxRecipients, data, title, callback);
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, "AppRequest: not logged in", null);
            return;
        }
        JsonNode[] picked = Friends(filters.Contains("app_users")).Select(f => (JsonNode)(string)f["id"]).ToArray();
        if (picked.Length == 0)
        {
            Answer(callback, null, Write(new JsonObject { ["cancelled"] = true }));
            return;
        }
        var sent = new JsonObject { ["request"] = NextId(), ["to"] = new JsonArray(picked) };
        JsonNode kept = sent.DeepClone();
        kept["message"] = message;
        Keep("sent", kept);
        Answer(callback, null, Write(sent));
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, "Feed: not logged in", null);
            return;
        }
        var post = new JsonObject { ["id"] = (string)graph["me"]["id"] + "_" + NextId(), ["link"] = link, ["name"] = linkName, ["caption"] = linkCaption, ["picture"] = picture };
        Keep("feed", post);
        Answer(callback, null, Write(new JsonObject { ["id"] = (string)post["id"] }));
    }

    static IEnumerable<JsonNode> Friends(bool installed)
    {
        return graph["friends"].AsArray().Where(f => (bool)f["installed"] == installed);
    }

    // A request as the Graph API writes it: id, from {name, id}, message, created_time, in that order.
    static JsonNode Request(JsonNode r)
    {
        return new JsonObject
        {
            ["id"] = (string)r["id"],
            ["from"] = new JsonObject { ["name"] = (string)r["from"]["name"], ["id"] = (string)r["from"]["id"] },
            ["message"] = (string)r["message"],
            ["created_time"] = (string)r["created_time"]
        };
    }

    static JsonObject Data(IEnumerable<JsonNode> items) { return new JsonObject { ["data"] = new JsonArray(items.ToArray()) }; }

    static void Keep(string list, JsonNode item) { ((graph[list] ??= new JsonArray()) as JsonArray).Add(item); }

    static string NextId() { return "" + next_id++; }

    static string Write(JsonNode node) { return node.ToJsonString(options); }

    static void Answer(FacebookDelegate callback, string error, string text)
    {
        var result = new FBResult { Error = error, Text = text ?? string.Empty };
        Engine.Later(() => callback(result));
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }

    public enum OGActionType { Send, AskFor }

    public static class Util
    {
        public static void Log(string message) { Debug.Log(message); }
    }
}

namespace Facebook.MiniJSON
{
    // Handed on to System.Text.Json: objects, arrays, strings, long, double, bool or null.
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try { return Value(JsonDocument.Parse(json).RootElement); }
            catch (JsonException) { return null; }
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
