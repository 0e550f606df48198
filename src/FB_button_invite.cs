/*
 * When Facebook is logged in, a click sends a game invite to friends who do not use the app yet.
 * On a successful reply, each new recipient id is added to Stuff.invited_list. The whole list is
 * then saved to PlayerPrefs as one ";"-separated string.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FB_button_invite : MonoBehaviour {

    void OnClick()
    {
        if (FB.IsLoggedIn)
        {            
            string title = "Come play Enemy Strike 2!";
            List<object> filters = new List<object>();

            // Limits the picker to friends who are not users of the app.
            filters.Add("app_non_users");

            
            FB.AppRequest(title, null, filters, null, null, string.Empty, string.Empty, Callback);
        }
    }
    
    protected void Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            // A reply whose text contains "cancelled" is ignored, so nothing is added or saved.
            if (result.Text.IndexOf("cancelled") != -1) { }
            else
            {
                Dictionary<string, object> data = Json.Deserialize(result.Text) as Dictionary<string, object>;                
                List<object> to = data["to"] as List<object>;
                // Every entry in "to" is used as a string id. An id already in the list is not
                // added again, but the invite is still tracked for each recipient.
                foreach (string value in to)
                {
                    if (!Stuff.invited_list.Contains(value)) { Stuff.invited_list.Add(value); }
                    Track.SingleEvent("Facebook:invite_friend");
                }

                // The string is rebuilt from the whole list with ";" between ids and none after
                // the last, so ["a","b"] gives "a;b".
                Stuff.invited_string = string.Empty;
                for (int x = 0; x < Stuff.invited_list.Count; x++)
                {
                    Stuff.invited_string += Stuff.invited_list[x];
                    if (x < Stuff.invited_list.Count - 1) { Stuff.invited_string += ";"; }
                }
                // The joined list is stored under the key "ites_inv".
                PlayerPrefs.SetString("ites_inv", Stuff.invited_string);                
            }
            
        }
        else
        {
        }
    }
}
