/*
 * When clicked, calls the Google Play Games login again, but only if the player is already logged
 * in.
 */
using UnityEngine;

public class googleplay_resign_in_safety_ES2 : MonoBehaviour {

	void OnClick()
    {
        if (Stuff.GPGS_loggedin) 
        { 
            GoogleGPGS.Instance().Login();
        }
    }
}
