/*
 * Posts a fixed banner image to the logged-in player's Facebook photos by its web address and
 * shows the outcome in the log label.
 */
using UnityEngine;
using System;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class FB_button_postimage : MonoBehaviour {
	
	
	public UILabel	log;
	
	public Texture2D image;
	
	#region Links
	void OnClick () 
	{
		if (FB.IsLoggedIn) {
			PostImage();
			
		}
	}

    protected void Callback(FBResult result) {
		if (!String.IsNullOrEmpty (result.Error)) {
			log.text = "Error PostImage:\n" + result.Error;
		} else if (!String.IsNullOrEmpty (result.Text)) {
			log.text = "Success PostImage:\n" + result.Text;
		} else if (result.Texture != null)  {
			log.text = "Success PostImage: texture\n";
		}
		else {
			log.text = "Empty PostImage\n";
		}
	}
	#endregion LINKS 	
	
	
	void PostImage()
	{
		// Each of these assignments replaces the label text, so only the last message shows until
		// Callback overwrites it.
		log.text="PostImage() started...\n";
		
		log.text="making image_link...\n";
		
		Dictionary<string, string> myPhoto = new Dictionary<string, string> ();
		myPhoto.Add ("url", "http://game-studio.example/images/banner_es.jpg");
		
		log.text="calling FB.API...\n";
		
	FB.API ("/me/photos", HttpMethod.POST, Callback, myPhoto);
		
	}
	
}
