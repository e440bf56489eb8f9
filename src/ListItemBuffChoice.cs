using UnityEngine;

/// <summary>
/// One slot of the pre-run buff choice (UIGameChoice): index links it to the challenge template's
/// goods; the icon, name and info show the goods; iPrice shows a cash price or iCount what is owned
/// or chosen; taps on iButton go to UIGameChoice.SelectBuff.
/// </summary>
public class ListItemBuffChoice : MonoBehaviour
{
    public int index;

    public UISprite iIcon;
    public UILabel iName;
    public UILabel iInfo;

    public GameObject iPrice;
    public UILabel iCount;

    public GameObject iButton;
    public UISprite iButtonSprite;
}
