using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook;

public class FB_button_getdeeplink : MonoBehaviour {

    public UILabel log;
    public UILabel info;
    public UILabel request_ids;
    public string[] requestIds_array_edited;

    void OnClick()
    {
        if (FB.IsLoggedIn)
        {
            // The result text is expected to be a link carrying request_ids.
            FB.GetDeepLink(Callback);
            
        }
    }    

    protected void Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            log.text = "Error GetDeepLink:\n" + result.Error;            
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            log.text = "Success GetDeepLink:\n" + result.Text;
            ShowRequest_Ids(result.Text);
        }
        else
        {
            log.text = "Empty GetDeepLink\n";
        }
    }
    private void ShowRequest_Ids(string deeplink_text)
    {
        string request_ids_string = string.Empty;
        // A link with no "request_ids=" has no ids to list.
        if (deeplink_text.IndexOf("request_ids=") == -1)
        {
            return;
        }
        request_ids_string = deeplink_text.Substring(deeplink_text.IndexOf("request_ids="));
        info.text = request_ids_string;
        requestIds_array_edited = request_ids_string.Split('%');
        request_ids.text = "Request Ids:\n";

        //First request_ids address contains the string "request_ids=" and a space %20 therefore need to remove the beginning of first string value
        requestIds_array_edited[0] = requestIds_array_edited[0].Remove(0, 10);

        //Last request_ids address contains a bunch of other junk in it from the deep link code this fixes it
        requestIds_array_edited[requestIds_array_edited.Length - 2] = requestIds_array_edited[requestIds_array_edited.Length - 2].Substring(0, requestIds_array_edited[requestIds_array_edited.Length - 2].IndexOf("&ref"));

        // Each entry then loses its first two characters. This includes entry 0 and the
        // second-to-last entry, which were already trimmed above.
        for (int x = 0; x < requestIds_array_edited.Length; x++)
        {
            //Each of the other address values contains a %20 value at the beginning which removing so its just the Request Id string
            requestIds_array_edited[x] = requestIds_array_edited[x].Remove(0, 2);
            request_ids.text = request_ids.text + requestIds_array_edited[x] + "\n";
        }

        // The int Random.Range excludes its maximum, so the last entry is never chosen. With 4
        // entries, an index from 0 to 2 is picked.
        Stuff.facebook_requestId = requestIds_array_edited[UnityEngine.Random.Range(0, requestIds_array_edited.Length - 1)];

    }
}
