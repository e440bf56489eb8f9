/*
 * Popup that shows what the player gains, either one dragon or a row of reward items. The public
 * Pop overloads choose the buttons. The yes/no forms do nothing unless a target and a yes method
 * are given, while the single-button forms fall back to this object's Close. Each calls a private
 * Pop that opens PopParent, slides it in and fills the title, content and gain icons, and stores
 * the target and method names afterwards. Yes and No pass those names to the target with
 * SendMessage. Close slides the panel up, and CloseAuto deactivates it when that tween ends.
 */
using UnityEngine;

public class PopGainUI : MonoBehaviour
{
    public GameObject PopParent;
    public GameObject UImark;
    public GameObject UIbound;
    public UILabel UITitle;
    public UILabel UIContent;
    public UISprite[] UIGainIcon;
    public UILabel[] UIGainText;
    public UISprite UIIconBg;
    public UISprite UIAnimation;
    public GameObject UIbuttonY;
    public GameObject UIbuttonN;
    public GameObject UIbuttonSure;
    /// <summary>
    /// Receiver of the button messages; Close sets it to null, so Yes and No do nothing until the
    /// next Pop.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Method names sent to the target by Yes and No, with this popup's GameObject as the argument.
    /// </summary>
    public string yFun;
    public string nFun;
    private float iPopTime;
    private bool iIsPop = false;
    /// <summary>
    /// Values at or below zero disable the countdown in Update; Close puts it back to -1.
    /// </summary>
    private float iPopDuration = -1;
    public void Pop()
    {

    }
    public void Pop(string aTitle, Dragon aDragon, string aYesFun, string aNoFun, GameObject aTarget, bool aIsMark)
    {
        // Without a target or yes method the popup is not opened at all.
        if (aTarget != null && !string.IsNullOrEmpty(aYesFun))
        {
            // The private Pop hides all three buttons, so the yes and no buttons must be enabled
            // after it.
            Pop(aTitle, aDragon, aIsMark);
            target = aTarget;
            yFun = aYesFun;
            nFun = aNoFun;
            NGUITools.SetActive(UIbuttonY, true);
            NGUITools.SetActive(UIbuttonN, true);
        }
    }
    public void Pop(string aTitle, Dragon aDragon, string aSureFun, GameObject aTarget, bool aIsMark)
    {
        // A missing target or method turns the single button into a plain close of this popup.
        if (aTarget == null || string.IsNullOrEmpty(aSureFun))
        {
            aTarget = this.gameObject;
            aSureFun = "Close";
        }
        Pop(aTitle, aDragon, aIsMark);
        target = aTarget;
        yFun = aSureFun;
        NGUITools.SetActive(UIbuttonSure, true);
    }

    private void Pop(string aTitle, Dragon aDragon, bool aIsMark)
    {
        iIsPop = true;
        NGUITools.SetActiveSelf(PopParent, true);
        // Slides the panel from its current position to (0, 0, -4) over 0.3 seconds.
        TweenPosition.Begin(PopParent, 0.3f, new Vector3(0, 0, -4));
        NGUITools.SetActive(UImark, aIsMark);
        NGUITools.SetActive(UIbound, true);
        NGUITools.SetActive(UIbuttonY, false);
        NGUITools.SetActive(UIbuttonN, false);
        NGUITools.SetActive(UIbuttonSure, false);
        // The content label's parent is activated because the label sits beneath it.
        NGUITools.SetActive(UIContent.transform.parent.gameObject, true);
        UITitle.text = aTitle;

        string aGeneration = string.Empty;
        if (aDragon.IsVariation)
        {
            aGeneration = ConstData.DragonGeneration[aDragon.Generation] + ConstData.GetLocalString(63);
        }
        else
        {
            aGeneration = ConstData.DragonGeneration[aDragon.Generation];
        }
        int aRateID = aDragon.DT.GetRateID(aDragon.Rate);
        string aRateInfo = aDragon.DT.GetRateInfo(aDragon.Rate);
        // Content is a localized prefix, the generation, the rate info in its rate colour, then a
        // localized suffix.
        UIContent.text = ConstData.GetLocalString(45) + aGeneration + "[" + ConstData.RateColor[aRateID] + "]" + aRateInfo + "[-]"+ConstData.GetLocalString(121);
        UIGainIcon[0].spriteName = "dragon_icon_" + aDragon.DT.ID;

        // The single dragon icon and its background sit at x = -90, with the name to their right
        // at x = -10.
        UIGainIcon[0].transform.localPosition = new Vector3(-90, -40, 0);
        UIIconBg.transform.localPosition = new Vector3(-90, -40, 0);
        NGUITools.SetActive(UIIconBg.gameObject, true);
        UIGainText[0].text = "[" + ConstData.RateColor[aRateID] + "]"+aDragon.DT.Name+"[-]";
        UIGainText[0].transform.localPosition = new Vector3(-10, -40, 0);
        // Gain slots 1 and 2 are hidden, so UIGainIcon and UIGainText need at least three entries.
        for (int i = 1; i <= 2; i++)
        {
            NGUITools.SetActive(UIGainIcon[i].gameObject, false);
            NGUITools.SetActive(UIGainText[i].gameObject, false);
        }
        if (UIAnimation != null) { NGUITools.SetActive(UIAnimation.gameObject, false); }
    }
    public void Pop(string aTitle, string aContent, Reward aReward, string aYesFun, string aNoFun, GameObject aTarget, bool aIsMark)
    {
        // Same guard as the dragon form; this form also sets the yes and no button labels to
        // localized texts.
        if (aTarget != null && !string.IsNullOrEmpty(aYesFun))
        {
            Pop(aTitle, aContent, aReward, aIsMark);
            target = aTarget;
            yFun = aYesFun;
            nFun = aNoFun;
            NGUITools.SetActive(UIbuttonY, true);
            UIbuttonY.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(46);
            NGUITools.SetActive(UIbuttonN, true);
            UIbuttonN.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(47);
        }
    }
    public void Pop(string aTitle, string aContent, Reward aReward, string aSureFun, GameObject aTarget, bool aIsMark)
    {
        if (aTarget == null || string.IsNullOrEmpty(aSureFun))
        {
            aTarget = this.gameObject;
            aSureFun = "Close";
        }
        Pop(aTitle, aContent, aReward, aIsMark);
        target = aTarget;
        yFun = aSureFun;
        NGUITools.SetActive(UIbuttonSure, true);
    }
    private void Pop(string aTitle, string aContent, Reward aReward, bool aIsMark)
    {
        iIsPop = true;
        NGUITools.SetActiveSelf(PopParent, true);
        // The panel's own TweenPosition is reused. Close leaves "CloseAuto" registered on it, so
        // the receiver and callback are cleared here; otherwise the end of the opening slide would
        // deactivate the panel.
        TweenPosition temppos=PopParent.GetComponent<TweenPosition>();
        temppos.from = new Vector3(0, 550, -1);
        temppos.to = new Vector3(0, 0, -1);
        temppos.duration = 0.3f;
        temppos.eventReceiver = null;
        temppos.callWhenFinished = string.Empty; ;
        // Reset followed by Toggle restarts the tween with the new from and to points.
        temppos.Reset();
        temppos.Toggle();
        NGUITools.SetActive(UImark, aIsMark);
        NGUITools.SetActive(UIbound, true);
        NGUITools.SetActive(UIbuttonY, false);
        NGUITools.SetActive(UIbuttonN, false);
        NGUITools.SetActive(UIbuttonSure, false);

        NGUITools.SetActive(UIContent.transform.parent.gameObject, true);
        UITitle.text = aTitle;
        UIContent.text = aContent;
        NGUITools.SetActive(UIIconBg.gameObject, false);
        // Icons are centred 100 apart, e.g. 3 rewards give tStartX = -(2 * 100 / 2) = -100, so
        // icons sit at -100, 0 and 100.
        float tStartX = 0 - ((aReward.SIID.Length - 1) * 100 / 2);
        //奖励物品是template的情况
        for (int i = 0; i < aReward.SIID.Length; i++)
        {
            NGUITools.SetActive(UIGainIcon[i].gameObject, true);
            NGUITools.SetActive(UIGainText[i].gameObject, true);
            UIGainText[i].text = string.Empty+aReward.Count[i];

            // SIID holds shop item IDs. An empty shop icon falls back to the goods template of the
            // item's first template ID.
            ShopItem aItem = CommonData.myShop.GetItems(aReward.SIID[i]);
            if (!string.IsNullOrEmpty(aItem.Icon))
            {
                UIGainIcon[i].spriteName = aItem.Icon;
            }
            else
            {
                UIGainIcon[i].spriteName = CommonData.GetGoodsTemplate(aItem.TemplateID[0]).Icon;
            }
            UIGainIcon[i].transform.localPosition = new Vector3(tStartX + i * 100, -40, 0);
            // Each count label sits 5 left of and 25 below its icon.
            UIGainText[i].transform.localPosition = new Vector3(tStartX + i * 100-5, -65, 0);
        }
        // Unused slots are hidden; SIID must not be longer than UIGainIcon or UIGainText.
        for (int i = aReward.SIID.Length; i < UIGainIcon.Length; i++)
        {
            NGUITools.SetActive(UIGainIcon[i].gameObject, false);
            NGUITools.SetActive(UIGainText[i].gameObject, false);
        }
        if (UIAnimation != null) 
        {
            NGUITools.SetActive(UIAnimation.gameObject, false);
        }
    }
    void Update()
    {
        // Same countdown as PopUI; it only runs while the duration is positive.
        if (iPopDuration > 0)
        {
            iPopTime += Time.deltaTime;
            if (iPopTime >= iPopDuration)
            {
                Close();
            }
        }
    }
    /// <summary>
    /// IsPop turns false at once, but the panel stays visible while it slides up to y = 550;
    /// CloseAuto deactivates it at the end.
    /// </summary>
    public void Close()
    {
        iIsPop = false;
        iPopDuration = -1;
        iPopTime = 0;
        target = null;
        TweenPosition temppos = PopParent.GetComponent<TweenPosition>();
        temppos.from = new Vector3(0, 0, -2);
        temppos.to = new Vector3(0, 550, -2);
        temppos.duration = 0.3f;
        temppos.eventReceiver = this.gameObject;
        temppos.callWhenFinished = "CloseAuto";
        temppos.Reset();
        temppos.Toggle();
    }
    public void CloseAuto()
    {
        NGUITools.SetActive(PopParent, false);
    }
    /// <summary>
    /// Yes does not close the popup; the receiving method must do so, as the "Close" fallback sent
    /// to this object does.
    /// </summary>
    public void Yes()
    {
        if (target != null && yFun != null)
            target.SendMessage(yFun, this.gameObject, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Forwards the stored no method to the target; nothing is sent when the target or the name is
    /// null.
    /// </summary>
    public void No()
    {
        if (target != null && nFun != null)
            target.SendMessage(nFun, this.gameObject, SendMessageOptions.DontRequireReceiver);
    }
    public bool IsPop() { return iIsPop; }
}
