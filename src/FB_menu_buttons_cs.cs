/*
 * Drives the Facebook menu. Each button, told apart by its GameObject name, shows one panel group
 * and hides the rest, and only when the network check is not 'NotReachable'. A logged-out player
 * sees only the not-logged-in group. The high-score button either loads the top scores at once or
 * first checks publish_actions, posts the player's score and then loads them. Leaderboard replies
 * fill up to ten name and score labels.
 */
using UnityEngine;
using System;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class FB_menu_buttons_cs : MonoBehaviour {
	
	public GameObject Group_news;
	public GameObject Group_invite;
	public GameObject Group_send;
	public GameObject Group_request;
	public GameObject Group_highscores;
	public GameObject Group_notlogged;
	public GameObject Group_like;
	
	/// <summary>
	/// Parallel label arrays: index i of each shows the name and score of the i-th leaderboard
	/// entry.
	/// </summary>
	public UILabel[] friend_name = new UILabel[10];
	public UILabel[] friend_score = new UILabel[10];
	
	private int permissions_retries;
	private int leaderboard_retries;
	
	#region BUTTON_INPUT
	void OnClick () {
		
		if(Stuff.netVerified != "NotReachable")
		{

		if(FB.IsLoggedIn)
		{
			// name is this button's GameObject name; a name not listed leaves every group as it
			// is.
			switch (name) {
			
			case "Button_invite":	
						
						
						Group_news.SetActive(false);
						Group_invite.SetActive(true);
						Group_send.SetActive(false);
						Group_request.SetActive(false);
						Group_highscores.SetActive(false);
						Group_notlogged.SetActive(false);
						Group_like.SetActive(false);
	
					break;
			
			
			case "Button_send":	
						
						Group_news.SetActive(false);
						Group_invite.SetActive(false);
						Group_send.SetActive(true);
						Group_request.SetActive(false);
						Group_highscores.SetActive(false);
						Group_notlogged.SetActive(false);
						Group_like.SetActive(false);
						
	
					break;
			
				
			case "Button_request":	
						
						Group_news.SetActive(false);
						Group_invite.SetActive(false);
						Group_send.SetActive(false);
						Group_request.SetActive(true);
						Group_highscores.SetActive(false);
						Group_notlogged.SetActive(false);
						Group_like.SetActive(false);
						
	
					break;
			
			case "Button_highscores":	
						
						Group_news.SetActive(false);
						Group_invite.SetActive(false);
						Group_send.SetActive(false);
						Group_request.SetActive(false);
						Group_highscores.SetActive(true);
						Group_notlogged.SetActive(false);
						Group_like.SetActive(false);

                        // Stuff.equip[62] is set to 100 once a score post is sent and to 0 when
                        // the permission is missing. The permission check is skipped only while it
                        // holds 100.
                        if (Stuff.equip[62] != 100) 
						{
							FB.API("/me/permissions",HttpMethod.GET,PermissionsCallback);
						}
						else
						{
						FB.API("/app/scores?fields=score,user.limit(10)",HttpMethod.GET,CallBackLoadLeaderboard);
						}
	
					break;
					
			
			case "Button_like":	
						
						Group_news.SetActive(false);
						Group_invite.SetActive(false);
						Group_send.SetActive(false);
						Group_request.SetActive(false);
						Group_highscores.SetActive(false);
						Group_notlogged.SetActive(false);
					    Group_like.SetActive(true);
	

     					break;
			}
		}
		else
		{
			Group_news.SetActive(false);
			Group_invite.SetActive(false);
			Group_send.SetActive(false);
			Group_request.SetActive(false);
			Group_highscores.SetActive(false);
			Group_notlogged.SetActive(true);
			Group_like.SetActive(false);

		}
		
		
		}
	}

	
    private void PermissionsCallback(FBResult result) {
		
		if (!String.IsNullOrEmpty (result.Error)) {
			// Retries on an error, three times at most in a row.
			if (permissions_retries++ < 3) {
				FB.API("/me/permissions",HttpMethod.GET,PermissionsCallback);
			}
		} else if (!String.IsNullOrEmpty (result.Text)) {
			
			permissions_retries = 0;
			
			// The same raw-text substring test as FB_button_postgamelink; a missing grant sets the
			// flag to 0 and asks for publish_actions.
			if (result.Text.IndexOf ("publish_actions\",\"status\":\"granted") != -1) {
				Dictionary<string,string> score = new Dictionary<string, string> ();
				// The posted score is the first entry of Stuff.mg_player_array, as a string.
				score.Add ("score", Stuff.mg_player_array[0].ToString());
				
				FB.API("/me/scores",HttpMethod.POST, PostScoreCallBack, score);
				
				Stuff.equip[62] = 100;

			} else {
				Stuff.equip[62] = 0;
				FB.Login ("publish_actions", LoginCallback);
				
			}
		}
	}
	
	private void LoginCallback(FBResult result){
		
		// Posts the score when the login reply has text and the user is logged in; an error or
		// empty reply ends the chain with no leaderboard load.
		if (!String.IsNullOrEmpty (result.Text)) {
			if (FB.IsLoggedIn) {
				
					Dictionary<string,string> score = new Dictionary<string, string> ();
					score.Add ("score", Stuff.mg_player_array[0].ToString());
				
				
				FB.API("/me/scores",HttpMethod.POST, PostScoreCallBack, score);
				
				Stuff.equip[62] = 100;
			} 

		}		
	}	

	private void PostScoreCallBack(FBResult result)
	{
				// Runs whatever the post returned, so the leaderboard loads even when the score
				// post failed.
				FB.API("/app/scores?fields=score,user.limit(10)",HttpMethod.GET,CallBackLoadLeaderboard);
	}
	
	
	private void 	CallBackLoadLeaderboard	(FBResult result)
	{
		// Retries on an error with no delay, three times at most in a row.
		if (result.Error != null) {
			if (leaderboard_retries++ < 3) {
            FB.API("/app/scores?fields=score,user.limit(10)", HttpMethod.GET, CallBackLoadLeaderboard);
			}
			return;
		}
		
		leaderboard_retries = 0;
		
		// The reply's data list holds one object per entry, each with a score and a user object
		// whose name is shown.
		var dict = Json.Deserialize (result.Text) as Dictionary<string, object>;
		var scores = dict["data"] as List<object>;
		
		
		// limit(10) limits the user field, not the list, so only the first 10 fill the labels.
		for (int i=0; i < scores.Count && i < friend_name.Length; i++) {
			string scoreText = Convert.ToString(((Dictionary<string, object>)scores[i])["score"]);
			var user = ((Dictionary<string,object>)scores[i])["user"] as Dictionary<string, object>;
			string userName = Convert.ToString(user["name"]);
			
			
			friend_name[i].text=userName;
			friend_score[i].text=scoreText;
			
 		}  
	}	
	
	  
	#endregion   BUTTON_INPUT
}
