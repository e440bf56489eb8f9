using UnityEngine;

/// <summary>
/// One challenge of the challenge list; the screen keeps cID and sends the row to GetChallenge.
/// </summary>
public class ListItemChallenge : MonoBehaviour
{
    public int cID;
    public UILabel iName;
    public UILabel iInfo;
    public UISprite iIcon;

    public void Set(ChallengeTemplate aChallenge)
    {
        cID = aChallenge.typeID;
        iName.text = aChallenge.Name;
        iInfo.text = aChallenge.Description;
        iIcon.spriteName = aChallenge.Icon;
    }
}
