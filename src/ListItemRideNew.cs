using UnityEngine;

/// <summary>
/// One row of the ride screen (UIStartRideNew). A dragon row shows the dragon and wires its buttons
/// to the screen in parent: ButtonUnlock (shown while the dragon is locked) sends UnLockDragon and
/// ButtonSel sends ShowUpdate, both with the row. The row built from null is the "not open yet"
/// row: NotOpen is shown and it has no buttons.
/// </summary>
public class ListItemRideNew : MonoBehaviour
{
    public int UUID;
    public GameObject parent;
    public UILabel iName;
    public UILabel iLevel;
    public UISprite iIcon;
    public GameObject iLock;
    public UISprite iBG;
    public GameObject iDragonBg;
    public GameObject NotOpen;
    public GameObject ButtonSel;
    public GameObject ButtonUnlock;
    public GameObject UpdateParEffect;

    public void SetItem(Dragon aDragon)
    {
        if (aDragon == null)
        {
            UUID = -1;
            iName.text = string.Empty;
            iLevel.text = string.Empty;
            NGUITools.SetActive(NotOpen, true);
            NGUITools.SetActive(ButtonSel, false);
            NGUITools.SetActive(ButtonUnlock, false);
            NGUITools.SetActive(iLock, false);
            iBG.spriteName = "ui_content_bg4";
            NGUITools.SetActive(iDragonBg, false);
            return;
        }
        UUID = aDragon.UUID;
        NGUITools.SetActive(NotOpen, false);
        SetDragonUI(aDragon);
        NGUITools.SetActive(ButtonSel, true);
        NGUITools.SetActive(ButtonUnlock, aDragon.IsLock);
        // The current dragon's row gets the highlighted background and the dragon backdrop.
        if (CommonData.CurrDragon == aDragon.UUID)
        {
            iBG.spriteName = "ui_content_bg5";
            NGUITools.SetActive(iDragonBg, true);
        }
        else
        {
            iBG.spriteName = "ui_content_bg4";
            NGUITools.SetActive(iDragonBg, false);
        }
        SetMessage(ButtonUnlock, "UnLockDragon");
        SetMessage(ButtonSel, "ShowUpdate");
    }

    /// <summary>
    /// Name in the rate's colour, level against the rate's cap, icon and lock mark; the background
    /// is left to the caller.
    /// </summary>
    public void SetDragonUI(Dragon aDragon)
    {
        iName.text = "[" + ConstData.RateColor[aDragon.RateID] + "]" + aDragon.DT.Name + "[-]";
        iLevel.text = "Lv." + aDragon.Level + "/" + aDragon.DT.Rate[aDragon.RateID].MaxLevel;
        iIcon.spriteName = "dragon_icon_" + aDragon.DT.ID;
        NGUITools.SetActive(iLock, aDragon.IsLock);
    }

    private void SetMessage(GameObject aButton, string aFunctionName)
    {
        UIItemMessage tMe = aButton.GetComponent<UIItemMessage>();
        tMe.target = parent;
        tMe.functionName = aFunctionName;
        tMe.messageContent = gameObject;
    }
}
