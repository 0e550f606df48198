/*
 * On click, logs out of Facebook, zeroes Stuff.equip[59] unless it holds 55, then messages MG.
 */
using UnityEngine;

public class FB_button_logout : MonoBehaviour {
	
	
	public GameObject MG;
	
	void OnClick () {
		FB.Logout();
		
		if(Stuff.equip[59] != 55)
		{
			Stuff.equip[59] = 0;
		}
		
		MG.SendMessage("CheckLocation7");	
	}
	
}
