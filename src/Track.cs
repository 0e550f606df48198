using UnityEngine;

/// <summary>
/// The game's analytics calls. The analytics service is not here, so each event goes to the log.
/// </summary>
public static class Track {

    public static void SingleEvent(string eventName)
    {
        Debug.Log("Track: " + eventName);
    }

    public static void Source(string currency, int amount, string itemType, string itemId)
    {
        Debug.Log("Track: " + currency + " +" + amount + " (" + itemType + ", " + itemId + ")");
    }
}
