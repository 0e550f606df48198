using UnityEngine;

/// <summary>
/// The reward sound: plays the AudioSource on this object.
/// </summary>
public class ChaChing : MonoBehaviour {

    public void PlayChaChing()
    {
        GetComponent<AudioSource>().Play();
    }
}
