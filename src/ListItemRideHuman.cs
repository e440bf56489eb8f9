using UnityEngine;

/// <summary>
/// One rider of a character list: name, info, a preview model and a mark on the current rider. The
/// screen wires the row and ButtonSel to its handlers.
/// </summary>
public class ListItemRideHuman : ListItemRide
{
    public int HumanTID;
    public UILabel iInfo;

    public void SetItem(HumanTemplate aItem, GameObject aUIPrefab, Material aOutLine)
    {
        HumanTID = aItem.ID;
        iName.text = aItem.Name;
        iInfo.text = aItem.Info;
        NGUITools.SetActive(iCurrent, CommonData.CurrHuman == aItem.ID);
        ShowModel(aUIPrefab, aOutLine, 20f);
    }
}
