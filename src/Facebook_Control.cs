/*
 * Drives the Facebook panel: Start clamps the reward settings, then initializes or reuses the
 * Facebook SDK. Once the player is logged in, it grants a one-time login reward, fetches the first
 * name and friends, and pays gold for invited ids that now appear among the friends. After the
 * friends arrive it reads app requests, turning energy-bar gifts into energy and collecting
 * energy-bar asks, and CheckForNews then picks the visible group, where the news entries sit and
 * the badge number. Rewards go into paired slots of Stuff's arrays and are saved with
 * MasterSave_ES2, and the invite list persists in PlayerPrefs. Without network or login the panel
 * shows a notice and LockFBLocation resets equip[59].
 */
using UnityEngine; 

using System; 


using System.Collections.Generic; 

using System.Linq;


using Facebook; 

using Facebook.MiniJSON;

using DG.Tweening;



public class Facebook_Control : MonoBehaviour 

{

	/// <summary>
	/// One of seven view groups; each method that switches views turns one group on and the other
	/// six off, while Awake and the no-network path leave all seven off.
	/// </summary>
	public GameObject Group_news;

	public GameObject Group_invite;

	public GameObject Group_send;

	public GameObject Group_request;

	public GameObject Group_highscores;

	public GameObject Group_notlogged;

	public GameObject Group_like;


	public UILabel Label_welcome;

	public UILabel Label_welcome_b;

	public UILabel Label_friendjoined;

	public UILabel Label_newfriendlist;

	public UILabel Label_friendsent;

	public UILabel Label_friendrequest;

	public UILabel Label_friendslist_energy;


	/// <summary>
	/// News entries inside the news group; CheckForNews reads their activeSelf flags to choose the
	/// layout and badge count, so they must be activated before it runs.
	/// </summary>
	public GameObject news_friendjoined;

	public GameObject news_sent;

	public GameObject news_request;

	public GameObject news_nonews;


	/// <summary>
	/// Friends rewarded in the current LoadInvitedFriends pass; it is reset to zero at the start of
	/// each pass and is the divisor in the payout check.
	/// </summary>
	public int has_friendsjoined;

	public bool has_giftsSent;

	public bool has_giftsRequested;


	public GameObject Panel_facebook;

	public GameObject red_circle;

	public UILabel red_circle_number;


	/// <summary>
	/// Running total of invite gold for the current pass, zeroed at the start of each pass.
	/// </summary>
	private int gold_temp;

	/// <summary>
	/// Copy of mg_bin_array[7] taken before that slot is overwritten, because the new
	/// mg_bin_array[10] is computed from the old [7].
	/// </summary>
	private int memory_gold;


	public ChaChing chaChing;


	public UILabel loginBonus_money;

	public UILabel loginBonus_gold;

	public UILabel inviteBonus_gold;

	public UILabel inviteBonus_goldearned;

	public UILabel like_money;

	public UILabel like_descrip;

	public GameObject like_button;

	public GameObject button_menu_like;

	public GameObject requiresInternet;


	private string player_score;


	public GameObject MG;


	/// <summary>
	/// Facebook id to display name, filled by FriendsCallback; entries are only added, never
	/// replaced.
	/// </summary>
	private Dictionary<string, string> friend_dict = new Dictionary<string, string>();

	/// <summary>
	/// Request id with everything from the first underscore removed, for the request currently
	/// being parsed.
	/// </summary>
	private string requestId = string.Empty;

	private string deleteId = string.Empty;

	/// <summary>
	/// Sender id to {sender name, request id} for energy-bar gifts; the map is emptied once the
	/// gifts are paid.
	/// </summary>
	private Dictionary<string, string[]> sent_energybar = new Dictionary<string, string[]>();

	/// <summary>
	/// Sender id to {sender name, request id} for asks; entries stay until DeleteAskForRequest
	/// removes them.
	/// </summary>
	private Dictionary<string, string[]> askfor_energybar = new Dictionary<string, string[]>();

	/// <summary>
	/// Keys to drop from sent_energybar after its loop, because removing from a Dictionary while
	/// enumerating it throws InvalidOperationException.
	/// </summary>
	private List<string> sent_energybar_removelist = new List<string>();

	private List<string> invited_removelist = new List<string>();

	/// <summary>
	/// Consecutive failures of each query; every counter is reset to zero on a successful response.
	/// </summary>
	private int name_retries;

	private int friends_retries;

	private int requests_retries;


	/// <summary>
	/// Hides every group, news entry and the badge so nothing shows until the login state is known.
	/// </summary>
	void Awake()
	{

		Group_news.SetActive(false);

		Group_invite.SetActive(false);

		Group_send.SetActive(false);

		Group_request.SetActive(false);

		Group_highscores.SetActive(false);

		Group_notlogged.SetActive(false);

		Group_like.SetActive(false);


		news_friendjoined.SetActive(false);

		news_sent.SetActive(false);

		news_request.SetActive(false);

		news_nonews.SetActive(false);

		Stuff.news_number = 0;

		red_circle.SetActive(false);

		red_circle_number.text = string.Empty;

		
	
	}


	void Start()
	{

		// Clamps the reward settings before the labels show them; a value above the limit drops to
		// a lower default, e.g. 30000 money becomes 10000, not 25000.
		if (TagMan.FB_logreward_money > 25000)
		{
			TagMan.FB_logreward_money = 10000;
		}


		if (TagMan.FB_logreward_gold > 50)
		{
		
			TagMan.FB_logreward_gold = 25;
		
		}


		if (TagMan.FB_invite_reward > 50)
		{
		
			TagMan.FB_invite_reward = 25;

		}


		loginBonus_money.text = "+" + TagMan.FB_logreward_money;

		loginBonus_gold.text = "+" + TagMan.FB_logreward_gold;
		
		inviteBonus_gold.text = "Earn " + TagMan.FB_invite_reward;


		like_money.text = string.Empty + TagMan.FB_Like_reward;

		StartFacebook();
	}


	public void StartFacebook()
	{

		Debug.Log("Facebook_Control:  StartFacebook()...");

		// netVerified is compared as a string; any value other than "NotReachable" is treated as
		// online.
		if (Stuff.netVerified != "NotReachable")
		{

			requiresInternet.SetActive(false);

			if (FB.IsInitialized)
			{

				FB.ActivateApp();

				if (FB.IsLoggedIn)
				{

					GetUserProfile();

					Debug.Log("Facebook_Control:  Facebook is logged in.");

				}


				else
				{
					
					NotLoggedNotice();

					LockFBLocation();

					Debug.Log("Facebook_Control:  Facebook NOT logged in.");
				}


				Debug.Log("Facebook_Control:  Facebook initialized.");

			}
			
			else // not initialized, init facebook
			{

				Debug.Log("Facebook_Control:  Facebook NOT initialized!");

				requiresInternet.SetActive(true);

				// Init is asynchronous, so OnInitComplete later chooses between profile and
				// notice, while LockFBLocation runs right away and equip[59] stays reset until
				// GetUserProfile sets it again.
				FB.Init(OnInitComplete, OnHideUnity);
	
				LockFBLocation();
			}

		}


		else
		{

			requiresInternet.SetActive(true);

			LockFBLocation();

		}

	}

	

	void OnInitComplete()
	{

		FB.ActivateApp();


		if (FB.IsLoggedIn)
		{

			GetUserProfile();

		}

		
		else
		{

			NotLoggedNotice();

		}

	}



	/// <summary>
	/// Passed to FB.Init as the hide callback; with an empty body the game does nothing when the
	/// SDK reports it shown or hidden.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{

	}



	/// <summary>
	/// NGUI click handler for the login button; it acts only when the SDK is initialized and not
	/// logged in, and otherwise the click does nothing.
	/// </summary>
	void OnClick()
	{

		if (FB.IsLoggedIn) // already logged in
		{

		}

			
		else if (FB.IsInitialized) // not logged in 
		{


			// The user_friends permission is what the /me/friends query needs; invite rewards
			// depend on that query.
			FB.Login("public_profile,user_friends,user_likes", LoginCallback);
		}


		else
		{

		}

	}


	/// <summary>
	/// The first chain only logs; FB.IsLoggedIn decides the outcome afterwards, so a failed or
	/// cancelled login falls back to the not-logged notice.
	/// </summary>
	public void LoginCallback(FBResult result)
	{
		

		if (result.Error != null)
		{

			Debug.Log("Facebook_Control:  Login ERROR:  " + result.Error);
		}


		else if (!FB.IsLoggedIn)
		{

			Debug.Log("Facebook_Control:  Login cancelled by Player");
		}


		else
		{

			Debug.Log("Facebook_Control:  Login was successful");
		}


		if (FB.IsLoggedIn)
		{

			GetUserProfile();

		}

		
		else
		{

			NotLoggedNotice();

		}

	}




	/// <summary>
	/// CheckFor1stLogin runs first so the one-time reward and the equip[59] value are in place. The
	/// name and friends queries finish in either order, and whichever of NameCallback and
	/// CheckForNews runs last decides the visible group.
	/// </summary>
	void GetUserProfile()
	{
		
		Debug.Log("Facebook_Control:  GetUserProfile()...");


		requiresInternet.SetActive(false);
		
		CheckFor1stLogin();


		// After a first login has turned 0 into 25, the value stays 25 here; on later logins a
		// reset value of 0 becomes 26.
		if (Stuff.equip[59] != 55 && Stuff.equip[59] != 25) // secret landoor is unlocked
		{
		
			Stuff.equip[59] = 26;    // New York FB Portal is unlocked		
		}


		FB.API("/me?fields=id,first_name", HttpMethod.GET, NameCallback); 

		FB.API("/me/friends?fields=id,name", HttpMethod.GET, FriendsCallback);



		// SendMessage calls CheckLocation7 on the scripts attached to MG, so the map reacts to the
		// new equip[59].
		MG.SendMessage ("CheckLocation7");


		// This is not a Graph API callback; it reads the stored like state directly.
		LikesCallback ();


		FB.GetDeepLink(DeepLinkCallback);
	}

	
	
	void NameCallback(FBResult result)
	{
		

		// On error the same query is sent again, three times at most in a row.
		if (result.Error != null)
		{

			if (name_retries++ < 3)
			{
				FB.API("/me?fields=id,first_name", HttpMethod.GET, NameCallback);
			}
			return;
		}

		name_retries = 0;


		// If the response has no first_name, nameDictionary stays empty and the indexer for the
		// welcome label throws KeyNotFoundException.
		var name = Json.Deserialize(result.Text) as Dictionary<string, object>;


		object firstName; 

		var nameDictionary = new Dictionary<string, string>(); 


		
		if (name.TryGetValue("first_name", out firstName))
		{

			nameDictionary["first_name"] = (string)firstName; 
		}


		// Shows the news group alone; CheckForNews may replace this choice later.
		Group_news.SetActive(true);

		Group_invite.SetActive(false);

		Group_send.SetActive(false);

		Group_request.SetActive(false);

		Group_highscores.SetActive(false);

		Group_notlogged.SetActive(false);

		Group_like.SetActive(false);

		

		Label_welcome.text = "Welcome back, " + nameDictionary["first_name"];
		
		Label_welcome_b.text = Label_welcome.text; 
         
	      
	}


	void LikesCallback()
	{

		// mg_bin_array[2] is compared with one fixed value; any other value keeps the like offer
		// and its reward label visible.
		if (Stuff.mg_bin_array[2] != 4362631)
		{
			
			like_descrip.text = Language.Get("FB_EARN");  
			
			like_money.text = string.Empty + TagMan.FB_Like_reward;
			
			like_button.SetActive(true);
		}

		else // is liked
		{
			
			like_button.SetActive(false);			

			button_menu_like.SetActive(false);
		}

	}




	void FriendsCallback(FBResult result)
	{
		

		if (result.Error != null)
		{

			if (friends_retries++ < 3)
			{
				FB.API("/me/friends?fields=id,name", HttpMethod.GET, FriendsCallback);
			}
			return;
		}

		friends_retries = 0;


		// Only the entries in data are read; any paging block in the response is ignored.
		var friend = Json.Deserialize(result.Text) as Dictionary<string, object>;

		var friendList = friend["data"] as List<object>;
	

		for (int i = 0; i < friendList.Count; i++)
		{

			var id = Convert.ToString(((Dictionary<string, object>) friendList[i])["id"]);

			var name = Convert.ToString(((Dictionary<string, object>) friendList[i])["name"]);



			// Known ids are skipped, so repeated responses do not throw on Add.
			if (!friend_dict.ContainsKey(id))
			{

				friend_dict.Add(id, name);
			}

		}


		// LoadInvitedFriends must follow the loop because it checks invited ids against
		// friend_dict; GetAppRequests then starts the request chain that ends in CheckForNews.
		LoadInvitedFriends();

		GetAppRequests();


	} // end friendsCallback





	/// <summary>
	/// Reads the saved invite ids, pays gold for each id that is now a friend and not yet rewarded,
	/// removes those ids from the saved list and saves both lists; with no ites_inv key only the
	/// resets at the top happen.
	/// </summary>
	private void LoadInvitedFriends()
	{
		
		Stuff.invited_list.Clear();

		has_friendsjoined = 0;

		Stuff.rewarded_invites_list.Clear();

		Label_newfriendlist.text = string.Empty;

		gold_temp = 0;


		if (TagMan.FB_invite_reward > 50)
		{

			TagMan.FB_invite_reward = 25;			

		}


		if (PlayerPrefs.HasKey("ites_inv"))
		{
			
			Stuff.invited_string = PlayerPrefs.GetString("ites_inv");
			
			// Example: "11;22;33" gives [11, 22, 33]; an empty stored string gives one empty
			// entry, which goes to the else branch below.
			Stuff.invited_list = Stuff.invited_string.Split(';').ToList();


			for (int i = 0; i < Stuff.rewarded_invites.Length; i++)
			{

				// Entries equal to "0" are placeholders in the saved array and are skipped.
				if (Stuff.rewarded_invites[i] != "0")
				{
				
					Stuff.rewarded_invites_list.Add(Stuff.rewarded_invites[i]);
				}

			}


			Debug.Log("FB rewarded invites from file:  " + Stuff.rewarded_invites_list.Count);


			foreach(string item in Stuff.invited_list)
			{

				if (friend_dict.ContainsKey(item) && !Stuff.rewarded_invites_list.Contains(item)) // friend is in your friendslist and was NOT previously rewarded
    			
				{ 
					
					has_friendsjoined += 1;

					gold_temp += TagMan.FB_invite_reward;

					invited_removelist.Add(item);

					Stuff.rewarded_invites_list.Add(item);

				}
				
				
				else 
				
				{
				
					// Each invited id that is not a new match, whether it is not yet a friend or
					// was already paid, logs this event once per pass.
					Track.SingleEvent("CheatTry:FB_invite");				
				}
				
				
			} // end foreach loop


// GIVE REWARD HERE ---------------


			
			if (gold_temp > 0 && (gold_temp / has_friendsjoined) == TagMan.FB_invite_reward)
			{
				
				// Payout needs gold and an average per friend equal to the current reward;
				// gold_temp is positive only after a join, so the divisor is never zero. Example:
				// 2 joins at 25 give 50 / 2 = 25.
				memory_gold = Stuff.mg_bin_array[7];
				
				
				// Current gold is recovered from mg_bin_array[10] as (v - 2763) / 13 and the
				// reward is added; e.g. v = 2763 + 13 * 100 gives 100, plus 50 stores 150.
				Stuff.mg_player_array[11] = (Stuff.mg_bin_array[10] - 2763) / 13 + gold_temp;
				
				// The two bin slots are rebuilt crosswise, [7] from the old [10] and [10] from the
				// old [7] held in memory_gold, so both must be read before either is written.
				Stuff.mg_bin_array[7] = ((Stuff.mg_bin_array[10] - 2763) / 13 + gold_temp + 1457) * 6;   
				
				Stuff.mg_bin_array[10] = ((memory_gold / 6) - 1457 + gold_temp) * 13 + 2763;
				
				
				inviteBonus_goldearned.text = Language.Get("TAPJOY_YOUEARNED") + " " + gold_temp;
				
				Track.Source("Gold", gold_temp, "Gold Reward", "Friend Invite");
								
				gold_temp = 0;
				
				Debug.Log ("FB invites Gold REWARDED");
			}
			
			

			if (has_friendsjoined > 0) 
			{
				
				news_friendjoined.SetActive(true);			
			}
			
			
			// Builds the joined-friends label: a single name alone, or each name followed by ", "
			// when there are several, e.g. "A, B, ".
			foreach(string item in invited_removelist) // remove friends who already joined the game
			{
				
				// update invite_joined news list	-----------
				
				if (invited_removelist.Count == 1)
				{
					
					Label_newfriendlist.text = friend_dict[item]; // unity will convert UTF16 to 8 automatically
				}
				
				
				else if (invited_removelist.Count > 1)
				{
					
					Label_newfriendlist.text = Label_newfriendlist.text + friend_dict[item] + ", ";
					
				}
				
				
				// remove joined friends from the list -------
				
				Stuff.invited_list.Remove(item);
			
			}	

			
			
			invited_removelist.Clear();
			
			Debug.Log("FB rewarded invites LISTED");



			Stuff.invited_string = string.Empty;

		
			// Rejoins the remaining ids with ';' between them and none at the end, so [11, 33] is
			// saved as "11;33".
			for (int i = 0; i < Stuff.invited_list.Count; i++)
			{

				
				Stuff.invited_string += Stuff.invited_list[i];
				
				
				if (i < Stuff.invited_list.Count -1)
				{
					
					Stuff.invited_string += ";";
				}
	
			}


			PlayerPrefs.SetString("ites_inv", Stuff.invited_string);

			Debug.Log("FB ites_inv file SAVED");
			
			
			
			// The saved array is replaced only while the rewarded list holds fewer than 50 ids; at
			// 50 or more the previous array is kept.
			if (Stuff.rewarded_invites_list.Count < 50)
			{

				Stuff.rewarded_invites = Stuff.rewarded_invites_list.ToArray();

			}


			MasterSave_ES2.Save();

			Debug.Log("FB Rewarded Invites SAVED");

		}  // end file exists

	} // end LoadInvitedFriends()






	void GetAppRequests()
	{
		
		if (FB.IsLoggedIn)
		{

			FB.API("/me/apprequests", HttpMethod.GET, RequestsCallback);
		}
		
	}
	


	/// <summary>
	/// Sorts each app request by its exact message text into gifts, asks or old invites, pays
	/// energy for gifts, lists the asks, updates the news and posts the score; messages matching
	/// none of the three cases stay on the server.
	/// </summary>
	protected void RequestsCallback(FBResult result)
	{

		Debug.Log("Facebook_Control:  FB RequestsCallback() started...");

		int score = 0; 


	if(result.Error != null)
	{

		if (requests_retries++ < 3)
		{
			FB.API("/me/apprequests", HttpMethod.GET, RequestsCallback);
		}
		return;

	}

	requests_retries = 0;


		var request = Json.Deserialize (result.Text) as Dictionary<string, object>;

		var requestList = request["data"] as List<object>;
		


	// Cleared so names from an earlier response are not repeated.
	Label_friendsent.text = string.Empty;

    Label_friendrequest.text = string.Empty;

	Label_friendslist_energy.text = string.Empty;
			

		for(int i=0; i< requestList.Count; i++)
		{
			
			var id = Convert.ToString(((Dictionary<string, object>) requestList[i])["id"]);
			
			var message = Convert.ToString(((Dictionary<string, object>) requestList[i])["message"]);
			
			
			var fromBlock = requestList[i] as Dictionary<string, object>;
			
			var fromData = fromBlock["from"] as Dictionary<string, object>;

			var friend_sender_id = Convert.ToString(fromData["id"]);

	  		var friend_sender_name = Convert.ToString(fromData["name"]);






			// Example: "123_456" becomes "123".
			requestId = id.Substring(0, id.IndexOf("_")); // strips the user id off the end	


			      
			switch(message)
			{
				
				
			case "Here's some Energy Bars!": // received energy bars gift
				
				
				// Only the first request per sender is kept and any later one with another id is
				// deleted at once, so each sender pays out at most once per response.
				if (!sent_energybar.ContainsKey(friend_sender_id))
				{

					sent_energybar.Add(friend_sender_id, new string[] {friend_sender_name, requestId});
				}
				
				else if (requestId != sent_energybar[friend_sender_id][1]) // different requestID
				{

					DeleteRequest(requestId); // id string
				}
								
				break;
				
				
				
			case "I need Energy Bars!  Please send me some!": // received request for energy bar gift
				
				
				if (!askfor_energybar.ContainsKey(friend_sender_id))
				{
					askfor_energybar.Add(friend_sender_id, new string[] {friend_sender_name, requestId});
				}
				
				else if (requestId != askfor_energybar[friend_sender_id][1]) // different requestID
				{
					
					DeleteRequest(requestId); // id string
				}
				
				break;

				
				
			case "Come play Enemy Strike 2!": // unwanted invite from old build
				
                DeleteRequest(requestId);

				break;

				
			}
			
		}



		if (sent_energybar.Count > 0) 
		{

			news_sent.SetActive(true);


			// At most 3 bars per gift.
			if (TagMan.FB_energy_gift > 3) 
			{

				TagMan.FB_energy_gift = 3;

			}


			foreach(KeyValuePair<string, string[]> item in sent_energybar)
			{

				// Each sender adds the gift to equip[11], capped at 9, and equip[31] follows as 31
				// times it; e.g. 8 + 3 = 11 is cut to 9, giving 279. The score counts the full
				// gift, ignoring the cap.
				Stuff.equip[11] = Stuff.equip[11] + TagMan.FB_energy_gift;

			    score = score + TagMan.FB_energy_gift;


				if (Stuff.equip[11] > 9)

				{

					Stuff.equip[11] = 9;

				}

		
				Stuff.equip[31] = Stuff.equip[11] * 31;




				if (sent_energybar.Count == 1)
				{
					
					Label_friendsent.text = item.Value[0];					
				}
				
				
				else if (sent_energybar.Count > 1)
				{
					
					Label_friendsent.text = Label_friendsent.text + item.Value[0] + ", ";

				}


				sent_energybar_removelist.Add(item.Key);


				// Paid gifts are deleted on the server so the next query does not return them
				// again.
				DeleteRequest(item.Value[1]);
				
			}	

			

			foreach(string item in sent_energybar_removelist)
			{
				
				sent_energybar.Remove(item);
				
			}
			
			
		} // end if sent_energybar.Count > 0


		sent_energybar_removelist.Clear();




		if (askfor_energybar.Count > 0) 
		{
			
			Debug.Log("Facebook_Control:  askfor_energybar.Count = " + askfor_energybar.Count);

			// Set to 1 here, but the news branches of CheckForNews overwrite it.
			Stuff.news_number = 1;
			
			news_request.SetActive(true);
			
			
			foreach(KeyValuePair<string, string[]> item in askfor_energybar)
			{
				
				
				if (askfor_energybar.Count == 1)
				{
					
					Label_friendrequest.text = item.Value[0];

					Label_friendslist_energy.text = item.Value[0];
				}
				
				
				else if (askfor_energybar.Count > 1)
				{
					
					Label_friendrequest.text = Label_friendrequest.text + item.Value[0] + ", ";

					// The energy list puts one name per line instead of the comma list.
					Label_friendslist_energy.text = Label_friendslist_energy.text + item.Value[0] + "\n";

				}
				
			}	

		} // end if askfor_energybar.Count > 0




		CheckForNews();
		
		
		

		// Posts mg_player_array[0] as the score only when equip[62] is 100; the reply is only
		// logged.
		if (Stuff.equip[62] == 100) // facebook player is eligible for scores list
		{
			var scoresParams = new Dictionary<string, string>();
			
			scoresParams.Add("score", Stuff.mg_player_array[0].ToString());
			

			FB.API("/me/scores", HttpMethod.POST, (FBResult reslt) =>
			       {
				Util.Log("Post Scores: " + reslt.Text);
				return;
			}, scoresParams);
		}


	
		if (score > 0)
		{

			Track.Source("Energy", score, "Energy Reward", "Energy Gift");

		}

		
	} // end RequestsCallback()







	/// <summary>
	/// deleteId keeps only the latest id; DeleteCallback takes no action on either outcome, so a
	/// request whose delete failed can come back on the next query.
	/// </summary>
	private void DeleteRequest(string deleteId_input)
	{

		deleteId = deleteId_input;


		FB.API("/" + deleteId, HttpMethod.DELETE, DeleteCallback);
		
	}
	
	
		
	protected void DeleteCallback (FBResult result)
		{

		if (!String.IsNullOrEmpty (result.Error)) {

			// error request (probably doesn't exist) -- continue

		} else if (!String.IsNullOrEmpty (result.Text)) {

			// request successful 

		}			
		
	} // end DeleteCallback()




	/// <summary>
	/// Deletes the stored request for that friend on the server and forgets it locally; an unknown
	/// id does nothing.
	/// </summary>
	public void DeleteAskForRequest(string friend_id)
	{

		if (askfor_energybar.ContainsKey(friend_id))
		{

		// delete on the facebook server 
		
		FB.API("/" + askfor_energybar[friend_id][1], HttpMethod.DELETE, DeleteCallback);
					
		// delete from askfor_energybar dictionary 
		
		askfor_energybar.Remove(friend_id);


		}

	} // end DeleteAskForRequest()




	
	/// <summary>
	/// Picks the visible group in priority order: a pending energy request of the player's own,
	/// then the likes reward, then the invite view when no news entry is active, else the news
	/// view. It then moves the panel and sets the badge from Stuff.news_number.
	/// </summary>
	private void CheckForNews()
	{

		
		if (Stuff.player_request_energy) 
		{
			
			news_nonews.SetActive(false);
				
				
		    Group_news.SetActive(false);
				
			Group_invite.SetActive(false);
				
			Group_send.SetActive(false);
				
			Group_request.SetActive(true);
				
			Group_highscores.SetActive(false);
				
			Group_notlogged.SetActive(false);

			Group_like.SetActive(false);
				
		}
		
		
		
		
		else if (Stuff.show_likes_reward) // player has liked page
		{
			
			news_nonews.SetActive(false);
			
			
			Group_news.SetActive(false);
			
			Group_invite.SetActive(false);
			
			Group_send.SetActive(false);
			
			Group_request.SetActive(false);
			
			Group_highscores.SetActive(false);
			
			Group_notlogged.SetActive(false);
			
			Group_like.SetActive(true);


			like_button.SetActive(false);			

			button_menu_like.SetActive(false);
			
		}



		
		
		
		else if ((news_friendjoined.activeSelf == false) &&

				 (news_sent.activeSelf == false) &&

		         (news_request.activeSelf == false))
		{

			// With no news, the invite group is shown and the badge cleared.
			news_nonews.SetActive(false);
			
			
			Group_news.SetActive(false);

			Group_invite.SetActive(true);

			Group_send.SetActive(false);

			Group_request.SetActive(false);

			Group_highscores.SetActive(false);

			Group_notlogged.SetActive(false);

			Group_like.SetActive(false);


			Stuff.news_number = 0;
			
			red_circle.SetActive(false);
			
			red_circle_number.text = string.Empty;
			
		}


		else // new news is shown
		{

		// reset to default positions


		news_nonews.SetActive(false);
			
			
			Group_news.SetActive(true);

			Group_invite.SetActive(false);

			Group_send.SetActive(false);

			Group_request.SetActive(false);

			Group_highscores.SetActive(false);

			Group_notlogged.SetActive(false);

			Group_like.SetActive(false);




			// Without a joined entry, both remaining entries give sent at 180 and request at 0
			// with a count of 2, and a single one sits at 160 with a count of 1; only the cases
			// with a sent entry set the star animation and clear news_shown.
			if (news_friendjoined.activeSelf == false) 
			{



				if (news_sent.activeSelf && news_request.activeSelf) // mutual sent and request
				{
					
					
					news_sent.transform.localPosition = new Vector3 (-90f, 180f, 0f); 
					
					news_request.transform.localPosition = new Vector3 (-90f, 0f, 0f);
					
					Stuff.animate_star_FB = 300;

					Stuff.news_shown = false;

					Stuff.news_number = 2;
					
				}
				
				
				
				else if (news_sent.activeSelf && news_request.activeSelf == false) // sent only
				{
					
					
					news_sent.transform.localPosition = new Vector3 (-90f, 160f, 0f); 				
		
					Stuff.animate_star_FB = 300;

					Stuff.news_shown = false;

					Stuff.news_number = 1;
				}
				
				
				
				else if (news_sent.activeSelf == false && news_request.activeSelf) // request only
				{
					
					
					news_request.transform.localPosition = new Vector3 (-90f, 160f, 0f);

					Stuff.news_number = 1;
				}
				
		
		} // end friends joined.SetActive(false)

				
			
			else if (news_friendjoined.activeSelf && news_sent.activeSelf == false && news_request.activeSelf == false)
			{

				
				Stuff.animate_star_FB = 200;			

		        chaChing.PlayChaChing();

				Stuff.news_shown = false;

				Stuff.news_number = 1;
			}


			else // friends joined, with gifts, asks or both: stacked with no gap
			{


				// Example: joined, sent and request give heights 180, 30 and -100 and news_number
				// 3; joined with request only puts request at 30 with news_number 2.
				news_friendjoined.transform.localPosition = new Vector3 (-90f, 180f, 0f);
				
				news_sent.transform.localPosition = new Vector3 (-90f, 30f, 0f);
				
				news_request.transform.localPosition = new Vector3 (-90f, news_sent.activeSelf ? -100f : 30f, 0f);

				Stuff.animate_star_FB = 400;			

				chaChing.PlayChaChing();

				Stuff.news_shown = false;

				Stuff.news_number = 1 + (news_sent.activeSelf ? 1 : 0) + (news_request.activeSelf ? 1 : 0);
		
			} // end friends joined with more news







		} // end else, new news





		
		if (news_friendjoined.activeSelf == true || news_sent.activeSelf == true || Stuff.show_likes_reward) // sent or join news present
		{
			
			// Brings the panel forward to z = -20 when joined, sent or likes news exists.
			Panel_facebook.transform.localPosition = new Vector3(0f, 0f, -20f);
			
		}


		
		
		if (Stuff.news_number > 0)
		{
			
			red_circle.SetActive(true);

			red_circle_number.text = string.Empty + Stuff.news_number;
			
		}
		
		else
		{
			
			red_circle.SetActive(false);

			red_circle_number.text = string.Empty;
			
		}


	} // end CheckForNews()
	
	



	/// <summary>
	/// Shows only the not-logged group and hides the network notice; every caller reaches this
	/// after the SDK has answered.
	/// </summary>
	private void NotLoggedNotice()
	{

		requiresInternet.SetActive(false);
		
		Group_notlogged.SetActive(true);

		Group_news.SetActive(false);

		Group_invite.SetActive(false);

		Group_send.SetActive(false);

		Group_request.SetActive(false);

		Group_highscores.SetActive(false);

		Group_like.SetActive(false);

	}





	private void CheckFor1stLogin()
	{
		
		
		// A marker value in equip[60] means the login reward was already given; any other value
		// pays it once and stores the marker.
		if (Stuff.equip[60] != 981476) // 1st time login
		{

			Stuff.equip[60] = 981476; // customId for FB login
			
			
			if (Stuff.equip[59] == 0)
			{
				
				Stuff.equip[59] = 25; // General Precinct_FB_Portal is unlocked
			}
			
			
			// reward


			int memory_money = 0;


			if (TagMan.FB_logreward_money > 25000)
			{

				TagMan.FB_logreward_money = 10000;
			}


			// Same crosswise rebuild as the gold: money is read from mg_bin_array[5] as (v -
			// 15987) / 7 and the reward added, and [4] is saved first because the new [5] is built
			// from it. Example: v = 15987 + 7 * 1000 gives 1000, plus 10000 stores 11000.
			memory_money = Stuff.mg_bin_array[4];
			
			Stuff.mg_player_array[10] = (Stuff.mg_bin_array[5] - 15987)/7 + TagMan.FB_logreward_money;   // player money m_value
			
			Stuff.mg_bin_array[4] = ((Stuff.mg_bin_array[5] - 15987)/7 + TagMan.FB_logreward_money + 1283) * 9; // money bin a_value
			
			Stuff.mg_bin_array[5] = (memory_money/9 - 1283 + TagMan.FB_logreward_money) * 7 + 15987; // money bin b_value


			Track.Source("Money", TagMan.FB_logreward_money, "Money Reward", "Facebook Login");



			// Start already cuts values above 50 to 25, so this cap triggers only if the setting
			// rises again after Start.
			if (TagMan.FB_logreward_gold > 100)

			{

				TagMan.FB_logreward_gold = 50;
			}


			memory_gold = Stuff.mg_bin_array[7];
			
			
			Stuff.mg_player_array[11] = (Stuff.mg_bin_array[10] - 2763)/13 + TagMan.FB_logreward_gold;
			
			Stuff.mg_bin_array[7] = ((Stuff.mg_bin_array[10] - 2763)/13 + TagMan.FB_logreward_gold + 1457) * 6; 
			
			Stuff.mg_bin_array[10] = ((memory_gold/6) - 1457 + TagMan.FB_logreward_gold) * 13 + 2763;


			Track.Source("Gold", TagMan.FB_logreward_gold, "Gold Reward", "Facebook Login");



			chaChing.PlayChaChing();
			
			Panel_facebook.transform.localPosition = new Vector3(0f, 0f, -20f);
			
			// Save runs last so the marker and both rewards are stored together.
			MasterSave_ES2.Save();
			
		}  // end 1st login
		

	} // end CheckFor1stLogin()



	/// <summary>
	/// An error is ignored; non-empty text counts as an open from Facebook, and an empty result
	/// logs an organic open once, guarded by tracked_organicOpen.
	/// </summary>
	protected void DeepLinkCallback(FBResult result)
	{

		if (!String.IsNullOrEmpty (result.Error)) {
		
		} else if (!String.IsNullOrEmpty (result.Text)) {

			Track.SingleEvent("OpenGame:fromFacebook");

		} else {


			if(!Stuff.tracked_organicOpen)
				{
					Stuff.tracked_organicOpen = true;

					Track.SingleEvent("OpenGame:organic");

				}

		}

	}


	/// <summary>
	/// Resets equip[59] to 0 unless it holds 55, then tells MG to re-check its location, as
	/// GetUserProfile does.
	/// </summary>
	private void LockFBLocation()
	{
		
		
		if (Stuff.equip[59] != 55) // secret landoor is unlocked
		{
			
			Stuff.equip[59] = 0;    // General Precinct_FB_Portal is LOCKED		
		}
		
		
		MG.SendMessage ("CheckLocation7");


	} // end LockFBLocation()


} // end class
