/*
 * Drives the start-menu scene. Init sets up the camera and picks an opening panel from a one-shot
 * PlayerPrefs key. The To* methods switch between full-screen panels: they hide all panels through
 * ResetUI, mark the active main button through SetButtonState, then initialise the chosen panel.
 * Moving the camera between the main view and the zoo is a path animation: CameraSlide builds
 * waypoint objects, an iTween value tween drives iCameraRunPercentage, and Update places the
 * camera on the path each frame while IsCameraRun is set; most panel switches are ignored during
 * that time. Finished missions and achievements are shown one popup at a time, and each close
 * advances a shared index.
 */
using UnityEngine;

public class StartUI : MonoBehaviour {
    public GameObject iCamera;
    /// <summary>
    /// Set by CameraSlide and cleared when its tween completes. While it is true, Update moves the
    /// camera and most To* methods return without acting.
    /// </summary>
    public bool IsCameraRun;
    /// <summary>
    /// Position along both paths, from 0 at the first waypoint to 1 at the last, written by the
    /// tween through CameraSlidePercentage.
    /// </summary>
    public float iCameraRunPercentage;
    /// <summary>
    /// Waypoint transforms created by CameraSlide; the previous set is destroyed whenever a new
    /// slide begins.
    /// </summary>
    public Transform[] iCameraMovePath;
    public Transform[] iCameraLookPath;
    public Transform iCameraLookTarget;
    /// <summary>
    /// Only Main and Zoo are assigned here. It decides which way ToZoo and ToMain slide and what
    /// CameraSlideComplete does when the slide ends.
    /// </summary>
    private MenuState iState;
    public GameObject iBackground;
    public GameObject iBackgroundLight;
    public GameObject iBackgroundEffect;
    public GameObject[] iBackgroundDragon;
    public UIZoo iUIZoo;
    public GameObject iSinaLoginInfo;
    public GameObject iSinaLoginButton;
    public GameObject iPicParent;
    public GameObject PicPrefab;
    /// <summary>
    /// Avatar instance made from PicPrefab by SetUserUI, destroyed and rebuilt on each call.
    /// </summary>
    private GameObject iPic;
    public UILabel iTitle;
    public UILabel iMoney;
    public GameObject iCash;
    public GameObject iZooDragon;
    public UILabel iTips;
    public GameObject iBG;
    /// <summary>
    /// Panel currently open. Each To* method skips rebuilding when asked for the state already
    /// shown, though most still play their sounds.
    /// </summary>
    public ButtonState iButtonState;
    /// <summary>
    /// Indexes 0, 6 and 7 are used directly by SetWeiboLoginBtn and ToBegin, so the array needs at
    /// least eight entries.
    /// </summary>
    public GameObject[] iStartButton;
    /// <summary>
    /// SetButtonState reads indexes 0 to 5, while ResetUI walks every entry.
    /// </summary>
    public GameObject[] iMainButton;
    public GameObject iNewRideCount;
    public GameObject iSkillCount;
    public GameObject iZooNoFood;
    public GameObject iUIBegin;
    public GameObject iUITitleBar;
    public GameObject iUIButtonBar;
    public GameObject iUISetting;
    public GameObject iUIHelp;
    public GameObject iUIAbout;
    public GameObject iUILuckDraw;
    public GameObject iUIChallenge;
    public GameObject iUIChallengePath;
    public GameObject iUISkill;
    public GameObject iUIShop;
    public GameObject iUIRide;
    public GameObject iUIZooUI;
    public GameObject iUIMission;
    public GameObject iUIRank;
    public GameObject iUILevel;
    public GameObject iUIZooNew;
    public GameObject iUIPlayer;
    public UIStartTeach iUITeach;
    public UIStartTeachNew iUITeachNew;
    public UIButton iBtnFirstBuy;
    public GameObject iFirstBuyShow;
    public GameObject iSinaPower;
    public UILabel iSPowerCount;
    /// <summary>
    /// Ids of finished missions and achievements waiting for popups, each paired with the index of
    /// the one currently shown.
    /// </summary>
    private int[] iFMission;
    private int iFMissionCount;
    private int[] iFAchieve;
    private int iFAchieveCount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // The camera and the look target sit at the same fraction along their own paths, so a
	    // fraction of 0.5 puts both halfway; the camera then turns toward that point on the look
	    // path.
	    if (IsCameraRun) {
            iTween.PutOnPath(iCamera, iCameraMovePath, iCameraRunPercentage);
            iTween.PutOnPath(iCameraLookTarget, iCameraLookPath, iCameraRunPercentage);
            iCamera.transform.LookAt(iTween.PointOnPath(iCameraLookPath, iCameraRunPercentage));
        }
        // Money, cash and badges are refreshed every frame, but only in these two states.
        if (iState == MenuState.Main || iState == MenuState.Zoo) {
            RefreshInfo();
        }

        //更新体力数值
        if (iSinaPower.activeSelf) {
            // Shows current over maximum; for example, a power of 3 with a maximum of 5 reads 3/5.
            iSPowerCount.text = CommonData.sPower + "/" + CommonData.sPowerMax;
        }
	}

    void OnGUI() {
    }

    /// <summary>
    /// Called from outside once the scene is ready. It sets up the camera, resets both states and
    /// opens the panel named by the StartScene pref.
    /// </summary>
    public void Init(){
        // CommonData.CV is used as an orthographic size when IsCOG is set, and as a field of view
        // in degrees otherwise.
        if (CommonData.IsCOG) {
            iCamera.GetComponent<Camera>().isOrthoGraphic = true;
            iCamera.GetComponent<Camera>().orthographicSize = CommonData.CV;
        } else {
            iCamera.GetComponent<Camera>().isOrthoGraphic = false;
            iCamera.GetComponent<Camera>().fieldOfView = CommonData.CV;
        }
        // Places the camera at the first point of the main-to-zoo path, which is where a slide
        // with fraction 0 starts.
        iCamera.transform.position = CommonData.mSCP[0];
        iCamera.transform.LookAt(CommonData.mSCL[0]);
        
        iState = MenuState.Main;
        iUIZoo.transform.position = CommonData.GetZooTemplate().Pos;

        iButtonState = ButtonState.Null;
        // Each known StartScene value is cleared right after it is read, so the same panel is not
        // forced again on a later load. An unknown or empty value falls through to ToBegin.
        if (PlayerPrefs.GetString("StartScene").Equals("ride")) {
            PlayerPrefs.SetString("StartScene", string.Empty);
            NGUITools.SetActive(iUITitleBar, true);
            // While a tutorial runs, the challenge panel opens instead of the requested one.
            if (StartController.Controller().IsTeaching()) {
                ToChallenge();
            } else {
                ToRide();
            }
        } else if (PlayerPrefs.GetString("StartScene").Equals("skill")) {
            PlayerPrefs.SetString("StartScene", string.Empty);
            NGUITools.SetActive(iUITitleBar, true);
            if (StartController.Controller().IsTeaching()) {
                ToChallenge();
            } else { 
            ToSkill(CommonData.CurrHuman, true); 
            }
        } else if (PlayerPrefs.GetString("StartScene").Equals("luckDraw")) {
            PlayerPrefs.SetString("StartScene", string.Empty);
            NGUITools.SetActive(iUITitleBar, true);
            if (StartController.Controller().IsTeaching()) {
                ToChallenge();
            } else {
                ToLuckDraw();
            }
        }
        else if (PlayerPrefs.GetString("StartScene").Equals("challenge")) {
            PlayerPrefs.SetString("StartScene", string.Empty);
            NGUITools.SetActive(iUITitleBar, true);
            
            // Range(0, 100) returns 0 to 99, so values 0 to 9 give a one-in-ten chance of flagging
            // the first-buy offer, which ToChallenge then shows.
            int r = UnityEngine.Random.Range(0, 100);
            if (r < 10) {
                StartController.Controller().isShowFirstBuy = true;
            }
            ToChallenge();
        }
        else {
            ToBegin();
        }

        

    }



    /// <summary>
    /// aTime is treated as an hour of day. Above 18 or below 6 gives a point light; otherwise the
    /// light is directional and the branches below set its rotation. For example, 7 gives a
    /// directional light at (95, 0, 0), and 20 gives a point light.
    /// </summary>
    public void SetBackground(float aTime){
        Light aL = iBackgroundLight.GetComponent<Light>();
        if (aTime > 18 || aTime < 6) {
            aL.type = LightType.Point;
        } else {
            aL.type = LightType.Directional;
            if (aTime < 8) {
                iBackgroundLight.transform.eulerAngles = new Vector3(95, 0, 0);
            } else if (aTime < 10) {
                iBackgroundLight.transform.eulerAngles = new Vector3(95, 0, 0);
            } else if (aTime < 14) {
                iBackgroundLight.transform.eulerAngles = new Vector3(95, 0, 0);
            } else if (aTime < 16) {
                iBackgroundLight.transform.eulerAngles = new Vector3(95, 0, 0);
            } else if (aTime < 18) {
                iBackgroundLight.transform.eulerAngles = new Vector3(95, 0, 0);
            }
        }
    }



    /// <summary>
    /// Rebuilds the move and look paths as fresh GameObjects from the given points, then tweens the
    /// path fraction from aSP to aEP over aTime seconds with cubic easing. The tween calls back by
    /// method name on this GameObject, so CameraSlidePercentage and CameraSlideComplete must keep
    /// those names.
    /// </summary>
    private void CameraSlide(float aSP, float aEP, float aTime, Vector3[] tP, Vector3[] tL) {
        // Old waypoint objects are destroyed before the arrays are replaced; without this, every
        // slide would leave its points in the scene.
        if (iCameraMovePath != null) {
            for (int i = 0; i < iCameraMovePath.Length; i++) {
                GameObject.Destroy(iCameraMovePath[i].gameObject);
            }
        }
        iCameraMovePath = new Transform[tP.Length];
        for (int i = 0; i < tP.Length; i++) {
            GameObject aO = new GameObject();
            aO.transform.position = tP[i];
            aO.name = "CameraPath" + i;
            iCameraMovePath[i] = aO.transform;
        }
        
        if (iCameraLookPath != null) {
            for (int i = 0; i < iCameraLookPath.Length; i++) {
                GameObject.Destroy(iCameraLookPath[i].gameObject);
            }
        }
        iCameraLookPath = new Transform[tL.Length];
        for (int i = 0; i < tL.Length; i++) {
            GameObject aO = new GameObject();
            aO.transform.position = tL[i];
            aO.name = "CameraLook" + i;
            iCameraLookPath[i] = aO.transform;
        }
        // The look target is created once and reused by later slides.
        if (iCameraLookTarget == null) {
            iCameraLookTarget = new GameObject().transform;
        }
        // Set before the tween starts, so the first Update after IsCameraRun turns on already uses
        // the start point.
        iCameraRunPercentage = aSP;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", iCameraRunPercentage,
            "to", aEP,
            "time", aTime,
            "easetype", iTween.EaseType.easeInOutCubic,
            "onupdate", "CameraSlidePercentage",
            "oncomplete", "CameraSlideComplete"
            ));
        IsCameraRun = true;
    }


    /// <summary>
    /// Receives each eased value from the tween started in CameraSlide.
    /// </summary>
    void CameraSlidePercentage(float p) {
        iCameraRunPercentage = p;
    }


    /// <summary>
    /// Runs when the tween ends. ToZoo or ToMain has already changed iState, so its value tells
    /// which end of the path the camera reached.
    /// </summary>
    void CameraSlideComplete() {
        IsCameraRun = false;
        if (iState == MenuState.Main) {
            AtMain();
        } else if (iState == MenuState.Zoo) {
            AtZoo();
        }
    }



    /// <summary>
    /// Ignored mid-slide. From Main it opens the zoo, slides the camera forward (0 to 1 over 1.5
    /// seconds) and shows the zoo panels. If already in Zoo, it only re-shows the zoo panels.
    /// </summary>
    public void ToZoo(){
        if (IsCameraRun) {
            return;
        }

        if (iState != MenuState.Zoo) {
            iUIZoo.Open();
            if (iState == MenuState.Main) {
                CameraSlide(0, 1, 1.5f, CommonData.mSCP, CommonData.mSCL);
    }
            iState = MenuState.Zoo;
        }
        ShowZooUI();
    }

    public void AtZoo() { 
    }
    public void ToStory() {
    }
    /// <summary>
    /// Slides the camera back (1 to 0) only when leaving Zoo. Most panel openers call it, so their
    /// panels appear in the main view.
    /// </summary>
    public void ToMain(){
        if (iState != MenuState.Main) {
            if (iState == MenuState.Zoo) {
                CameraSlide(1, 0, 1.5f, CommonData.mSCP, CommonData.mSCL);
}
            iState = MenuState.Main;

        }
    }

    /// <summary>
    /// Called when the slide back ends, so the zoo is closed only after the camera has left it.
    /// </summary>
    public void AtMain() { 
        iUIZoo.Close();
    }


    /// <summary>
    /// Returns to the title screen. It hides the tutorial and all panels, including the dim
    /// background, clears the button state, and hides the top bar, power, button bar and start
    /// button 6. A logged-in user goes straight on to ToStart.
    /// </summary>
    public void ToBegin() {
        ToMain();
        NGUITools.SetActive(iUITeachNew.UIBG, false);
        NGUITools.SetActive(iUITeachNew.UIContent, false);
        iUITeachNew.CloseTeachUI();
        NGUITools.SetActive(iUIBegin, true);
        ResetUI(false);

        iButtonState = ButtonState.Null;
        NGUITools.SetActive(iUITitleBar, false);
        NGUITools.SetActive(iSinaPower, false);
        NGUITools.SetActive(iUIButtonBar, false);
        NGUITools.SetActive(iStartButton[6], false);
        
        if (CommonData.isLogin) {
            ToStart();
        }
    }

    /// <summary>
    /// Hides every start button, then shows index 7 when logged in, or indexes 6 and 0 when not.
    /// </summary>
    public void SetWeiboLoginBtn() {
        if (CommonData.isLogin) {
            for(int i=0;i<iStartButton.Length;i++){
                NGUITools.SetActive(iStartButton[i], false);
            }
            NGUITools.SetActive(iStartButton[7],true);
        } else {
            for (int i = 0; i < iStartButton.Length; i++) {
                NGUITools.SetActive(iStartButton[i], false);
            }
            NGUITools.SetActive(iStartButton[6], true);
            NGUITools.SetActive(iStartButton[0], true);
        }
    }

    /// <summary>
    /// Button handler that does nothing while the feed, ride or shop tutorial flag is set.
    /// </summary>
    public void BtnToBegin() {
        if (CommonData.FeedTeach || CommonData.RideTeach || CommonData.ShopTeach) {
            return;
        }
        ToBegin();
    }


    // -------------------
    // GUI Interface
    // -------------------
    // Standard
    public void RefreshInfo() {

        // Left-upper
        iMoney.text = CommonData.GetFormatNum(CommonData.ShowMoney());
        // The cash label is shown and filled only while the top bar is up and the zoo panel is not
        // open. Switching it on also hides the zoo dragon icon.
        if (iUITitleBar.activeSelf) {
            if (iButtonState == ButtonState.Zoo) {
                NGUITools.SetActive(iSinaPower, false);
            }
            else {
                if (!iCash.activeSelf) {
                    NGUITools.SetActive(iCash, true);
                    NGUITools.SetActive(iZooDragon, false);
                }
                iCash.GetComponentInChildren<UILabel>().text = CommonData.GetFormatNum(CommonData.ShowCash());    
            }
        }

        // The first-buy button is hidden during tutorials, or once the shop item
        // ConstData.FBShopID has a count above zero.
        if (StartController.Controller().IsTeaching() || CommonData.AllSta().ShopItem[ConstData.FBShopID] > 0) {
            NGUITools.SetActive(iBtnFirstBuy.gameObject, false);
        } else {
            NGUITools.SetActive(iBtnFirstBuy.gameObject, true);
        }
    }

    // New
    public enum ButtonState {
        Null, Challenge, ChallengePath, Skill, Zoo, Ride, Rank, Mission, Shop, Player
    }

    public enum MenuState {
        Story, Main, Zoo
    }

    /// <summary>
    /// Hides every panel, removes the raised look from all main buttons and recounts the skill and
    /// food badges; passing aOpenBG as false also hides the dim background. Callers then open one
    /// panel and call SetButtonState.
    /// </summary>
    void ResetUI(bool aOpenBG = true) {
        // The background is switched on first and turned off again only when not wanted, so both
        // arguments leave it in a known state.
        NGUITools.SetActive(iBG, true);
        if (!aOpenBG) { 
            if(iBG.activeSelf)
                NGUITools.SetActive(iBG, false);
        }
        NGUITools.SetActive(iUIChallenge, false);
        NGUITools.SetActive(iUIChallengePath, false);
        NGUITools.SetActive(iUISkill, false);
        NGUITools.SetActive(iUIShop, false);
        NGUITools.SetActive(iUIRide, false);
        NGUITools.SetActive(iUIZooUI, false);
        NGUITools.SetActive(iUIMission, false);
        NGUITools.SetActive(iUIRank, false);
        NGUITools.SetActive(iUILevel, false);
        NGUITools.SetActive(iUIZooNew, false);
        NGUITools.SetActive(iUIPlayer, false);
        if (iUITitleBar.activeSelf) { 
            NGUITools.SetActive(iSinaPower, false);
        }
        
        // Delete the effect of all button
        for (int i = 0; i < iMainButton.Length; i++) {
            // Removes the TweenPosition added by SetButtonState and puts the button's y back to
            // 55, so a stopped bounce does not leave it raised.
            if (iMainButton[i].GetComponent<TweenPosition>() != null) {
                GameObject.Destroy(iMainButton[i].GetComponent<TweenPosition>());
                iMainButton[i].transform.localPosition = new Vector3(iMainButton[i].transform.localPosition.x, 55,
                                                                     iMainButton[i].transform.localPosition.z);
            }
            // Undoes the 1.3 scale that SetButtonState gives the selected button.
            iMainButton[i].transform.localScale = new Vector3(1f, 1f, 1f); 
        }

        // Badges are counted only while the button bar is active and no tutorial runs.
        if (NGUITools.GetActive(iUIButtonBar) && !StartController.Controller().IsTeaching()) {
            int skillC = 0;
            HumanTemplate aHumanTemp = CommonData.GetHumanTemplate(CommonData.CurrHuman);
            for (int i = 0; i < aHumanTemp.SkillTID.Length; i++) {
                Skill aSkill = CommonData.GetSkillByTemplate(aHumanTemp.SkillTID[i]);
                // An owned skill counts when its next level exists and is affordable. For example,
                // Level 2 with a LevelPrice array of length 4 compares LevelPrice[3] with Money. A
                // skill whose Level + 1 equals the array length has no next level and is skipped.
                if (aSkill != null && aSkill.Level + 1 < aSkill.ST.LevelPrice.Length && CommonData.Money() >= aSkill.ST.LevelPrice[aSkill.Level + 1]) {
                    skillC++;
                } else if (aSkill == null) {
                    // Don't have
                    SkillTemplate skillT = CommonData.GetSkillTemplate(aHumanTemp.SkillTID[i]);
                    // An unowned skill counts if the price of its first level is affordable.
                    if (CommonData.Money() >= skillT.LevelPrice[0]) {
                        skillC++;
                    }
                }
            }

            if (skillC > 0) {
                NGUITools.SetActive(iSkillCount, true);
                iSkillCount.GetComponentInChildren<UILabel>().text = skillC + "";
            } else {
                NGUITools.SetActive(iSkillCount, false);
            }

            // Shows the no-food marker once the zoo's food time is zero or less.
            if (CommonData.myZoo.CurrFoodTime() <= 0) {
                NGUITools.SetActive(iZooNoFood, true);
            } else {
                NGUITools.SetActive(iZooNoFood, false);
            }
        }
    }

    /// <summary>
    /// Swaps the settings panel for the about panel; CloseAbout reverses this by reopening
    /// settings.
    /// </summary>
    public void ToAbout() {
        NGUITools.SetActive(iUISetting, false);
        NGUITools.SetActive(iUIAbout, true);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }
    public void CloseAbout() {
        NGUITools.SetActive(iUIAbout, false);
        ToSetting();
    }
    public void ToSetting() {
        // Clearing the button state lets the next To* call open its panel even if that panel was
        // the last one shown.
        iButtonState = ButtonState.Null;
        ResetUI();
        NGUITools.SetActive(iBG, true);
        NGUITools.SetActive(iUISetting, true);
        iUISetting.GetComponent<UIStartSetting>().Init();
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    /// <summary>
    /// Resets the help scroll panel to its start before initialising the help content.
    /// </summary>
    public void ToHelp() {
        ResetUI();
        NGUITools.SetActive(iBG, true);
        NGUITools.SetActive(iUIHelp, true);
        UIStartHelp help=iUIHelp.GetComponent<UIStartHelp>();
        help.Dragpanel.ResetPosition();
        help.Init(iUIHelp, null);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    public void ToLuckDraw() {
        // Like ToSetting, clears the button state before opening its panel.
        iButtonState = ButtonState.Null;
        ResetUI();
        NGUITools.SetActive(iBG, true);
        NGUITools.SetActive(iUILuckDraw, true);
        iUILuckDraw.GetComponent<UIStartLuckDraw>().Init();
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }
    void ToFast() { 
        // cType picks the game mode for the loaded scene: 0 while the game tutorial flag is set,
        // otherwise 2. The analytics event is counted only in the second case.
        if (CommonData.GameTeach) {
            CommonData.cType = 0;
            StartController.Controller().LoadGameScene();
        } else {
            CommonData.cType = 2;
            StartController.Controller().LoadGameScene();
            UmengSdk.GetEvent("GAME_QUICK_COUNT");
        }
    }
    void ToStart() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        // With the game tutorial flag set, the game loads at once with cType 3; otherwise the
        // title screen closes and the challenge panel opens.
        if (CommonData.GameTeach) {
            CommonData.cType = 3;
            StartController.Controller().LoadGameScene();
        } else {
            ToMain();
            NGUITools.SetActive(iUIBegin, false);
            NGUITools.SetActive(iUITitleBar, true);
            // The camera may still be sliding back from the zoo; that must not stop the panel.
            bool aRun = IsCameraRun;
            // IsCameraRun is cleared only around the ToChallenge call and then restored, so any
            // running slide still finishes and Update keeps moving the camera.
            IsCameraRun = false;
            ToChallenge();
            IsCameraRun = aRun;
        }
    }

    public void ToChallenge() {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }
        
        // 更新体力
        SinaSdk.GetPower();
        // Both sounds play on every call, even when the challenge panel is already open.
        StartController.Controller().PlayEffect(0);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Challenge) {
            
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Challenge);
            // Refreshes the login block and avatar shown with this panel.
            SetUserUI();
            NGUITools.SetActive(iUIChallenge, true);
        
            UIStartChallenge aUI = iUIChallenge.GetComponent<UIStartChallenge>();
            aUI.SetList(2, UIGrid.Arrangement.Horizontal);
            aUI.Init(iUIChallenge.gameObject, null);
            // The first-buy popup is offered only outside tutorials and before the first-buy item
            // is owned. The random flag from Init and the post-tutorial flag are each cleared once
            // used, so each can trigger it at most once.
            if (!StartController.Controller().IsTeaching() && CommonData.AllSta().ShopItem[ConstData.FBShopID] <= 0) {
                if (StartController.Controller().isShowFirstBuy) {
                    FistBuy();
                    StartController.Controller().isShowFirstBuy = false;
                }
                if (CommonData.TeachFinishShowFB) {
                    FistBuy();
                    CommonData.TeachFinishShowFB = false;
                }
            }
        }
    }
    /// <summary>
    /// Unlike the other openers, it has no slide guard and plays no sounds. It also opens the level
    /// panel, and sets cType to 1 before initialising that panel.
    /// </summary>
    public void ToChallengePath() {
        if (iButtonState != ButtonState.ChallengePath) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.ChallengePath);
            NGUITools.SetActive(iUIChallengePath, true);
            NGUITools.SetActive(iUILevel, true);
            CommonData.cType = 1;
            iUILevel.GetComponent<UIStartLevel>().Init();

            UIStartChallengePath aUI = iUIChallengePath.GetComponent<UIStartChallengePath>();
            aUI.SetList(1, UIGrid.Arrangement.Vertical);
            aUI.Init(iUIChallengePath, null);
        }
    }

    public void ToPlayer(bool aToMain = true) {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }

        StartController.Controller().PlayEffect(1);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Player) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Player);
            
            NGUITools.SetActive(iUIPlayer, true);

            UIStartPlayer aUI = iUIPlayer.GetComponent<UIStartPlayer>();
            aUI.SetList(3, UIGrid.Arrangement.Horizontal);
            aUI.Init(iUIPlayer.gameObject, null);
            aUI.toMain = aToMain;
        }
    }

    /// <summary>
    /// hID goes to the skill panel as humanId, and aToMian goes to it as toMain, both before its
    /// Init runs.
    /// </summary>
    public void ToSkill(int hID, bool aToMian = true) {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }

        StartController.Controller().PlayEffect(1);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Skill) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Skill);
            // The skill badge stays hidden while the skill panel is open; ResetUI recounts it on
            // the next switch.
            NGUITools.SetActive(iSkillCount, false);
            NGUITools.SetActive(iUISkill, true);

            UIStartSkill aUI = iUISkill.GetComponent<UIStartSkill>();
            aUI.humanId = hID;
            aUI.toMain = aToMian;
            aUI.SetList(1, UIGrid.Arrangement.Vertical);
            aUI.Init(iUISkill.gameObject, null);
        }
    }
    /// <summary>
    /// Effect 7 plays on every click, while effect 16 plays only when the panel actually opens.
    /// </summary>
    public void ToShop() {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }

        StartController.Controller().PlayEffect(7);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Shop) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Shop);
            NGUITools.SetActive(iUIShop, true);

            UIStartShop aUI = iUIShop.GetComponent<UIStartShop>();
            aUI.Init(iUIShop.gameObject, null);
            StartController.Controller().PlayEffect(16);
        }
    }
    public void ToRide(bool aToMain = true) {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Ride) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Ride);
            NGUITools.SetActive(iUIRide, true);

            UIStartRideNew aUI = iUIRide.GetComponent<UIStartRideNew>();
            // The list gets one more slot than myZoo.iDragonH has entries; for example, 3 entries
            // give 4.
            aUI.SetList(CommonData.myZoo.iDragonH.Count+1, UIGrid.Arrangement.Horizontal);
            aUI.Init(iUIRide.gameObject, null);
            aUI.toMain = aToMain;
        }
    }

    /// <summary>
    /// Called from ToZoo. It does not call ToMain, and SetButtonState leaves the dim background off
    /// for the zoo state.
    /// </summary>
    public void ShowZooUI() {
        StartController.Controller().PlayEffect(2);
        StartController.Controller().PlayEffect(15);
        if (iButtonState != ButtonState.Zoo) {
            ResetUI();
            SetButtonState(ButtonState.Zoo);
            NGUITools.SetActive(iZooNoFood, false);
            NGUITools.SetActive(iUIZooNew, true);
            NGUITools.SetActive(iUIZooUI, true);
            iUIZooNew.GetComponent<UIStartZooNew>().InitUI();
            iUIZooUI.GetComponent<UIStartZoo>().InitUI();
        }
    }
    public void ToRank() {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }

        StartController.Controller().PlayEffect(4);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Rank) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Rank);
            NGUITools.SetActive(iUIRank, true);
            iUIRank.GetComponent<UIStartRank>().Init();

            //请求排行榜的时候发送请求
            SinaSdk.RankList(UIStartRank.cID, UIStartRank.iScope);
        }
    }

    /// <summary>
    /// Redraws the rank list only while the rank panel is open, so a call after leaving the panel
    /// does nothing.
    /// </summary>
    public void ShowRank() {
        if (iUIRank.activeSelf) {
            iUIRank.GetComponent<UIStartRank>().ShowRank();
        }

    }

    public void ToMission(bool isMission = true) {
        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }

        StartController.Controller().PlayEffect(5);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (iButtonState != ButtonState.Mission) {
            ResetUI();
            ToMain();
            SetButtonState(ButtonState.Mission);
            NGUITools.SetActive(iUIMission, true);

            UIStartMission aUI = iUIMission.GetComponent<UIStartMission>();
            // isMission is handed to the panel before its list and Init are set up.
            aUI.isMission = isMission;
            aUI.SetList(1, UIGrid.Arrangement.Vertical);
            aUI.Init(iUIMission, null);
        }
    }
    /// <summary>
    /// Guarded like the panel openers, but opens no panel; it only asks SinaSdk to invite friends.
    /// </summary>
    void ToFriend() {

        // 当运镜时,屏蔽点击
        if (IsCameraRun) {
            return;
        }

        SinaSdk.InvateFriend();
    }
    /// <summary>
    /// Maps state to main button: Challenge and ChallengePath use 0, Skill 1, Zoo 2, Ride and
    /// Mission 3, Rank and Player 4, and Shop 5. Every state except Zoo also shows the dim
    /// background. Every caller here passes a state other than Null, which has no button.
    /// </summary>
    void SetButtonState(ButtonState aState) {
        iButtonState = aState;
        GameObject aGO = null;
        if (iButtonState == ButtonState.Challenge || iButtonState == ButtonState.ChallengePath) {
            aGO = iMainButton[0];
            NGUITools.SetActive(iBG, true);
        } else if (iButtonState == ButtonState.Skill) {
            aGO = iMainButton[1];
            NGUITools.SetActive(iBG, true);
        } else if (iButtonState == ButtonState.Zoo) {
            aGO = iMainButton[2];            
        } else if (iButtonState == ButtonState.Ride) {
            aGO = iMainButton[3];
            NGUITools.SetActive(iBG, true);
        } else if (iButtonState == ButtonState.Mission) {
            aGO = iMainButton[3];
            NGUITools.SetActive(iBG, true);
        } else if (iButtonState == ButtonState.Rank) {
            aGO = iMainButton[4];            
            NGUITools.SetActive(iBG, true);
        } else if (iButtonState == ButtonState.Player) {
            aGO = iMainButton[4];
            NGUITools.SetActive(iBG, true);
        } else if (iButtonState == ButtonState.Shop) {
            aGO = iMainButton[5];
            NGUITools.SetActive(iBG, true);
        }

        // The chosen button is enlarged to 1.3 and given a bounce; ResetUI later removes both.
        aGO.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        TweenPosition aTPosition = aGO.AddComponent<TweenPosition>();
        aTPosition.from = new Vector3(aGO.transform.localPosition.x, aGO.transform.localPosition.y,
                                      aGO.transform.localPosition.z);
        // The bounce ping-pongs 16 units above the current position; for example, a button at y 55
        // moves between 55 and 71.
        aTPosition.to = new Vector3(aGO.transform.localPosition.x, aGO.transform.localPosition.y + 16,
                                    aGO.transform.localPosition.z);
        aTPosition.method = UITweener.Method.BounceIn;
        aTPosition.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// The add-money button simply opens the shop.
    /// </summary>
    public void ToAddMoney() {
        ToShop();
    }

    /// <summary>
    /// Starts the popup chain. Missions come first, with the achievements stored to follow after
    /// the last mission closes; with no missions, the achievements start at once. Null or empty
    /// arrays for both do nothing.
    /// </summary>
    public void GetFinishMission(int[] aMissions, int[] aAchievements) {
        
        if (aMissions != null && aMissions.Length > 0)
        {
            iFMission = aMissions;
            iFMissionCount = 0;
            iFAchieve = aAchievements;
            PopMission();
        } 
        else if (aAchievements != null && aAchievements.Length > 0)
        {
            iFAchieve = aAchievements;
            iFAchieveCount = 0;
            PopAchieve();
        }
    }
    
    /// <summary>
    /// Sharing is handled like closing: both advance to the next popup.
    /// </summary>
    public void ShareMission() { 
        CloseMission();
    }

    /// <summary>
    /// Closes the mission popup, moves to the next id and shows it. After the last mission, the
    /// stored achievements start from index 0. For example, with 2 missions the count goes 0, 1, 2,
    /// and at 2 the achievements begin.
    /// </summary>
    public void CloseMission() {
        StartController.Controller().PopGain[1].Close();
        iFMissionCount++;
        if (iFMissionCount < iFMission.Length) {
            PopMission();
        } else if (iFAchieve != null && iFAchieve.Length > 0) {
            iFAchieveCount = 0;
            PopAchieve();
        }
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    /// <summary>
    /// Shows the popup for the current mission id, with ShareMission and CloseMission named as
    /// callbacks on this GameObject. Each reward item is granted with its matching count as soon as
    /// the popup is shown, before the player closes it.
    /// </summary>
    void PopMission() {
        MissionTemplate aM = CommonData.GetMyMissionManager().GetMission(iFMission[iFMissionCount]);
        string aS = ConstData.GetLocalString(28) + "[" + aM.Name + "]!";
        StartController.Controller().PopGain[1].Pop(ConstData.GetLocalString(29), aS, aM.myReward,
                                                    "ShareMission", "CloseMission", gameObject, false);
        for (int i = 0; i < aM.myReward.SIID.Length; i++) {
            ShopItem aSI = CommonData.myShop.GetItems(aM.myReward.SIID[i]);
            CommonData.myShop.GetItem(aSI, aM.myReward.Count[i]);
        }
        StartController.Controller().PlayEffect(19);
    }

    public void ShareAchieve() { 
        CloseAchieve();
    }

    /// <summary>
    /// Same as CloseMission but for achievements; the chain simply ends after the last one.
    /// </summary>
    public void CloseAchieve() {
        StartController.Controller().PopGain[2].Close();
        iFAchieveCount++;
        if (iFAchieveCount < iFAchieve.Length) {
            PopAchieve();
        }
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    /// <summary>
    /// Uses popup slot 2 and local strings 30 and 31, where missions use slot 1 and strings 28 and
    /// 29. Rewards are granted the same way.
    /// </summary>
    void PopAchieve() {
        MissionTemplate aM = CommonData.GetMyMissionManager().GetAchievement(iFAchieve[iFAchieveCount]);
        string aS = ConstData.GetLocalString(30) + "[" + aM.Name + "]!";
        StartController.Controller().PopGain[2].Pop(ConstData.GetLocalString(31), aS, aM.myReward,
                                                    "ShareAchieve", "CloseAchieve", gameObject, false);
        for (int i = 0; i < aM.myReward.SIID.Length; i++) {
            ShopItem aSI = CommonData.myShop.GetItems(aM.myReward.SIID[i]);
            CommonData.myShop.GetItem(aSI, aM.myReward.Count[i]);
        }
        StartController.Controller().PlayEffect(19);
    }

    public void UpdateTipes() {
        // Integer Range excludes its upper bound, so the index is valid for any non-empty tips
        // array.
        int i = UnityEngine.Random.Range(0, ConstData.iPauseTips.Length);
        iTips.text = ConstData.iPauseTips[i];
    }

    public void FistBuy() {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        // Opens the first-buy offer window and lets UIFirstBuy fill it.
        NGUITools.SetActive(iFirstBuyShow, true);
        iFirstBuyShow.GetComponent<UIFirstBuy>().SetUI();
    }
    public void FirstBuySucess() {
        // Hides the offer, shows a fixed message popup and logs a success event.
        NGUITools.SetActive(iFirstBuyShow, false);
        StartController.Controller().Pop.Pop(string.Empty, "您已有足够的龙蛋碎片,\n快去解锁角龙把!", string.Empty, this.gameObject, false);
        UmengSdk.GetEvent("SHOP_FIRST_BUY", "sucess");
    }

    /********************------测试用–------——*****************/
    public void ToAddCashTest() {
        
		CommonData.SetCash(CommonData.Cash() + 10);
    }
    public void ToAddMoneyTest() {
        CommonData.SetMoney(CommonData.Money() + 34000);
    }

    public void SetUserUI() {
        // Needs both the login flag and a loaded SinaSdk user. Otherwise the title is cleared and
        // the login button is shown instead of the user info.
        if (CommonData.isLogin && SinaSdk.SU != null) {
            NGUITools.SetActive(iSinaLoginInfo, true);
            NGUITools.SetActive(iSinaLoginButton, false);
            iTitle.text = SinaSdk.SU.name;
            //create image
            if (iPic != null) {
                // The previous avatar is destroyed before a new one is made, so repeated calls
                // keep a single instance.
                Object.DestroyObject(iPic);
            }
            iPic = (GameObject)Instantiate(PicPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            iPic.GetComponentInChildren<DownloadTextureUI>().url = SinaSdk.SU.profile_image_url;
            // Parented under iPicParent and given its layer so it renders with that UI; scale and
            // position are reset to sit at the parent's origin.
            iPic.transform.parent = iPicParent.transform;
            NGUITools.SetLayer(iPic, iPicParent.layer);
            iPic.transform.localScale = new Vector3(1, 1, 1);
            iPic.transform.localPosition = new Vector3(0, 0, 0);
        } else {
            iTitle.text = string.Empty;
            NGUITools.SetActive(iSinaLoginInfo, false);
            NGUITools.SetActive(iSinaLoginButton, true);
        }
    }
    public void SinaLogin() {
        // Blocked while the ride, human or cType tutorial flag is set.
        if (CommonData.RideTeach || CommonData.HumanTeach || CommonData.CTypeTeach) {
            return;
        }

        SinaSdk.Login();
    }
    public void SinaRank() {
        // Blocked during the feed, ride or shop tutorials. Otherwise it leaves the title screen,
        // sets UIStartRank.iScope to SinaSdk.rank_scope_attention, and opens the rank panel, which
        // requests the list using that scope.
        if (CommonData.FeedTeach || CommonData.RideTeach || CommonData.ShopTeach) {
            return;
        }

        ToStart();
        UIStartRank.iScope = SinaSdk.rank_scope_attention;
        ToRank();
    }
}
