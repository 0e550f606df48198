using UnityEngine;

/// <summary>
/// The Tapjoy listener on "Tapjoy_Listener_INIT" that button_vungle looks up. None of its members
/// is called.
/// </summary>
public class TapjoySample_ES : MonoBehaviour {
}
