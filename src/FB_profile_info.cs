/*
 * Once the player is logged in, shows their Facebook user id and requests their profile with up to
 * 100 friends, polling from Update and retrying a failed request.
 */
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using DG.Tweening;


public class FB_profile_info : MonoBehaviour {
	
	
	public UILabel info;
	
	public UILabel log;
	
	public UILabel user_id;
	
	public bool user_profile_checked=false;
	
	private int profile_retries;
	
	
	#region GET PROFILE
	
	void Update () {
		
		if(FB.IsLoggedIn==true)
		{
			if(user_profile_checked==false)
			{
				
				// Set before the request so later frames send no second call; nothing in this
				// class sets it back to false.
				user_profile_checked=true;
				
				
				
				user_id.text="user_id: \n"+FB.UserId;
				
				log.text=log.text+"\ncalling FB.API...";
				
				FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)",HttpMethod.GET,APICallback);
				
			}
			
			
			
		}


	}
	
    #endregion GET PROFILE
	
	
	private void APICallback(FBResult result){
		// Every reply, success or error, adds a line to the log.
		log.text=log.text+"\nAPICallback...";
		
		// Retries three times at most in a row; success fetches friends but nothing stores them.
		if (result.Error != null)
		{
			log.text=log.text+ "\n" + result.Error;
			if(profile_retries++ < 3)
			{
				FB.API ("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, APICallback);
			}
			
			return;
		}
		
		profile_retries=0;
		
	}
	
}
