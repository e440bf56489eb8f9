/*
 * General popup with a title and a text, in four forms. Two yes/no forms set button labels, either
 * localized defaults or given names. A single sure button form sets one target method. PopWait is
 * a timed popup with no buttons that Update closes after the duration. Each opens through a
 * private Pop that activates PopParent, slides it to the origin and hides the animation. Yes and
 * No send the stored method name to the target and then close. Close clears the target, slides the
 * panel up, and CloseAuto deactivates it when the tween ends.
 */
using UnityEngine;

public class PopUI : MonoBehaviour
{
    public GameObject PopParent;
    public GameObject UImark;
    public GameObject UIbound;
    public UILabel UITitle;
    public UILabel UIContent;
    public UISprite UIInfo;
    public UISpriteAnimation UIAnimation;
    public GameObject UIbuttonY;
    public GameObject UIbuttonN;
    public GameObject UIbuttonSure;
    public GameObject target;
    public string yFun;
    public string nFun;
    private float iPopTime;
    private bool iIsPop = false;
    private float iPopDuration = -1;

    
    public void Pop(string aTitle, string aContent, string aYesFun, string aNoFun, GameObject aTarget, bool aIsMark)
    {
        // Without a target or yes method nothing is shown.
        if (aTarget != null && !string.IsNullOrEmpty(aYesFun))
        {
            Pop(aTitle, aContent, aIsMark);
            target = aTarget;
            yFun = aYesFun;
            nFun = aNoFun;
            NGUITools.SetActive(UIbuttonY, true);
            NGUITools.SetActive(UIbuttonN, true);
            NGUITools.SetActive(UIbuttonSure, false);
            UIbuttonY.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(0);
            UIbuttonN.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(1);
        }
    }

    public void Pop(string aTitle, string aContent, string aYesName, string aNoName, string aYesFun, string aNoFun, GameObject aTarget, bool aIsMark)
    {
        if (aTarget != null && !string.IsNullOrEmpty(aYesFun))
        {
            Pop(aTitle, aContent, aIsMark);
            target = aTarget;
            yFun = aYesFun;
            nFun = aNoFun;
            NGUITools.SetActive(UIbuttonY, true);
            NGUITools.SetActive(UIbuttonN, true);
            NGUITools.SetActive(UIbuttonSure, false);
            // Same as the form above, but with caller-given button labels instead of localized
            // defaults.
            UIbuttonY.GetComponentInChildren<UILabel>().text = aYesName;
            UIbuttonN.GetComponentInChildren<UILabel>().text = aNoName;
        }
    }
    public void Pop(string aTitle, string aContent, string aSureFun, GameObject aTarget, bool aIsMark)
    {
        // A missing target or method makes the sure button simply close this popup.
        if (aTarget == null || string.IsNullOrEmpty(aSureFun))
        {
            aTarget = this.gameObject;
            aSureFun = "Close";
        }
        Pop(aTitle, aContent, aIsMark);
        target = aTarget;
        yFun = aSureFun;
        NGUITools.SetActive(UIbuttonSure, true);
        NGUITools.SetActive(UIbuttonY, false);
        NGUITools.SetActive(UIbuttonN, false);
    }
    public void PopWait(string aTitle, string aContent, float aDuration, bool aIsMark, bool aAnimation)
    {
        // A positive duration starts the countdown in Update; zero or less keeps the popup open
        // until Close.
        iPopDuration = aDuration;
        iPopTime = 0;
        Pop(aTitle,aContent, aIsMark);
        // The private Pop has just hidden the animation, so it reappears only when requested and
        // present.
        if (UIAnimation != null && aAnimation) { NGUITools.SetActive(UIAnimation.gameObject, aAnimation); }
        NGUITools.SetActive(UIbuttonSure, false);
        NGUITools.SetActive(UIbuttonY, false);
        NGUITools.SetActive(UIbuttonN, false);
    }
    private void Pop(string aTitle, string aContent, bool aIsMark)
    {
        iIsPop = true;
        NGUITools.SetActiveSelf(PopParent, true);
        // Slides from wherever the panel currently is to the origin over 0.3 seconds.
        TweenPosition.Begin(PopParent, 0.3f, new Vector3(0, 0, 0));
        NGUITools.SetActive(UImark, aIsMark);
        NGUITools.SetActive(UIbound, true);
        NGUITools.SetActive(UIContent.transform.parent.gameObject, true);
        UITitle.text = aTitle;
        UIContent.text = aContent;

        if (UIAnimation != null) { NGUITools.SetActive(UIAnimation.gameObject, false); }
    }
    void Update()
    {
        if (iPopDuration > 0)
        {
            iPopTime += Time.deltaTime;
            if (iPopTime >= iPopDuration)
            {
                Close();
            }
        }
    }
    public void Close()
    {
        iIsPop = false;
        iPopDuration = -1;
        iPopTime = 0;
        target = null;
        // The callback is set on the tween returned by Begin, so CloseAuto runs once the panel has
        // moved up to y = 550.
        TweenPosition temppos = TweenPosition.Begin(PopParent, 0.3f, new Vector3(0, 550, 0));
        temppos.eventReceiver=this.gameObject;
        temppos.callWhenFinished="CloseAuto";
    }
    public void CloseAuto()
    {
        NGUITools.SetActive(PopParent, false);
    }
    /// <summary>
    /// The message carries this popup's GameObject, and the popup closes after the receiver has
    /// run.
    /// </summary>
    public void Yes()
    {
        if (target != null && yFun!=null)
            target.SendMessage(yFun, this.gameObject, SendMessageOptions.DontRequireReceiver);
        Close();
    }
    public void No()
    {
        if (target != null && nFun != null)
            target.SendMessage(nFun, this.gameObject, SendMessageOptions.DontRequireReceiver);
        Close();
    }
    public bool IsPop() { return iIsPop; }

    /// <summary>
    /// Overrides the yes label; call it after Pop, because the Pop overloads set the labels
    /// themselves.
    /// </summary>
    public void SetButtonYName(string name)
    {
        this.UIbuttonY.GetComponentInChildren<UILabel>().text = name;
    }

    public void SetButtonNName(string name)
    {
        this.UIbuttonN.GetComponentInChildren<UILabel>().text = name;
    }
}
