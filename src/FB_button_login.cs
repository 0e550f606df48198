/*
 * On click, starts a Facebook login with public profile, friends and likes permissions. It does
 * this only when the SDK is initialized and no one is logged in yet. The result goes to the login
 * callback of the linked Facebook_Control.
 */
using UnityEngine;
using Facebook;

public class FB_button_login : MonoBehaviour {

    public Facebook_Control FBControl;

	void OnClick()
    {
       
        if (FB.IsLoggedIn)
        {
        }            
        else if (FB.IsInitialized)
        {           
            // If the player is already logged in, or the SDK is not initialized, a click does
            // nothing.
            FB.Login("public_profile,user_friends,user_likes", FBControl.LoginCallback);
        }
        else { }
    }
}
