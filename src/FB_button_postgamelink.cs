/*
 * Shares a store link on the player's Facebook feed once publish_actions is granted. A click asks
 * for /me/permissions. If the permission is there, PermissionsCallback posts at once; if not, it
 * asks for it through FB.Login, and LoginCallback then posts. Each step writes its outcome to the
 * log label.
 */
using UnityEngine;
using System;
using Facebook;
using Facebook.MiniJSON;


public class FB_button_postgamelink : MonoBehaviour {
	
	
	public UILabel log;
	
	
	#region PostGameLink
	void OnClick ()
	{
		if (FB.IsLoggedIn) {
			
			FB.API("/me/permissions",HttpMethod.GET,PermissionsCallback);
			
		}
	}
	
	protected void PermissionsCallback(FBResult result) {
		if (!String.IsNullOrEmpty (result.Error)) {
			log.text = "Error Check Permissions:\n" + result.Error;
      		} else if (!String.IsNullOrEmpty (result.Text))
        {
            log.text = "Success Check Permissions:\n" + result.Text;

            // A plain substring test on the raw reply text, so it depends on the exact key order
            // and quoting Facebook returns; no JSON is parsed here.
            if (result.Text.IndexOf("publish_actions\",\"status\":\"granted") != -1) ///// IF GRANTED
            {
                PostGameLink(); //  CALL ACTIONS TO PUBLISH STUFF
            }
            else /// if NOT -  PERMISSIONS REQUEST FOR PUBLISH ACTIONS
            {
                FB.Login("publish_actions", LoginCallback);
            }
        }
        else
        {
            log.text = "Empty Check Permissions\n";
        }		
		
	}
	
	private void LoginCallback(FBResult result){
		if (!String.IsNullOrEmpty (result.Error)) {
					log.text = "Error Response:\n" + result.Error;
				} else if (!String.IsNullOrEmpty (result.Text)) {
					log.text = "Login result:\n" + result.Text;
					
           // Any login reply with text leads to the post; the granted permissions are not read
           // again here.
           PostGameLink();
				
				} 
				else {
					log.text = "Empty LoginCallback";
				}		
	}

    private void PostGameLink()
    {
        // Only the link, name, caption and picture arguments are filled; the rest are empty
        // strings or null.
        FB.Feed(string.Empty, @"https://itunes.apple.com/us/app/enemy-strike-2/id1033688844?ls=1&mt=8", "Enemy Strike 2", "Play Enemy Strike 2!  It's Awesome!", string.Empty, "http://game-studio.example/images/banner_es.jpg", string.Empty, string.Empty, string.Empty, string.Empty, null, PostGameCallback);
    }

    private void PostGameCallback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            // Appends rather than replaces, so the permission or login message written earlier
            // stays above the post result.
            log.text = log.text + "\n\nError PostGame:   " + result.Error;
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            log.text = log.text + "\n\nSuccess PostGame:   " + result.Text;
        }
        else
        {
            log.text = log.text + "\n\nEmpty PostGame";
        }
    }

    #endregion
	
}
