// Stand-in for the Google Play Games cloud save: one slot, whose text the host presets. Nothing
// uploads to it.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public static class CloudSlot
    {
        public static string text = string.Empty;

        // The slot's text arrives on the next frame, as a download does.
        public static void Read(Action<string> callback)
        {
            Engine.Later(() => callback(text));
        }
    }
}
