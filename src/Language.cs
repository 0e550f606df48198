using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in English.
/// </summary>
public static class Language {

    static Dictionary<string, string> english = new Dictionary<string, string>
    {
        { "FB_EARN", "Like us and earn" },
        { "TAPJOY_YOUEARNED", "You earned" },
    };

    public static string Get(string key)
    {
        return english[key];
    }
}
