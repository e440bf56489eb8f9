using UnityEngine;

/// <summary>
/// The result screen's "you passed a friend" panel, shown by SinaSdk.CompareRank: the friend now
/// just below the player (SinaSdk.upUserRank) and both scores.
/// </summary>
public class SinaShowUI : MonoBehaviour
{
    public UILabel iName;
    public UILabel iScore;
    public UILabel iMyScore;

    public void SetUI()
    {
        iName.text = SinaSdk.upUserRank.user.name;
        iScore.text = SinaSdk.upUserRank.score + "m";
        iMyScore.text = SinaSdk.myRank.score + "m";
    }
}
