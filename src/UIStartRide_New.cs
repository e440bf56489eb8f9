/*
 * Builds a list of the player's dragons plus one trailing row made from null, lets the player pick
 * or clear the current dragon, unlock a locked one with egg fragments or a paid purchase, and
 * opens an upgrade panel for one dragon. UIStartRideNew owns the list and a shared confirm popup.
 * Each prompt rewires that popup's OK button to a method name through UIItemMessage. ShowUpdate
 * clears the list and hands one dragon to UIStartRideNewUpdate, whose SetValue redraws the whole
 * panel after every level-up, breakthrough or payment callback; ToBack later rebuilds the list.
 * While a ride tutorial is active, buttons are enabled or disabled and the tutorial step is
 * advanced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SelectDragon and the popup handlers are reached only through string function names set on
/// UIItemMessage components, so renaming any of them silently breaks that wiring.
/// </summary>
public class UIStartRideNew : AbsListViewUI {
    public GameObject listItemRidePrefab;
    public UILabel Title;
    public UILabel FragmentCount;
    public UIButton BtnClose;
    public GameObject[] ListArrow;
    public GameObject UIOperateByCash;
    public GameObject BtnByCashOK;
    public GameObject BtnByCashCancel;
    public UILabel OperateByCashText;
    /// <summary>
    /// True while the upgrade panel replaces the list; ToBack reads it to choose between going back
    /// to the list and leaving the screen.
    /// </summary>
    private bool isUpdateUI;
    public UIStartRideNewUpdate DragonUpdate;

    /// <summary>
    /// Picks where ToBack leaves to: the challenge screen when true, the rank screen otherwise.
    /// </summary>
    public bool toMain;

    void Start() {

    }

    /// <summary>
    /// Rewrites the fragment counter every frame, so spending in the unlock and breakthrough
    /// handlers shows up without any explicit label update.
    /// </summary>
    void Update() {
        FragmentCount.text = "" + CommonData.GetFormatNum(CommonData.EggFragments());
    }

    public override void Init(GameObject aControll, GameObject aPrev) {
        base.Init(aControll, aPrev);
        Refresh();
    }

    public override void Init(GameObject aControll) {
        base.Init(aControll);
        Refresh();

    }

    /// <summary>
    /// Rebuilds the list from scratch: destroys the current rows, adds one row per dragon in the
    /// zoo, then a final row from null. Unity defers Destroy to the end of the frame, so old and
    /// new rows are briefly children together. Callers that need the layout redone set
    /// repositionNow afterwards.
    /// </summary>
    public override void Refresh() {
        foreach (Transform child in iList.transform) {
            GameObject.Destroy(child.gameObject);
        }
        // Row order is whatever this collection's enumeration yields; nothing here sorts it.
        foreach (DictionaryEntry iDr in CommonData.myZoo.iDragonH) {
            Dragon tDragon = (Dragon)iDr.Value;
            GameObject tItem = CreatDragonItem(tDragon);
            // Rows are parented at the origin with unit scale; their final placement is left to
            // the list's table layout.
            tItem.transform.parent = iList.transform;
            tItem.transform.localPosition = new Vector3(0f, 0f, 0f);
            tItem.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        // The null row goes through the same setup as real rows, so CreatDragonItem null-checks
        // the dragon before it reads UUID or IsLock.
        GameObject tItemNull = CreatDragonItem(null);
        tItemNull.transform.parent = iList.transform;
        tItemNull.transform.localPosition = new Vector3(0f, 0f, 0f);
        tItemNull.transform.localScale = new Vector3(1f, 1f, 1f);

        Title.text = "选择坐骑";
        // Arrows are shown again here because ShowUpdate hides them.
        for (int i = 0; i < ListArrow.Length; i++) {
            NGUITools.SetActive(ListArrow[i], true);
        }
        // In the ride tutorial the close button stays disabled until SelectDragon enables it again
        // after a valid pick.
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
            StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideUnlock);
            BtnClose.isEnabled = false;
        }
    }

    /// <summary>
    /// Rebuilds the rows, then resets the scroll position through the base class.
    /// </summary>
    public override void Recovery() {
        Refresh();
        ResetListPos();
    }

    /// <summary>
    /// Instantiates one row and points every UIDragCamera on it, root and children, at the list's
    /// draggable camera, so dragging anywhere on the row scrolls the list. It then binds the
    /// dragon, applies tutorial gating, and routes clicks to SelectDragon with the row object
    /// itself as the message payload.
    /// </summary>
    GameObject CreatDragonItem(Dragon aDragon) {
        GameObject tUIS = (GameObject)Instantiate(listItemRidePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        UIDraggableCamera dcama = iListCamera.GetComponent<UIDraggableCamera>();
        tUIS.GetComponent<UIDragCamera>().draggableCamera = dcama;
        UIDragCamera[] dcams = tUIS.GetComponentsInChildren<UIDragCamera>();
        for (int i = 0; i < dcams.Length; i++) {
            dcams[i].draggableCamera = dcama;
        }
        ListItemRideNew aListItem = tUIS.GetComponent<ListItemRideNew>();
        aListItem.parent = gameObject;
        aListItem.SetItem(aDragon);
        // Tutorial gating: a dragon with a nonzero UUID gets both select and unlock disabled. The
        // null row, or a dragon with UUID 0, has select enabled only at step RideSee, and its
        // unlock state is left as SetItem set it. The collider is then enabled only for a non-null
        // unlocked dragon. Example: a locked dragon with UUID 0 at step RideUnlock ends with
        // select off and collider off.
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
            if (aDragon != null && aDragon.UUID != 0) {
                aListItem.ButtonSel.GetComponent<UIImageButton>().isEnabled = false;
                aListItem.ButtonUnlock.GetComponent<UIImageButton>().isEnabled = false;
            } else if (StartController.Controller().iUI.iUITeachNew.aTUI != UIStartTeachNew.TeachUI.RideSee) {
                aListItem.ButtonSel.GetComponent<UIImageButton>().isEnabled = false;
            } else {
                aListItem.ButtonSel.GetComponent<UIImageButton>().isEnabled = true;
            }
            aListItem.GetComponent<BoxCollider>().enabled = false;
            if (aDragon != null && !aDragon.IsLock) {
                aListItem.GetComponent<BoxCollider>().enabled = true;
            }
        }
        UIItemMessage aItem = tUIS.GetComponent<UIItemMessage>();
        aItem.target = gameObject;
        aItem.functionName = "SelectDragon";
        aItem.messageContent = tUIS;
        aItem.GetComponent<UIDragCamera>().draggableCamera = dcama;
        return tUIS;
    }

    /// <summary>
    /// Back works on two levels. From the upgrade panel it hides the panel and rebuilds the rows
    /// that ShowUpdate destroyed. From the list it ends a ride tutorial and leaves the screen.
    /// </summary>
    void ToBack() {
        if (isUpdateUI) {
            StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
            isUpdateUI = false;
            NGUITools.SetActive(DragonUpdate.gameObject, false);
            Refresh();
            // Relayout is needed because Refresh only parents the rows at the origin.
            iList.GetComponent<UITable>().repositionNow = true;
            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
                StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideUse);
            }
        } else {
            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
                StartController.Controller().CloseTeaching();
            }
            if (toMain) {
                StartController.Controller().iUI.ToChallenge();
            } else {
                StartController.Controller().iUI.ToRank();
            }
        }
    }

    /// <summary>
    /// Toggles selection. Clicking a non-current unlocked row makes it current, rebuilds the list
    /// so every row redraws its selected state, and plays the effect on the new current row.
    /// Clicking the current row clears the selection and redraws only that row. Clicks are ignored
    /// on rows whose NotOpen object is active or whose dragon is locked.
    /// </summary>
    void SelectDragon(GameObject aUIS) {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        ListItemRideNew aListItem = aUIS.GetComponent<ListItemRideNew>();
        // Because && short-circuits, GetDragon runs only for rows whose NotOpen object is
        // inactive.
        if (!aListItem.NotOpen.gameObject.activeSelf && !CommonData.myZoo.GetDragon(aListItem.UUID).IsLock) {
            if (CommonData.CurrDragon != aListItem.UUID) {
                CommonData.CurrDragon = aListItem.UUID;
                Refresh();
                iList.GetComponent<UITable>().repositionNow = true;
                // The new current row is found by UUID, because the clicked row was scheduled for
                // destruction by Refresh.
                foreach (Transform child in iList.transform) {
                    ListItemRideNew tListItem = child.GetComponent<ListItemRideNew>();
                    if (tListItem.UUID == CommonData.CurrDragon) {
                        StartController.PlayParticle(tListItem.UpdateParEffect, false);
                    }
                }
            } else if (CommonData.CurrDragon == aListItem.UUID) {
                // -1 is the value this code uses for "no current dragon".
                CommonData.CurrDragon = -1;
                aListItem.SetDragonUI(CommonData.myZoo.GetDragon(aListItem.UUID));
                aListItem.iBG.spriteName = "ui_content_bg4";
                NGUITools.SetActive(aListItem.iDragonBg, false);
                StartController.PlayParticle(aListItem.UpdateParEffect, false);
            }
            // Any accepted click moves the ride tutorial to its finish step and enables the close
            // button that Refresh disabled.
            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
                StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideFinish);
                BtnClose.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Chooses the prompt. If fragments cover DT.UnLock[0], OK leads to UnLockDSure; otherwise a
    /// paid price looked up by dragon UUID is offered and OK leads to UnLockByRMBOK. Example:
    /// UnLock[0] = 30 with 25 fragments shows the paid prompt.
    /// </summary>
    void UnLockDragon(GameObject aUIS) {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        ListItemRideNew aListItem = aUIS.GetComponent<ListItemRideNew>();
        Dragon aDragon = CommonData.myZoo.GetDragon(aListItem.UUID);
        if (CommonData.EggFragments() >= aDragon.DT.UnLock[0]) {
            string ss = "是否花费" + ConstData.GetLocalNewString(25) + aDragon.DT.UnLock[0] + ",解锁恐龙?";
            MyPopUI(ss, "UnLockDSure", aUIS);
        } else {
            string ss = "费用不足!\n是否花费￥" + AliPay.PAY_DRAGON_UNLOCK_PRICE[aDragon.UUID] + ",解锁恐龙?";
            MyPopUI(ss, "UnLockByRMBOK", aUIS);
        }

        // The tutorial step advances whichever prompt was shown.
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
            StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideUnlockOK);
        }
    }

    /// <summary>
    /// Checks the balance again at confirm time. On success it deducts the fragments, unlocks the
    /// dragon, saves, redraws the row and closes the popup. On a short balance nothing changes and
    /// the popup stays open.
    /// </summary>
    void UnLockDSure(GameObject aUIS) {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        ListItemRideNew aListItem = aUIS.GetComponent<ListItemRideNew>();
        Dragon aDragon = CommonData.myZoo.GetDragon(aListItem.UUID);
        if (CommonData.EggFragments() >= aDragon.DT.UnLock[0]) {
            CommonData.SetEggFragments(CommonData.EggFragments() - aDragon.DT.UnLock[0]);
            aDragon.IsLock = false;
            CommonData.Save(true, false, null);
            aListItem.SetItem(aDragon);
            NGUITools.SetActive(UIOperateByCash, false);
            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
                StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideSee);
                // Select is enabled here because CreatDragonItem keeps it disabled during the
                // tutorial until step RideSee.
                aListItem.ButtonSel.GetComponent<UIImageButton>().isEnabled = true;
            }
			UmengSdk.GetEvent("RIDE_DRAGON", aDragon.DT.Name + "_unLock_Egg");
        }
    }

    /// <summary>
    /// Starts a payment and remembers the row; the later success callback reads aItemObj, so the
    /// field must still point at this row when that callback arrives.
    /// </summary>
    void UnLockByRMBOK(GameObject aUIS) {
        ListItemRideNew aListItem = aUIS.GetComponent<ListItemRideNew>();
        AliPay.Pay(AliPay.PAY_TYPE.DragonUnlock, aListItem.UUID);
        aItemObj = aUIS;
    }
    /// <summary>
    /// Row waiting for a paid unlock; written by UnLockByRMBOK and read by UnLockByRMBPaySucess.
    /// </summary>
    GameObject aItemObj;

    /// <summary>
    /// Payment success callback: unlocks the remembered row's dragon, redraws that row and closes
    /// the popup.
    /// </summary>
    public void UnLockByRMBPaySucess() {
        ListItemRideNew aListItem = aItemObj.GetComponent<ListItemRideNew>();
        Dragon aDragon = CommonData.myZoo.GetDragon(aListItem.UUID);
        aDragon.IsLock = false;
        aListItem.SetItem(aDragon);
        NGUITools.SetActive(UIOperateByCash, false);
        UmengSdk.GetEvent("RIDE_DRAGON", aDragon.DT.Name + "_unLock_RMB");
    }

    /// <summary>
    /// Cash counterpart that checks DT.UnLock[1]. When cash is short it closes the popup and
    /// switches to the shop instead of showing another prompt.
    /// </summary>
    void UnLockByCashOK(GameObject aUIS) {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        ListItemRideNew aListItem = aUIS.GetComponent<ListItemRideNew>();
        Dragon aDragon = CommonData.myZoo.GetDragon(aListItem.UUID);
        if (CommonData.Cash() >= aDragon.DT.UnLock[1]) {
            CommonData.SetCash(CommonData.Cash() - aDragon.DT.UnLock[1]);
            aDragon.IsLock = false;
            CommonData.Save(true, false, null);
            aListItem.SetItem(aDragon);
            NGUITools.SetActive(UIOperateByCash, false);
			UmengSdk.GetEvent("RIDE_DRAGON", aDragon.DT.Name + "_unLock_Cash");
		} else {
            NGUITools.SetActive(UIOperateByCash, false);
            StartController.Controller().iUI.ToShop();
        }
    }

    /// <summary>
    /// Puts the same window into upgrade mode: destroys all rows, changes the title, hides the
    /// scroll arrows, sets isUpdateUI so ToBack knows to rebuild, and fills the panel with the
    /// clicked row's dragon.
    /// </summary>
    void ShowUpdate(GameObject aUIS) {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        foreach (Transform child in iList.transform) {
            GameObject.Destroy(child.gameObject);
        }
        Title.text = "升级信息";
        for (int i = 0; i < ListArrow.Length; i++) {
            NGUITools.SetActive(ListArrow[i], false);
        }
        isUpdateUI = true;
        ListItemRideNew tList = aUIS.GetComponent<ListItemRideNew>();
        NGUITools.SetActive(DragonUpdate.gameObject, true);
        DragonUpdate.SetValue(CommonData.myZoo.GetDragon(tList.UUID));

    }

    /// <summary>
    /// One popup serves every prompt. It sets the text, points OK at SureFun with the row as
    /// payload, and points Cancel at CloseMyPopUI. During the ride tutorial Cancel is disabled, so
    /// the player has to confirm.
    /// </summary>
    void MyPopUI(string content, string SureFun, GameObject currObj) {
        NGUITools.SetActive(UIOperateByCash, true);
        OperateByCashText.text = content;
        UIItemMessage mOK = BtnByCashOK.GetComponent<UIItemMessage>();
        mOK.target = gameObject;
        mOK.functionName = SureFun;
        mOK.messageContent = currObj;
        UIItemMessage mCancel = BtnByCashCancel.GetComponent<UIItemMessage>();
        mCancel.target = gameObject;
        mCancel.functionName = "CloseMyPopUI";
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
            BtnByCashCancel.GetComponent<UIImageButton>().isEnabled = false;
        } else {
            BtnByCashCancel.GetComponent<UIImageButton>().isEnabled = true;
        }
    }

    void CloseMyPopUI() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        NGUITools.SetActive(UIOperateByCash, false);
    }

    /// <summary>
    /// Adds 10 egg fragments to the stored count.
    /// </summary>
    public void ToAddEggTest() {
        CommonData.SetEggFragments(CommonData.EggFragments() + 10);
    }


}

/// <summary>
/// Upgrade panel for the dragon held in curDragon. SetValue is the only redraw path and runs after
/// every successful change, which keeps the labels, the preview model and the button mode in step.
/// SetValue also sets the main button's action: UpdateByMoney below max level, or RateSure at max
/// level when a higher rate exists.
/// </summary>
public class UIStartRideNewUpdate : MonoBehaviour {

    public UILabel Name;
    public UILabel Info;
    public UILabel Level;
    public UILabel[] BA;
    public UILabel[] BA_Next;
    public GameObject JianTou;
    public UILabel LevelMax;
    public GameObject BtnUpdateFull;
    public GameObject BtnUpdate;
    public UILabel BtnUpdateInfo;
    public UIButton BtnBack;
    public GameObject UIOperateByCash;
    public GameObject BtnByCashOK;
    public GameObject BtnByCashCancel;
    public UILabel OperateByCashText;
    public GameObject UpdateParEffect;

    public GameObject UIRunner;
    /// <summary>
    /// Preview model instance; SetValue destroys the previous one before spawning another, so only
    /// one sits under UIRunner.
    /// </summary>
    GameObject tUID;
    /// <summary>
    /// Every handler in this panel reads this dragon, so SetValue must run before any of the
    /// panel's buttons are used.
    /// </summary>
    Dragon curDragon = null;

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Clears the attribute labels, then writes the name, info and level, spawns the preview model,
    /// lists the current and next attributes, and picks one of four button modes.
    /// </summary>
    public void SetValue(Dragon aDragon) {
        curDragon = aDragon;
        for (int i = 0; i < BA.Length; i++) {
            BA[i].text = "";
        }
        for (int i = 0; i < BA_Next.Length; i++) {
            BA_Next[i].text = "";
        }
        // NGUI colour markup: the bracketed colour, picked by RateID, applies until the closing
        // [-].
        Name.text = "[" + ConstData.RateColor[aDragon.RateID] + "]" + aDragon.DT.Name + "[-]";
        Info.text = aDragon.DT.Info;
        // Shows the level against the current rate's cap. Example: Level 5 with MaxLevel 20 gives
        // "Lv.5/20".
        Level.text = "Lv." + aDragon.Level + "/" + aDragon.DT.Rate[aDragon.RateID].MaxLevel;
        if (tUID != null) { Destroy(tUID); }
        tUID = (GameObject)UnityEngine.Object.Instantiate(StartController.Controller().DragonPrefab[aDragon.DT.ID], new Vector3(0f, 0f, 0f), Quaternion.identity);
        tUID.transform.parent = UIRunner.transform;
        // NGUITools.SetLayer works recursively, so the whole model ends up on UIRunner's layer.
        NGUITools.SetLayer(tUID, UIRunner.layer);
        tUID.transform.localScale = new Vector3(1f, 1f, 1f);
        tUID.transform.localPosition = new Vector3(0f, 0f, 0f);
        tUID.transform.localRotation = new Quaternion(0, 0, 0, 0);

        // Positive counts get a leading plus; zero or negative counts print as they are, rounded
        // to a whole percent. Example: 12.4 gives "+12%" and -3 gives "-3%". Label slots past the
        // list's length are hidden.
        List<BaseAttribute.BADesShow> tBA = aDragon.BA.GetBADesShow(CommonData.GetZooTemplate().BAG, new BaseAttribute());
        for (int i = 0; i < tBA.Count; i++) {
            BaseAttribute.BADesShow tDes = tBA[i];
            string tLine = "";
            if (tDes.count > 0f) {
                tLine = tLine + ConstData.BAName.GetBAName(tDes.name) + " [99FF66]+" + tDes.count.ToString("F0") + "%[-]";
            } else {
                tLine = tLine + ConstData.BAName.GetBAName(tDes.name) + " [99FF66]" + tDes.count.ToString("F0") + "%[-]";
            }
            NGUITools.SetActive(BA[i].gameObject, true);
            BA[i].text = tLine;
        }
        for (int i = tBA.Count; i < BA.Length; i++) {
            NGUITools.SetActive(BA[i].gameObject, false);
        }


        // Same formatting for the next-level attributes, read from BA_Next into the second column.
        List<BaseAttribute.BADesShow> tBANext = curDragon.BA_Next.GetBADesShow(CommonData.GetZooTemplate().BAG, new BaseAttribute());
        for (int i = 0; i < tBANext.Count; i++) {
            BaseAttribute.BADesShow tDes = tBANext[i];
            string tLine = "";
            if (tDes.count > 0f) {
                tLine = tLine + ConstData.BAName.GetBAName(tDes.name) + " [99FF66]+" + tDes.count.ToString("F0") + "%[-]";
            } else {
                tLine = tLine + ConstData.BAName.GetBAName(tDes.name) + " [99FF66]" + tDes.count.ToString("F0") + "%[-]";
            }
            NGUITools.SetActive(BA_Next[i].gameObject, true);
            BA_Next[i].text = tLine;
        }
        for (int i = tBANext.Count; i < BA_Next.Length; i++) {
            NGUITools.SetActive(BA_Next[i].gameObject, false);
        }

        // Four modes. Locked: upgrade buttons hidden, arrow shown. Below max level: money
        // level-up. At max level with RateID < Rate.Length - 1: breakthrough through RateSure.
        // Otherwise: fully maxed, with buttons and arrow hidden, the next column blanked and the
        // max label shown. Example: with Rate.Length 3, a dragon at RateID 2 and max level lands
        // in the last branch.
        if (aDragon.IsLock) {
            NGUITools.SetActive(BtnUpdate, false);
            NGUITools.SetActive(BtnUpdateInfo.gameObject, false);
            NGUITools.SetActive(BtnUpdateFull, false);
            NGUITools.SetActive(JianTou, true);
            NGUITools.SetActive(LevelMax.gameObject, false);
        } else if (aDragon.Level < aDragon.DT.Rate[aDragon.RateID].MaxLevel) {
            NGUITools.SetActive(BtnUpdate, true);
            NGUITools.SetActive(BtnUpdateInfo.gameObject, true);
            NGUITools.SetActive(BtnUpdateFull, true);
            NGUITools.SetActive(JianTou, true);
            NGUITools.SetActive(LevelMax.gameObject, false);
            // LevelNeed is indexed by the current level; column 0 is the money cost charged by
            // UpdateByMoney, and column 1 is the cash cost charged by UpdateByCash.
            BtnUpdateInfo.text = ConstData.GetLocalNewString(19) + aDragon.DT.LevelNeed[aDragon.Level][0];
            BtnUpdate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(21);
            BtnUpdate.GetComponent<UIButtonMessage>().functionName = "UpdateByMoney";
        } else if (curDragon.RateID < curDragon.DT.Rate.Length - 1) {
            NGUITools.SetActive(BtnUpdate, true);
            NGUITools.SetActive(BtnUpdateInfo.gameObject, true);
            NGUITools.SetActive(BtnUpdateFull, true);
            NGUITools.SetActive(JianTou, true);
            NGUITools.SetActive(LevelMax.gameObject, false);
            BtnUpdateInfo.text = ConstData.GetLocalNewString(25) + aDragon.DT.Rate[aDragon.RateID].Need[0];
            BtnUpdate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(22);
            BtnUpdate.GetComponent<UIButtonMessage>().functionName = "RateSure";
        } else {
            NGUITools.SetActive(BtnUpdate, false);
            NGUITools.SetActive(BtnUpdateInfo.gameObject, false);
            NGUITools.SetActive(BtnUpdateFull, false);
            NGUITools.SetActive(JianTou, false);
            for (int i = 0; i < BA_Next.Length; i++) {
                BA_Next[i].text = "";
            }
            NGUITools.SetActive(LevelMax.gameObject, true);
        }
        // Every redraw resets the effect and enables the main button; during the tutorial the
        // full-upgrade button is disabled, so only single upgrades are possible.
        StartController.StopParticle(UpdateParEffect, false);
        BtnUpdate.GetComponent<UIButton>().isEnabled = true;
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
            StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideUpdate);
            BtnUpdateFull.GetComponent<UIButton>().isEnabled = false;
        } else {
            BtnUpdateFull.GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// Below max level it offers a paid full upgrade priced by RateID; at max level it shows a
    /// message whose OK only closes the popup.
    /// </summary>
    void UpdateFull() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (curDragon.Level < curDragon.DT.Rate[curDragon.RateID].MaxLevel) {
            string ss = "是否花费￥" + AliPay.PAY_DRAGON_UPFULL_PRICE[curDragon.RateID] + ",提升恐龙至满级?";
            MyPopUI(ss, "UpdateFullByRMBOK");
        } else {
            MyPopUI("无法升级!\n恐龙突破后可以继续升级。", "CloseMyPopUI");
        }
    }

    void UpdateFullByRMBOK() {
        AliPay.Pay(AliPay.PAY_TYPE.DragonUpdate, curDragon.UUID);
    }
    /// <summary>
    /// Payment success callback. The loop ends only when Level reaches MaxLevel for the current
    /// RateID, so it relies on LevelUp raising Level within that rate.
    /// </summary>
    public void UpdateFullByRMBPaySucess() {
        while (curDragon.Level < curDragon.DT.Rate[curDragon.RateID].MaxLevel) {
            curDragon.LevelUp();
        }
        SetValue(curDragon);
        NGUITools.SetActive(UIOperateByCash, false);
        StartController.PlayParticle(UpdateParEffect, false);
		UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_Full_RMB");
    }

    /// <summary>
    /// Pays the current rate's LevelFullNeed in cash and levels up to the cap. If cash is short it
    /// closes the popup, hides this panel and opens the shop.
    /// </summary>
    void UpdateFullOK() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.Cash() >= curDragon.DT.Rate[curDragon.RateID].LevelFullNeed) {
            CommonData.SetCash(CommonData.Cash() - curDragon.DT.Rate[curDragon.RateID].LevelFullNeed);
            while (curDragon.Level < curDragon.DT.Rate[curDragon.RateID].MaxLevel) {
                curDragon.LevelUp();
            }
            CommonData.Save(true, false, null);
            SetValue(curDragon);
            NGUITools.SetActive(UIOperateByCash, false);
            StartController.PlayParticle(UpdateParEffect, false);
			UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_Full_Cash");
		} else {
            NGUITools.SetActive(UIOperateByCash, false);
            NGUITools.SetActive(gameObject, false);
            StartController.Controller().iUI.ToShop();
        }
    }

    /// <summary>
    /// Adds one level per click, paid from money. If money is short it prompts the cash cost
    /// instead. Example: Level 3, LevelNeed[3] = {500, 5} and money 400 lead to a prompt for 5 cash
    /// through UpdateByCash.
    /// </summary>
    void UpdateByMoney() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.Money() >= curDragon.DT.LevelNeed[curDragon.Level][0]) {
            CommonData.SetMoney(CommonData.Money() - curDragon.DT.LevelNeed[curDragon.Level][0]);
            curDragon.LevelUp();
            CommonData.Save(true, false, null);
            SetValue(curDragon);
            StartController.PlayParticle(UpdateParEffect, false);
            // The tutorial step changes to "go back": Back is enabled and Update disabled, so the
            // player can't keep upgrading.
            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
                StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.RideUpdateBack);
                BtnBack.isEnabled = true;
                BtnUpdate.GetComponent<UIButton>().isEnabled = false;
            }
			// The analytics tag is built after LevelUp, so it records the new level and rate.
			UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_" + curDragon.Level + "_Money");
		} else {
            string ss = "费用不足,\n是否花费" + ConstData.GetLocalNewString(6) + curDragon.DT.LevelNeed[curDragon.Level][1] + ",升级恐龙?";
            MyPopUI(ss, "UpdateByCash");
        }
    }

    /// <summary>
    /// Cash path for a single level, checking LevelNeed[Level][1]; if cash is short it closes the
    /// popup, hides the panel and opens the shop.
    /// </summary>
    void UpdateByCash() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.Cash() >= curDragon.DT.LevelNeed[curDragon.Level][1]) {
            CommonData.SetCash(CommonData.Cash() - curDragon.DT.LevelNeed[curDragon.Level][1]);
            curDragon.LevelUp();
            CommonData.Save(true, false, null);
            SetValue(curDragon);
            NGUITools.SetActive(UIOperateByCash, false);
            StartController.PlayParticle(UpdateParEffect, false);
			UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_" + curDragon.Level + "_Cash");

		} else {
            NGUITools.SetActive(UIOperateByCash, false);
            NGUITools.SetActive(gameObject, false);
            StartController.Controller().iUI.ToShop();
        }
    }

    /// <summary>
    /// Confirm prompt for a breakthrough; OK leads to RateByEgg.
    /// </summary>
    void RateSure() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        string ss = "是否花费" + ConstData.GetLocalNewString(25) + curDragon.DT.Rate[curDragon.RateID].Need[0] + ",进行恐龙突破?";
        MyPopUI(ss, "RateByEgg");

    }
    /// <summary>
    /// Pays Rate[RateID].Need[0] fragments and calls the same LevelUp used for ordinary levels;
    /// SetValue only routes here when Level is at the rate's MaxLevel. If fragments are short, it
    /// offers the paid price for this UUID and RateID when that price is positive, and otherwise
    /// shows a message whose OK only closes the popup.
    /// </summary>
    void RateByEgg() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.EggFragments() >= curDragon.DT.Rate[curDragon.RateID].Need[0]) {
            CommonData.SetEggFragments(CommonData.EggFragments() - curDragon.DT.Rate[curDragon.RateID].Need[0]);
            curDragon.LevelUp();
            CommonData.Save(true, false, null);
            SetValue(curDragon);
            NGUITools.SetActive(UIOperateByCash, false);
            StartController.PlayParticle(UpdateParEffect, false);
			UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_Egg");

		} else if (AliPay.PAY_DRAGON_RATE_PRICE[curDragon.UUID][curDragon.RateID] > 0) {
            string ss = "费用不足!\n是否花费￥" + AliPay.PAY_DRAGON_RATE_PRICE[curDragon.UUID][curDragon.RateID] + ",进行恐龙突破?";
            MyPopUI(ss, "RateByRMB");
        } else {
            string ss = "费用不足!";
            MyPopUI(ss, "CloseMyPopUI");
        }
    }

    /// <summary>
    /// Starts a paid breakthrough; the result arrives through RateByRMBPaySuccess.
    /// </summary>
    void RateByRMB() {
        AliPay.Pay(AliPay.PAY_TYPE.DragonRate, curDragon.UUID);
    }

    /// <summary>
    /// Payment success callback: applies one LevelUp, redraws the panel, closes the popup and plays
    /// the effect.
    /// </summary>
    public void RateByRMBPaySuccess() {
        curDragon.LevelUp();
        SetValue(curDragon);
        NGUITools.SetActive(UIOperateByCash, false);
        StartController.PlayParticle(UpdateParEffect, false);
		UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_RMB");
    }

    /// <summary>
    /// Cash breakthrough that checks Rate[RateID].Need[1]; if cash is short it closes the popup,
    /// hides the panel and opens the shop.
    /// </summary>
    void RateByCash() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.Cash() >= curDragon.DT.Rate[curDragon.RateID].Need[1]) {
            CommonData.SetCash(CommonData.Cash() - curDragon.DT.Rate[curDragon.RateID].Need[1]);
            curDragon.LevelUp();
            CommonData.Save(true, false, null);
            SetValue(curDragon);
            NGUITools.SetActive(UIOperateByCash, false);
            StartController.PlayParticle(UpdateParEffect, false);
			UmengSdk.GetEvent("RIDE_DRAGON", curDragon.DT.Name + "_" + curDragon.RateID + "_Cash");

		} else {
            NGUITools.SetActive(UIOperateByCash, false);
            NGUITools.SetActive(gameObject, false);
            StartController.Controller().iUI.ToShop();
        }
    }


    /// <summary>
    /// Panel version of the popup: OK gets no payload, because every handler here reads curDragon
    /// instead.
    /// </summary>
    void MyPopUI(string content, string SureFun) {
        NGUITools.SetActive(UIOperateByCash, true);
        OperateByCashText.text = content;
        UIItemMessage mOK = BtnByCashOK.GetComponent<UIItemMessage>();
        mOK.target = gameObject;
        mOK.functionName = SureFun;
        UIItemMessage mCancel = BtnByCashCancel.GetComponent<UIItemMessage>();
        mCancel.target = gameObject;
        mCancel.functionName = "CloseMyPopUI";
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride) {
            BtnByCashCancel.GetComponent<UIImageButton>().isEnabled = false;
        } else {
            BtnByCashCancel.GetComponent<UIImageButton>().isEnabled = true;
        }
    }

    void CloseMyPopUI() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        NGUITools.SetActive(UIOperateByCash, false);
    }





}
