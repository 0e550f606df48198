/*
 * Reads the app's deep link for pending Facebook app requests, fetches each one, checks their
 * messages for the two energy-bar texts, sets the matching Stuff flags and then deletes the
 * requests. A click asks for the deep link. ShowRequest_Ids cuts the ids out of it, resets labels,
 * lists and flags, and sends one GET per id. RequestsCallback parses and counts each reply, and
 * when the count reaches the number of ids, SortFriendList checks the collected messages and sends
 * one DELETE per id.
 */
using UnityEngine;
using System;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System.Linq;

public class FB_button_processRequestIds : MonoBehaviour {
	
	public UILabel 	log;
	
	public UILabel 	info;
	public UILabel 	info_b;
	public UILabel 	request_ids;
	
	/// <summary>
	/// Replies seen in the current batch. It is reset before any GET is sent, so the batch-complete
	/// test in RequestsCallback starts from zero.
	/// </summary>
	private int requestcall_count;
	
	#region _REQUEST-ID_PROCESSING_
	
	public List<string> 	requestIds_array_raw = new List<string>();
	public List<string> 	requestIds_array_edited = new List<string>();

    private string from_raw = string.Empty;

    private string friend_name_start = string.Empty;
    private string friend_name = string.Empty;
    private string friend_id_raw = string.Empty;
    private string friend_id_start = string.Empty;
    private string friend_id = string.Empty;
	private string message_raw = string.Empty;
	private string message_edit_start=string.Empty;
	private string message_edit_end=string.Empty;
	
	
	/// <summary>
	/// Message text of each successful request reply, in the order the replies are handled.
	/// </summary>
	public List<string>		friend_requests = new List<string>();
	public List<string>		friend_requests_sorted = new List<string>();
	
	
	#endregion
	
	
	void OnClick () 
	{
		if (FB.IsLoggedIn) {
		
          FB.GetDeepLink(Callback);
		
		}	
	}
	
	protected void Callback(FBResult result) {
		if (!String.IsNullOrEmpty (result.Error)) {
			log.text = "Error GetDeepLink:\n" + result.Error;
		} else if (!String.IsNullOrEmpty (result.Text)) {
			
			ShowRequest_Ids(result.Text);
		}
		else {
			log.text = "Empty GetDeepLink\n";
		}
	}

	private void ShowRequest_Ids(string deeplink_text)
	{
		string request_ids_string=string.Empty;
		
		// A deep link without "request_ids=" has no requests to process.
		if(deeplink_text.IndexOf("request_ids=") == -1)
		{
			return;
		}
		request_ids_string=deeplink_text.Substring(deeplink_text.IndexOf("request_ids="));
		
		// Splitting on '%' breaks the URL-encoded comma list apart: 'request_ids=A%2CB' gives
		// 'request_ids=A' and '2CB'.
		requestIds_array_raw=request_ids_string.Split('%').ToList();
		
		// Both fields now refer to the same list, so every edit below also changes
		// requestIds_array_raw.
		requestIds_array_edited=requestIds_array_raw;
		
		request_ids.text="Request Ids:\n";
		
		// Dropping ten characters leaves 's=A' in the first piece; the loop below strips two more
		// from every piece, so 's=A' becomes 'A' and '2CB' becomes 'B'.
		requestIds_array_edited[0]=requestIds_array_edited[0].Remove(0,10);
		// The piece before last is cut at '&ref', which drops the rest of the link's query string
		// from that id.
		requestIds_array_edited[(requestIds_array_raw.Count-2)]=requestIds_array_edited[(requestIds_array_raw.Count-2)].Substring(0,requestIds_array_edited[(requestIds_array_raw.Count-2)].IndexOf("&ref"));
		
		
		for(int i=0;i<requestIds_array_raw.Count;i++)
		{
				requestIds_array_edited[i]=requestIds_array_edited[i].Remove(0,2);
		}

	for(int i=0;i<requestIds_array_edited.Count;i++)
		{
			// Entries equal to the placeholder object id that FB_button_send attaches are dropped
			// from the list and not shown.
			if(requestIds_array_edited[i] == "YOUR_FACEBOOK_OBJECT_ID")
			{
				requestIds_array_edited.RemoveAt(i);
			}
			else
			{
				request_ids.text=request_ids.text+requestIds_array_edited[i]+"\n";
			}
		}
		

		request_ids.text=request_ids.text+"\nCount = "+requestIds_array_edited.Count;
		
		log.text=string.Empty;
		info.text=string.Empty;
		info_b.text=string.Empty;
		
		friend_requests.Clear();
		friend_requests_sorted.Clear();
		requestcall_count=0;
		
		// Both energy-bar flags start false for each batch; only SortFriendList sets them true
		// again.
		Stuff.friend_request_energybar=false;
		Stuff.friend_sent_energybar=false;
		
		
		if(FB.IsLoggedIn)
		{
			for(int j=0;j<requestIds_array_edited.Count;j++)
			{
			FB.API("/"+requestIds_array_edited[j],HttpMethod.GET,RequestsCallback);
			}
		}
		
	}

	protected void RequestsCallback(FBResult result){
		if (!String.IsNullOrEmpty (result.Error)) {
			
			info.text=info.text+"Error Apprequests:  "+result.Error+"\n";
			
			requestcall_count++;
			
		} else if (!String.IsNullOrEmpty (result.Text)) {
			
			// Hand-parsed JSON by fixed offsets: 15 skips past the "from" key and its name prefix,
			// 6 past the quoted "id" key, 10 past "message" and its quotes.
			from_raw=result.Text.Substring(result.Text.IndexOf("from"));
			
			friend_name_start=from_raw.Remove(0,15);
            // friend_name and friend_id are overwritten by every reply, so SortFriendList shows
            // the sender of whichever reply was parsed last.
            friend_name=friend_name_start.Substring(0,friend_name_start.IndexOf("\",\""));
            friend_id_raw=from_raw.Substring(from_raw.IndexOf("\"id\":\""));
            friend_id_start=friend_id_raw.Remove(0,6);
            friend_id=friend_id_start.Substring(0,friend_id_start.IndexOf("\"},\""));
			
			message_raw=result.Text.Substring(result.Text.IndexOf("message"));
			message_edit_start=message_raw.Remove(0,10);
			message_edit_end=message_edit_start.Substring(0,message_edit_start.IndexOf("\",\""));
			
			
			// Only the message text is kept per request; sender names reach the info label alone.
			friend_requests.Add(message_edit_end);
			
			requestcall_count++;
			
            info.text = info.text + requestcall_count + "  " + friend_name + "    " + message_edit_end + "\n";
			
		} 
		else {
			info.text=info.text+"Empty Apprequests\n";
			requestcall_count++;
		}		
		
		// Every reply is counted, errors too; sort and delete happen once, after the last reply
		// for this batch.
		if(requestcall_count == requestIds_array_edited.Count)
		{
			SortFriendList(); //// AND THEN SORT
		}
	}
	
	
    private void SortFriendList()
    {
        request_ids.text = request_ids.text + "\n\nSortFriendList() started...\n";

        info_b.text = "Friend:  " + friend_name + "    Id:  " + friend_id + "\n\n";

        for (int i = 0; i < friend_requests.Count; i++)
        {
            request_ids.text = request_ids.text + i + ",";

            // These exact strings are compared whole; the first is the message FB_button_send
            // attaches, and any other text sets neither flag.
            if (friend_requests[i] == "Here's some Energy Bars!")
            {
                Stuff.friend_sent_energybar = true;
            }

			if(friend_requests[i] == "I need Energy Bars!  Please send me some!")
			{
				Stuff.friend_request_energybar=true;
			}
        }

        info_b.text = info_b.text + "\nfriend_sent_energybar = " + Stuff.friend_sent_energybar + "\nfriend_request_energybar = " + Stuff.friend_request_energybar;

        // Every id in the batch is deleted, including ids whose GET failed; results go only to the
        // log label.
        for (int i = 0; i < requestIds_array_edited.Count; i++)
        {
            FB.API("/" + requestIds_array_edited[i], HttpMethod.DELETE, DeleteCallback);
        }
    }
	
	protected void DeleteCallback(FBResult result){
		if (!String.IsNullOrEmpty (result.Error)) {
				
				log.text=log.text+ "\nError DeleteCallback:  "+result.Error;
			
			} else if (!String.IsNullOrEmpty (result.Text)) {
				
				log.text=log.text+ "\nSuccess DeleteCallback:  "+result.Text;
			} 
			else {
				log.text=log.text+ "\nEmpty DeleteCallback";
				
			}
	}
	
}
