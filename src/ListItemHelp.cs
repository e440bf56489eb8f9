using UnityEngine;

/// <summary>
/// One help page; the help screen picks its picture by name.
/// </summary>
public class ListItemHelp : MonoBehaviour
{
    public UISprite contentIcon;
}
