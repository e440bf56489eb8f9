using UnityEngine;

/// <summary>
/// One level on the level map. UIStartLevel fills it: Index is the track's ID, MapDot shows whether
/// the level is reached, UIline holds the path dots to it and UIPic the friends' avatars on it.
/// </summary>
public class ListItemLevel : MonoBehaviour
{
    public int Index;
    public UISprite MapDot;
    public UILabel NumberText;
    public GameObject UIPic;
    public GameObject UIline;

    // Each level is named after its track (Level1, Level2, ...) so a tap can tell them apart.
    void Start()
    {
        name = "Level" + Index;
    }
}
