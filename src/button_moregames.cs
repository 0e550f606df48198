/*
 * When clicked, opens the game's developer page in the Play Store.
 */
using UnityEngine;

public class button_moregames : MonoBehaviour {

	private void OnClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
    }
}
