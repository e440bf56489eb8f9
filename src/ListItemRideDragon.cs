using UnityEngine;

/// <summary>
/// One grown mount of the old ride screen: name in its rate colour, level, a preview model and a
/// mark on the current mount. The screen wires ButtonSel to SelectDragon.
/// </summary>
public class ListItemRideDragon : ListItemRide
{
    public int UUID;
    public UILabel iLevel;

    public void SetItem(Dragon aItem, GameObject aUIPrefab, Material aOutLine)
    {
        UUID = aItem.UUID;
        iName.text = "[" + ConstData.RateColor[aItem.RateID] + "]" + aItem.DT.Name + "[-]";
        iLevel.text = "Lv." + aItem.Level;
        NGUITools.SetActive(iCurrent, CommonData.CurrDragon == aItem.UUID);
        ShowModel(aUIPrefab, aOutLine, 90f);
    }
}
