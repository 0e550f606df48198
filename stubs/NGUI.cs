// Stand-in for NGUI's label: the text it shows. NGUI's clicks are sent by the host as SendMessage("OnClick").
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}
