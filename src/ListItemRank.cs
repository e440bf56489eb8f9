using UnityEngine;

/// <summary>
/// One leaderboard row: place, name and score. Button (follow) is shown on the other players' rows
/// only; the rank list wires it.
/// </summary>
public class ListItemRank : MonoBehaviour
{
    public UILabel iOrder;
    public UILabel iName;
    public UILabel iScore;
    public GameObject Button;

    public void SetRank(SinaSdk.Rank aRank)
    {
        iOrder.text = string.Empty + aRank.order;
        iScore.text = aRank.score;
        // Rank.ReadJson leaves user null when the entry has no user object.
        if (aRank.user != null)
        {
            iName.text = aRank.user.name;
            NGUITools.SetActive(Button, aRank.user.uid != SinaSdk.userId);
        }
        else
        {
            iName.text = string.Empty;
            NGUITools.SetActive(Button, false);
        }
    }
}
