/*
 * When clicked, puts a cloud-load message or a not-logged-in message in the debug text.
 */
using UnityEngine;

public class googleplay_loadcloud_test : MonoBehaviour {

	void OnClick()
    {
        if (Stuff.GPGS_loggedin) { Stuff.debug = "Loading from Cloud..."; }
        else { Stuff.debug = "Not logged in"; }
    }
}
