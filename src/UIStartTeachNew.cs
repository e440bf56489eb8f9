/*
 * Shows one step of a guided tutorial as a text tip that fades and slides in, then, after a
 * countdown, slides out and leaves a pointer animation at a fixed spot for that step. ShowTeachUI
 * records the step in aTUI, sets the tip text and optional voice line from the TeachingTemplate,
 * and starts a 4-second countdown in contentTime. Update runs that countdown through
 * CheckTeachTime, which calls CloseContent once it runs out. CloseContent's slide-out tween names
 * CloseContentAuto as its finish callback, and that method hides the tip and calls SetAnima to
 * place the pointer for aTUI.
 */
using UnityEngine;

public class UIStartTeachNew : MonoBehaviour
{
    /// <summary>
    /// Steps fall into three groups, Ride, Human and CType, and each group indexes the template's
    /// Content and Sound from 0: Ride steps use 0 to 7, Human steps 0 to 4 and CType steps 0 to 1.
    /// </summary>
    public enum TeachUI
    {
        Ride,
        RideUnlock,
        RideUnlockOK,
        RideSee,
        RideUpdate,
        RideUpdateBack,
        RideUse,
        RideFinish,
        Human,
        HumanSee,
        HumanUpdate,
        HumanUpdateBack,
        HumanFinish,
        CType,
        CTypeFinish,
    }

    public GameObject UIBG;
    public GameObject UIContent;
    public GameObject CAnima;
    public GameObject CAnimaLeft;
    public GameObject BRAnima;

    /// <summary>
    /// Seconds left before the tip closes; ShowTeachUI sets it to 4, each frame counts it down, and
    /// it is set back to 0 once the close has been triggered.
    /// </summary>
    float contentTime;
    TeachingTemplate teaching;

    /// <summary>
    /// Kept after ShowTeachUI returns because SetAnima runs later, from the slide-out tween's
    /// callback, and needs the step to pick the pointer.
    /// </summary>
    public TeachUI aTUI;
    GameObject aTUIObj;

    /// <summary>
    /// Set when the slide-out starts so CloseContent runs its tweens once per shown tip;
    /// ShowTeachUI clears it for the next tip.
    /// </summary>
    bool isCloseContent;

    void Start()
    {
    }

    void Update()
    {
        CheckTeachTime();
    }

    /// <summary>
    /// The close fires only on a frame where the countdown is already below zero, which is the
    /// frame after a subtraction crosses zero, e.g. 0.01 left with a 0.016 s frame gives -0.006,
    /// and the next frame closes. While StartController has no iTeaching, a negative value stays
    /// and is checked again each frame.
    /// </summary>
    public void CheckTeachTime()
    {
        if (contentTime > 0)
        {
            contentTime -= Time.deltaTime;
        }
        else if (contentTime < 0 && StartController.Controller().iTeaching != null)
        {
            // Zeroing stops this branch from firing on later frames.
            contentTime = 0;
            CloseContent();
        }
    }

    public void ShowTeachUI(TeachingTemplate teaching, TeachUI aTUI)
    {
        this.teaching = teaching;
        this.aTUI = aTUI;
        // Hides any pointer left from the previous step, so only this step's pointer shows after
        // the tip closes.
        CloseTeachUI();

        NGUITools.SetActive(UIBG, true);
        // Fades the background from nearly transparent to fully opaque.
        TweenAlpha aTween1 = UIBG.GetComponent<TweenAlpha>();
        aTween1.from = 0.1f;
        aTween1.to = 1.0f;
        aTween1.Reset();
        aTween1.Toggle();

        NGUITools.SetActive(UIContent, true);
        isCloseContent = false;

        // Each step sets the label to one Content entry; a Sound entry below zero means no voice,
        // otherwise it indexes iTeachMAC for the clip handed to PlayeVoice. The three if-chains
        // cover separate steps, so at most one branch runs.
        if (aTUI == TeachUI.Ride)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[0];
            if (teaching.Sound[0] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[0]]);
        }
        else if (aTUI == TeachUI.RideUnlock)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[1];
            if (teaching.Sound[1] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[1]]);
        }
        else if (aTUI == TeachUI.RideUnlockOK)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[2];
            if (teaching.Sound[2] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[2]]);
        }
        else if (aTUI == TeachUI.RideSee)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[3];
            if (teaching.Sound[3] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[3]]);
        }
        else if (aTUI == TeachUI.RideUpdate)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[4];
            if (teaching.Sound[4] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[4]]);
        }
        else if (aTUI == TeachUI.RideUpdateBack)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[5];
            if (teaching.Sound[5] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[5]]);
        }
        else if (aTUI == TeachUI.RideUse)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[6];
            if (teaching.Sound[6] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[6]]);
        }
        else if (aTUI == TeachUI.RideFinish)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[7];
            if (teaching.Sound[7] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[7]]);
        }

        if (aTUI == TeachUI.Human)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[0];
            if (teaching.Sound[0] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[0]]);
        }
        else if (aTUI == TeachUI.HumanSee)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[1];
            if (teaching.Sound[1] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[1]]);
        }
        else if (aTUI == TeachUI.HumanUpdate)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[2];
            if (teaching.Sound[2] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[2]]);
        }
        else if (aTUI == TeachUI.HumanUpdateBack)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[3];
            if (teaching.Sound[3] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[3]]);
        }
        else if (aTUI == TeachUI.HumanFinish)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[4];
            if (teaching.Sound[4] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[4]]);
        }

        if (aTUI == TeachUI.CType)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[0];
            if (teaching.Sound[0] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[0]]);
        }
        else if (aTUI == TeachUI.CTypeFinish)
        {
            UIContent.GetComponent<UILabel>().text = teaching.Content[1];
            if (teaching.Sound[1] >= 0)
                StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[1]]);
        }

        // Slides the tip in from x = 800 to 0 over 0.6 s, keeping y and z. Receiver and callback
        // are cleared because CloseContent sets them on this same tween; left set, finishing this
        // slide-in would call CloseContentAuto and hide the tip at once.
        TweenPosition pTween1 = UIContent.GetComponent<TweenPosition>();
        pTween1.from = new Vector3(800, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
        pTween1.to = new Vector3(0, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
        pTween1.duration = 0.6f;
        pTween1.eventReceiver = null;
        pTween1.callWhenFinished = string.Empty;
        pTween1.Reset();
        pTween1.Toggle();

        // Starts the 4-second countdown that CheckTeachTime runs down.
        contentTime = 4f;
    }

    /// <summary>
    /// Runs after the tip has slid out and shows one of the three pointer objects for the current
    /// step at a fixed local position: BRAnima for Ride and Human, CAnima for CTypeFinish,
    /// CAnimaLeft for every other step. For example, RideUnlock puts CAnimaLeft at (-330, -180).
    /// </summary>
    public void SetAnima()
    {
        if (aTUI == TeachUI.Ride)
        {
            NGUITools.SetActive(BRAnima, true);
            BRAnima.transform.localPosition = new Vector3(-320f, 80f, 0f);
        }
        else if (aTUI == TeachUI.RideUnlock)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-330f, -180f, 0f);
        }
        else if (aTUI == TeachUI.RideUnlockOK)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-130f, -90f, 0f);
        }
        else if (aTUI == TeachUI.RideSee)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-270f, -180f, 0f);
        }
        else if (aTUI == TeachUI.RideUpdate)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-110f, -170f, 0f);
        }
        else if (aTUI == TeachUI.RideUpdateBack)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-440f, 220f, 0f);
        }
        else if (aTUI == TeachUI.RideUse)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-250f, -50f, 0f);
        }
        else if (aTUI == TeachUI.RideFinish)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-440f, 220f, 0f);
        }
        if (aTUI == TeachUI.Human)
        {
            NGUITools.SetActive(BRAnima, true);
            BRAnima.transform.localPosition = new Vector3(-190f, 80f, 0f);
        }
        else if (aTUI == TeachUI.HumanSee)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-230f, -180f, 0f);
        }
        else if (aTUI == TeachUI.HumanUpdate)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-250f, -180f, 0f);
        }
        else if (aTUI == TeachUI.HumanUpdateBack)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-420f, 220f, 0f);
        }
        else if (aTUI == TeachUI.HumanFinish)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-410f, 220f, 0f);
        }
        if (aTUI == TeachUI.CType)
        {
            NGUITools.SetActive(CAnimaLeft, true);
            CAnimaLeft.transform.localPosition = new Vector3(-170f, 0f, 0f);
        }
        else if (aTUI == TeachUI.CTypeFinish)
        {
            NGUITools.SetActive(CAnima, true);
            CAnima.transform.localPosition = new Vector3(280f, -220f, 0f);
        }
    }

    /// <summary>
    /// Makes obj bob between 20 units above and 20 below its local position at call time, e.g. y =
    /// 80 gives 100 to 60, and restarts its rotation tween. obj must carry both a TweenPosition and
    /// a TweenRotation.
    /// </summary>
    public void AddTween(GameObject obj)
    {
        TweenPosition pTween = obj.GetComponent<TweenPosition>();
        Vector3 pos = obj.transform.localPosition;
        pTween.from = new Vector3(pos.x, pos.y + 20, pos.z);
        pTween.to = new Vector3(pos.x, pos.y - 20, pos.z);
        pTween.Reset();
        pTween.Toggle();

        TweenRotation rTween = obj.GetComponent<TweenRotation>();
        rTween.Reset();
        rTween.Toggle();

        aTUIObj = obj;
    }

    /// <summary>
    /// Hides only the pointers; the background and tip are left to CloseContent.
    /// </summary>
    public void CloseTeachUI()
    {
        NGUITools.SetActive(CAnima, false);
        NGUITools.SetActive(CAnimaLeft, false);
        NGUITools.SetActive(BRAnima, false);
    }

    /// <summary>
    /// Fades the background from 0.9 to 0.1 and slides the tip from x = 0 to -800 over 0.5 s, with
    /// CloseContentAuto on this object named as the finish callback.
    /// </summary>
    void CloseContent()
    {
        if (!isCloseContent)
        {
            isCloseContent = true;

            TweenAlpha aTween1 = UIBG.GetComponent<TweenAlpha>();
            aTween1.from = 0.9f;
            aTween1.to = 0.1f;
            aTween1.Reset();
            aTween1.Toggle();

            TweenPosition pTween1 = UIContent.GetComponent<TweenPosition>();
            pTween1.from = new Vector3(0, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
            pTween1.to = new Vector3(-800, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
            pTween1.duration = 0.5f;
            pTween1.eventReceiver = gameObject;
            pTween1.callWhenFinished = "CloseContentAuto";
            pTween1.Reset();
            pTween1.Toggle();
        }
    }

    /// <summary>
    /// Reached from the slide-out tween when it ends; the background and tip are hidden before the
    /// step's pointer is shown.
    /// </summary>
    void CloseContentAuto()
    {
        NGUITools.SetActive(UIBG, false);
        NGUITools.SetActive(UIContent, false);
        SetAnima();
    }
}
