/*
 * When Facebook is logged in, a click sends an "ask for" app request to friends who use the app. A
 * nonempty reply with no error is recorded as a tracking event.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;

public class FB_button_askfor : MonoBehaviour {

    void OnClick()
    {
        if (FB.IsLoggedIn)
        {
            
            string title = "I need Energy Bars!  Please send me some!";
            OGActionType actionType = OGActionType.AskFor;
            string objectId = "YOUR_OBJECT_ID";
            List<object> filters = new List<object>();
            // This is the only recipient filter, so the picker offers only people who already use
            // the app.
            filters.Add("app_users");            
            FB.AppRequest(title, actionType, objectId, filters, null, null, string.Empty, string.Empty, Callback);
        }
    }
   
    protected void Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            // Runs only when there is no error and the reply text is not empty. Cancelled or empty
            // replies are not tracked.
            Track.SingleEvent("Facebook:request_energy");            
        }
        else
        {
        }
    }       
}
