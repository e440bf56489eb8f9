using UnityEngine;

/// <summary>
/// One track of the challenge track list: its name, length and best time, and a mark on the track
/// that is picked now (the screen rebuilds the rows after each pick).
/// </summary>
public class ListItemChallengePath : MonoBehaviour
{
    public int ID;
    public UILabel iName;
    public UILabel iInfo;
    public GameObject iSelect;

    public void SetValue(PathData aPath)
    {
        ID = aPath.ID;
        iName.text = aPath.Name;
        string tS = ConstData.GetLocalString(39) + CommonData.GetFormatNum(aPath.Length * aPath.Loop) + "m  ";
        // MaxTime is in seconds; 0 or less means the track has no recorded time yet.
        if (CommonData.CurrSta().MaxTime[aPath.ID] > 0)
        {
            tS += ConstData.GetLocalString(38) + CommonData.GetFormatTime((long)(CommonData.CurrSta().MaxTime[aPath.ID] * 1000));
        }
        else
        {
            tS += ConstData.GetLocalString(38) + "-:--:---";
        }
        iInfo.text = tS;
        NGUITools.SetActive(iSelect, CommonData.GetChallengePathID() == aPath.ID);
    }
}
