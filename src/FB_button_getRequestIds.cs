/*
 * On click, fetches the player's pending Facebook app requests and sorts them by message text. One
 * received energy-bar gift per sender is kept. Duplicate gifts and asks from the same sender are
 * deleted, and so are game invites. Each kept gift adds one energy bar, up to 10, and is then
 * deleted. All results are written to the UI labels, and each deletion reports back through
 * DeleteCallback.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FB_button_getRequestIds : MonoBehaviour {

    public UILabel log;
    public UILabel info;
    public UILabel request_ids;
    public UILabel energybars_label;
    private string requestId = string.Empty;
    private string deleteId = string.Empty;
    private int requests_retries;
    static Dictionary<string, int> ar;
	
	
	void OnClick()
    {
        if (FB.IsLoggedIn)
        {
            // The reply is handled by RequestsCallback, which may reissue this same call when it
            // fails.
            FB.API("/me/apprequests", Facebook.HttpMethod.GET, RequestsCallback);
        }
    }
    
    protected void RequestsCallback(FBResult result)
    {
        log.text = string.Empty;
        info.text = string.Empty;
        // This heading is reset for each fetch. DeleteCallback then appends each deleted id below
        // it.
        request_ids.text = "Deleted Requests:\n";
        if (result.Error != null)
        {
            // On error, the same request is sent again at once, three times at most in a row.
            if (requests_retries++ < 3)
            {
                FB.API("/me/apprequests", Facebook.HttpMethod.GET, RequestsCallback);
            }
            return;
        }
        // A success resets the counter, so a later failure gets three new retries.
        requests_retries = 0;
        Dictionary<string, object> data = Json.Deserialize(result.Text) as Dictionary<string, object>;
        List<object> requests = data["data"] as List<object>;
        Dictionary<string, string> sent_energy_list = new Dictionary<string, string>();
        Dictionary<string, string> ask_energy_list = new Dictionary<string, string>();
        for (var i = 0; i < requests.Count; i++)
        {
            string requestID_full = System.Convert.ToString(((Dictionary<string, object>)requests[i])["id"]);
            string requestID_message = System.Convert.ToString(((Dictionary<string, object>)requests[i])["message"]); 
            Dictionary<string, object> from_dictionary = ((Dictionary<string, object>)requests[i])["from"] as Dictionary<string, object>;
            string requestID_from_name = System.Convert.ToString(from_dictionary["name"]);
            string requestID_from_ID = System.Convert.ToString(from_dictionary["id"]);  
            // Keeps only the text before the first underscore. For example, "123_456" becomes
            // "123".
            requestId = requestID_full.Substring(0, requestID_full.IndexOf("_"));

            // Requests are matched only by their exact message text. A request with any other
            // message is left alone.
            switch (requestID_message)
            {
                case "Here's some Energy Bars!":                    
                    // The key is "name;id" for the sender. The first request seen from a sender is
                    // kept. A later one with a different id is deleted at once, and one with the
                    // same id is not deleted.
                    if (!sent_energy_list.ContainsKey(requestID_from_name + ";" + requestID_from_ID))
                    {
                        sent_energy_list.Add(requestID_from_name + ";" + requestID_from_ID, requestId);
                    }
                    else
                    {
                        if (requestId != sent_energy_list[requestID_from_name + ";" + requestID_from_ID])
                        {
                            DeleteRequest(requestId);
                        }
                    }
                    break;
                case "I need Energy Bars!  Please send me some!":                    
                    if (!ask_energy_list.ContainsKey(requestID_from_name + ";" + requestID_from_ID))
                    {                        
                        ask_energy_list.Add(requestID_from_name + ";" + requestID_from_ID, requestId);
                    }
                    else
                    {
                        if (requestId != ask_energy_list[requestID_from_name + ";" + requestID_from_ID])
                        {
                            DeleteRequest(requestId);
                        }
                    }
                    break;
                // Game invites are deleted without being counted.
                case "Come play Enemy Strike 2!":
                    DeleteRequest(requestId);
                    break;
            }//End of switch
        }//End of for loop

        info.text += "SENT Energy Bars:\n";
        foreach (KeyValuePair<string, string> kvp in sent_energy_list)
        {
            // Each distinct sender of a gift adds one bar, capped at 10. Slot 31 is then set to 31
            // times the count, so 10 bars give 310.
            Stuff.equip[11]++;
            if (Stuff.equip[11] > 10) { Stuff.equip[11] = 10; }
            Stuff.equip[31] = Stuff.equip[11] * 31;
            info.text += (kvp.Key + "  " + kvp.Value + "\n");
            // The kept gift request is deleted after it has been counted, so the next fetch does
            // not count it again.
            DeleteRequest(kvp.Value);
        }
        
        info.text += "\nASKFOR Energy Bars:\n";
        // Ask requests are only listed here. The kept one for each sender is not deleted.
        foreach (KeyValuePair<string, string> kvp in ask_energy_list)
        {
            info.text += (kvp.Key + "  " + kvp.Value + "\n");
        }

        energybars_label.text = "Energy Bars:  " + Stuff.equip[11];
    }
    private void DeleteRequest(string deleteId_input)
    {
        // Pending deletes share this field, so it is set again to each one's own id just before
        // its DeleteCallback shows it.
        deleteId = deleteId_input;        
        FB.API("/" + deleteId, Facebook.HttpMethod.DELETE, (FBResult result) => { deleteId = deleteId_input; DeleteCallback(result); });                            
    }
    /// <summary>
    /// An error is added to the log. A nonempty reply adds the deleted id to the list. An empty
    /// reply logs a notice.
    /// </summary>
    protected void DeleteCallback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            log.text += "\nError DeleteCallback:  " + result.Error;
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            request_ids.text = request_ids.text + deleteId + "\n";
        }
        else
        {
            log.text += "\nEmpty DeleteCallback";
        }
    }
    
}
