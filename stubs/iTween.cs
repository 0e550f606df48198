// Stand-in for the iTween tween library: AudioTo sets the target's AudioSource at once, with no fade.
using UnityEngine;

public static class iTween
{
    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        AudioSource audio = target.GetComponent<AudioSource>();
        audio.volume = volume;
        audio.pitch = pitch;
    }
}
