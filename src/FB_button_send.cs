/*
 * Sends an energy-bar app request to friends who use the app. For each recipient it then tells
 * Facebook_Control to delete the matching ask-for request and records a tracking event.
 */
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class FB_button_send : MonoBehaviour {
	
	public Facebook_Control FBControl;
	
	#region SEND
	void OnClick () {
		if (FB.IsLoggedIn) {		
			
			
			string message="Here's some Energy Bars!";
			Facebook.OGActionType action=OGActionType.Send;
			// Requests carrying this object id are skipped when FB_button_processRequestIds lists
			// incoming ids.
			string 	objectId="YOUR_FACEBOOK_OBJECT_ID";
			
			List<object>filters = new List<object>();
			filters.Add("app_users");
			
			FB.AppRequest(message,
				action,
				objectId,
				filters,
				null,
				null,
				string.Empty,
				string.Empty,
				Callback);
			
		}	
	}

    protected void Callback(FBResult result) {
		if ( string.IsNullOrEmpty (result.Error))
        {
			if (string.IsNullOrEmpty (result.Text))
            {
			} else{
					
					// A cancelled dialog is detected by a substring in the reply and does nothing;
					// only other replies are parsed for the 'to' recipient list.
					if (result.Text.IndexOf ("cancelled") != -1)
                    {
						// User Cancelled (Pressed Cancel Button)
						
					} 
					else
					{
									
						Dictionary<string, object> responseObject = Json.Deserialize (result.Text) as Dictionary<string, object>;
						List<object> ids = responseObject["to"] as List<object>;
						
						foreach(string id in ids){
							
							FBControl.DeleteAskForRequest(id);
							
							Track.SingleEvent("Facebook:sent_energy");
						}
					}

					
			}
		}
		else
			{
				// Error
			}
	}
	#endregion SEND	
	
}
