/*
 * Runs the start menu scene: it boots the game's data, picks any pending tutorial, sets up audio,
 * loops a background dragon animation and posts a login request. Start fixes the singleton, loads
 * CommonData and then reads its flags, so loading must come before the tutorial and audio setup.
 * Update drives the tip rotation and the luck draw refresh timer, and handles the Android back
 * key. CloseTeaching moves the tutorial flags forward one stage per call and saves. The audio
 * helpers and the static particle helpers can be called from elsewhere through Controller().
 */
using System.Collections;
using UnityEngine;

public class StartController : IgnoreTimeScale
{
    public GameObject[] HumanPrefab;
    public GameObject[] DragonPrefab;
    public Material mNGUIOutLine;

    /// <summary>
    /// ins and container are the singleton component and the GameObject that holds it; Controller()
    /// and Start keep the two in step.
    /// </summary>
    static StartController ins;
    static GameObject container = null;
    AsyncOperation iAsync;

    public GameObject BackgroundWoman;

    public StartUI iUI;
    public PopUI Pop;
    public PopGainUI[] PopGain;
    public SignUI mSignIn;
    public SinaNoticeUI sNotice;
    public LoadingUI LoadUI;
    public TeachingTemplate iTeaching;
    public AudioClip[] iBMAC;
    public AudioClip[] iEMAC;
    public AudioClip[] iTeachMAC;
    public AudioSource iBMAS;
    public AudioSource[] iEMAS;
    public AudioSource[] iVoiceMAS;

    SignJson signJson;

    /// <summary>
    /// JSON step lists read by ObjectAction.InitActionData, holding four lists under "data" that
    /// the background dragons play through.
    /// </summary>
    public static string BackgroundAction = "{\"data\": [{\"data\": [\"Move True 0 0 null -34 0 17\",\"Rot True 0 0 null 0 90 0/Sca True 0 0 null 4 4 4\",\"Animation True 0 0 Run0 0 0 0\",\"Move False 0 5 null -22.20317 0 14.26566 linear\",\"Move False 0 6 null -10.89991 0 8.403709 linear\",\"PlayAnimation True 0 0 Idle2 0 0 0\",\"Animation True 0 0 Run1 0 0 0\",\"Move False 0 8 null 38 0 0 linear\",\"Wait True 0 2.5 null 0 0 0 linear\"]},{\"data\": [\"Move True 0 0 null -34 0 17\",\"Rot True 0 0 null 0 90 0/Sca True 0 0 null 4 4 4\",\"Animation True 0 0 Run0 0 0 0\",\"Wait True 0 6 null 0 0 0 linear\",\"Move False 0 7 null 35 0 0 linear\"]},{\"data\": [\"Move True 0 0 null 38 0 -13 linear\",\"Move False 0 10 null -31 0 -13 linear\"]},{\"data\": [\"Move True 0 0 null 44 0 -13 linear\",\"Move False 0 10 null -31 0 -13 linear\"]}]}";

    /// <summary>
    /// Lazily builds a bare GameObject with this component when no instance exists yet, so callers
    /// always get a non-null controller.
    /// </summary>
    public static StartController Controller()
    {
        if (ins == null)
        {
            container = new GameObject();
            container.name = "StartController";
            ins = container.AddComponent<StartController>();
        }
        return ins;
    }

    void Start()
    {
        if (container != gameObject)
        {
            if (container == null)
            {
                container = this.gameObject;
                ins = this;
            }
            else
            {
                Destroy(container);
                container = this.gameObject;
                ins = this;
            }
        }

        // Caps the frame rate at 50 and keeps the screen from dimming while this scene runs.
        Application.targetFrameRate = 50;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        UmengSdk.Init();

        ConstData.init();
        CommonData.InitSystemData();

        MissionManager.Init();
        CommonData.InitTeaching();

        // load player info
        CommonData.Load();
        // load luck draw
        CommonData.LoadLuckDraw();
        CommonData.myLuckDrawPool.CompareTime();

        // The first true flag in the order Shop, Feed, Ride, Human, CType picks the tutorial
        // template; if none is set, iTeaching is null, which IsTeaching reads as no tutorial
        // running.
        if (CommonData.ShopTeach)
		{
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachShopID);
        }
        else if (CommonData.FeedTeach)
		{
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachFeedID);
        }
        else if (CommonData.RideTeach)
		{
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachRideID);
        }
        else if (CommonData.HumanTeach)
		{
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachHumanID);
        }
        else if (CommonData.CTypeTeach)
		{
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachCTypeID);
        }
        else
        {
            iTeaching = null;
        }

        iUI.Init();

        // Audio switches and volumes come from CommonData, so this must run after CommonData.Load;
        // voice sources always start muted.
        SetAudioMusic(CommonData.mSound);
        SetAudioEffect(CommonData.mSoundEffect);
        iBMAS.volume = CommonData.mSoundVolume;
        for (int i = 0; i < iEMAS.Length; i++)
            iEMAS[i].volume = CommonData.mSoundEffectVolume;
        SetVoiceEffect(false);
        PlayMusic(0);

        // Starts the loop with the S1 branch, which queues the actions labelled S2.
        BackgroundStory("S1", null, ObjectAction.ActionType.APPEAR);

        StartCoroutine(LogIn());

        if (CommonData.isCheckLogin)
        {
            // The flag is cleared before the SDK call, so the login check runs at most once per
            // time it is set.
            CommonData.isCheckLogin = false;
            SinaSdk.CheckLogin();
        }
    }

	/// <summary>
	/// Seconds left until the next tip; it starts at 0, so the first frame with the title bar open
	/// refreshes at once, and after that every 6 seconds.
	/// </summary>
	float TipTimes = 0;
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            // Shows an exit prompt naming ExitSure and ExitCancel, with this GameObject passed to
            // Pop; ExitSure below quits.
            Pop.Pop(string.Empty, ConstData.GetLocalString(84), "ExitSure", "ExitCancel", this.gameObject, false);
        }
		// Delta from the IgnoreTimeScale base, used by both timers below.
		float deltaTime = UpdateRealTimeDelta();
        if (iUI.iUITitleBar.activeSelf)
        {
			TipTimes -= deltaTime;
            if (TipTimes <= 0)
            {
				TipTimes = 6;
                iUI.UpdateTipes();
            }
        }

        // While the luck draw panel is open it drives its own refresh; otherwise the pool's
        // refresh timer advances in the background.
        if (iUI.iUILuckDraw.activeSelf)
        {
            iUI.iUILuckDraw.GetComponent<UIStartLuckDraw>().UpdateRefresh(deltaTime);
        }
        else
            CommonData.myLuckDrawPool.CheckRefresh(deltaTime);
    }

    public void ExitSure()
    {
        Application.Quit();
    }

    public void BackgroundStory(string aID, GameObject aTargetObj, ObjectAction.ActionType aType)
    {
        // Reloads the shared action data on every entry and adds ObjectAction to either dragon
        // that lacks it.
        ObjectAction.InitActionData(BackgroundAction, null, null);

        ObjectAction DragonA = iUI.iBackgroundDragon[0].GetComponent<ObjectAction>();
        if (DragonA == null) { DragonA = iUI.iBackgroundDragon[0].AddComponent<ObjectAction>(); }
        ObjectAction DragonB = iUI.iBackgroundDragon[1].GetComponent<ObjectAction>();
        if (DragonB == null) { DragonB = iUI.iBackgroundDragon[1].AddComponent<ObjectAction>(); }

        if (aID.Equals("S1"))
        {
            DragonA.SetAction("S2", ObjectAction.ActionType.APPEAR, string.Empty, false, false, null, null);
            // DragonB's completion callback is this method again, so S1 and S2 alternate for as
            // long as ObjectAction reports one of these IDs; any other ID ends the loop.
            DragonB.SetAction("S2", ObjectAction.ActionType.ATTACK, string.Empty, false, false, new ObjectAction.ActionComplete(BackgroundStory), null);
        }
        else if (aID.Equals("S2"))
        {
            DragonA.SetAction("S1", ObjectAction.ActionType.MAGIC, string.Empty, false, false, null, null);
            DragonB.SetAction("S1", ObjectAction.ActionType.CONJURE, string.Empty, false, false, new ObjectAction.ActionComplete(BackgroundStory), null);
        }
    }

    public void RefreshMission()
    {
        // Five empty slots passed to both refresh calls; each call returns the IDs it completed.
        Statistics[] Stats = new Statistics[5];
        int[] iMission = CommonData.GetMyMissionManager().RefreshMission(CommonData.GameStatistics, Stats);
        int[] iAchieve = CommonData.GetMyMissionManager().RefreshAchievement(CommonData.GameStatistics, Stats);

        if (iMission != null && iMission.Length > 0)
        {
            for (int i = 0; i < iMission.Length; i++)
                UmengSdk.GetEvent("QUEST_CLEAR", CommonData.GetMyMissionManager().GetMission(iMission[i]).Name + "_" + iMission[i]);
        }
        if (iAchieve != null && iAchieve.Length > 0)
        {
            for (int i = 0; i < iAchieve.Length; i++)
                UmengSdk.GetEvent("ACHIVE_CLEAR", CommonData.GetMyMissionManager().GetAchievement(iAchieve[i]).Name + "_" + iAchieve[i]);
        }

        // Both arrays go to the UI even when null.
        iUI.GetFinishMission(iMission, iAchieve);
    }

    public void PlayMusic(int aIndex)
    {
        // An out-of-range index is ignored. If the requested clip is already playing it is not
        // restarted; any other playing clip is stopped and the new one loops.
        if (aIndex < 0 || aIndex >= iBMAC.Length)
            return;
        if (iBMAS.isPlaying)
        {
            if (iBMAS.clip == iBMAC[aIndex])
                return;
            else
                iBMAS.Stop();
        }
        iBMAS.clip = iBMAC[aIndex];
        iBMAS.loop = true;
        iBMAS.Play();
    }

    public void PlayEffect(int aIndex)
    {
        if (aIndex < 0 || aIndex >= iEMAC.Length)
            return;
        // Indexes 0 to 12 play on the voice sources and 13 upward on the effect sources; e.g. 13
        // goes to PlayeEffect.
        if(aIndex>=0 && aIndex<= 12)
        {
            PlayeVoice(iEMAC[aIndex]);
        }
        else
        {
            PlayeEffect(iEMAC[aIndex]);
        }
    }

    public void PlayeEffect(AudioClip aAC)
    {
        // Uses the first idle source; if every source is busy the clip is dropped without error.
        for (int i = 0; i < iEMAS.Length; i++)
        {
            if (!iEMAS[i].isPlaying)
            {
                iEMAS[i].clip = aAC;
                iEMAS[i].loop = false;
                iEMAS[i].Play();
                return;
            }
        }
    }
    public void PlayeVoice(AudioClip aAC)
    {
        // Same first-idle-source rule as PlayeEffect, over the voice sources.
        for (int i = 0; i < iVoiceMAS.Length; i++)
        {
            if (!iVoiceMAS[i].isPlaying)
            {
                iVoiceMAS[i].clip = aAC;
                iVoiceMAS[i].loop = false;
                iVoiceMAS[i].Play();
                return;
            }
        }
    }

    public void SetAudio(bool aOn)
    {
        // Mutes or unmutes music and effects together, but records only CommonData.mSound;
        // mSoundEffect is left as it was.
        CommonData.mSound = aOn;

        if (aOn)
		{
            iBMAS.mute = false;
            for (int i = 0; i < iEMAS.Length; i++)
                iEMAS[i].mute = false;
        }
        else
        {
            iBMAS.mute = true;
            for (int i = 0; i < iEMAS.Length; i++)
                iEMAS[i].mute = true;
        }
    }
    public bool GetAudio() { return CommonData.mSound; }
    public void SetAudioMusic(bool aOn)
    {
        CommonData.mSound = aOn;
        if (aOn)
            iBMAS.mute = false;
        else
            iBMAS.mute = true;
    }
    public void SetAudioEffect(bool aOn)
    {
        CommonData.mSoundEffect = aOn;
        if (aOn)
        {
            for (int i = 0; i < iEMAS.Length; i++)
                iEMAS[i].mute = false;
        }
        else
        {
            for (int i = 0; i < iEMAS.Length; i++)
                iEMAS[i].mute = true;
        }
    }
    public void SetVoiceEffect(bool aOn)
    {
        // Voice muting is not stored in CommonData, so Start always begins with voices muted.
        if (aOn)
        {
            for (int i = 0; i < iVoiceMAS.Length; i++)
                iVoiceMAS[i].mute = false;
        }
        else
        {
            for (int i = 0; i < iVoiceMAS.Length; i++)
                iVoiceMAS[i].mute = true;
        }
    }


    /***************************************/
    public void LoadGameScene()
	{
		// When logged in, the scene change is left to SinaSdk.StartGame(1); otherwise the scene is
		// loaded directly.
		LoadUI.Show(ConstData.GetLocalString(110));
		if (CommonData.isLogin)
            SinaSdk.StartGame(1);
        else
            LoadGameScene1();
    }

    public void LoadGameScene1()
	{
		StartCoroutine(LoadGameGetProgress());
	}

	IEnumerator LoadGameGetProgress()
	{
		// The AsyncOperation is kept in iAsync while GameScene loads in the background.
		iAsync = Application.LoadLevelAsync("GameScene");
		yield return iAsync;
	}

	//EditSave Turtorial Methods - Start
	public bool IsTeaching()
    {
        if (iTeaching != null)
            return true;
        return false;
    }
    public void CloseTeaching()
    {
        // Cleared first, so any branch that doesn't assign a new template ends the tutorial.
        iTeaching = null;

        if (CommonData.ShopTeach)
        {
            CommonData.ShopTeach = false;

            iUI.iUITeach.CloseTeachUI();

            // Re-enables every main button from index 1 up; index 0 is left as it is.
            for (int i = 1; i < iUI.iMainButton.Length; i++)
            {
                if (iUI.iMainButton[i].GetComponent<UIButton>().isEnabled == false)
                    iUI.iMainButton[i].GetComponent<UIButton>().isEnabled = true;
            }
            iUI.ToChallenge();
            CommonData.GameBCTeach = true;
            UmengSdk.GetEvent("TRAINING_SHOP");
        }
        else if (CommonData.FeedTeach)
        {
            // Feed hands on to Ride, Ride to Human and Human to CType, each time loading the next
            // template; Shop and CType end the chain.
            CommonData.FeedTeach = false;
            CommonData.RideTeach = true;
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachRideID);

            iUI.iMainButton[3].GetComponent<UIButton>().isEnabled = true;

            // Controller() is the singleton, so this shows the Ride template assigned just above
            // when this object is that instance.
            iUI.iUITeach.ShowTeachUI(Controller().iTeaching, UIStartTeach.TeachUI.Ride);
            UmengSdk.GetEvent("TRAINING_FEED");
        }
        else if (CommonData.RideTeach)
        {
            CommonData.RideTeach = false;
            CommonData.HumanTeach = true;
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachHumanID);
            UmengSdk.GetEvent("TRAINING_RIDE_FINISH");
        }
        else if (CommonData.HumanTeach)
        {
            CommonData.HumanTeach = false;
            CommonData.CTypeTeach = true;
            iTeaching = CommonData.GetTeachingTemplate(ConstData.TeachCTypeID);
            UmengSdk.GetEvent("TRAINING_HUMAN_FINISH");
        }
        else if (CommonData.CTypeTeach)
        {
            CommonData.CTypeTeach = false;
            iUI.iUITeachNew.CloseTeachUI();
            CommonData.GameBCTeach = true;
            CommonData.TeachFinishShowFB = true;
            UmengSdk.GetEvent("TRAINING_CTYPE_FINISH");
        }
        // Saves on every call, even when no tutorial flag was set.
        CommonData.Save(true, false, null);
    }
    //EditSave Turtorial Methods
    /***************************************/

    public static void PlayParticle(GameObject aPO, Vector3 aPos)
    {
        if (aPO == null)
            return;

        // Moves the object first, then plays it and all of its descendants.
        aPO.transform.position = aPos;
        PlayParticle(aPO);
    }

    public static void PlayParticle(GameObject aPO, bool aImme = false)
    {
        if (aPO == null) return;

        if (!aPO.activeSelf)
            aPO.SetActive(true);

        if (aPO.particleSystem != null)
        {
            // Restarts from the beginning when idle or when aImme forces it; otherwise Play is
            // called on the running system.
            if (!aPO.particleSystem.isPlaying || aImme)
            {
                if (aPO.particleSystem.isPlaying)
                    aPO.particleSystem.Stop();
                aPO.particleSystem.Play();
            }
            else
            {
                aPO.particleSystem.Play();
            }

            // While the game is paused by a time scale of 0, adds UnpauseParticleSystem once so
            // the effect is not frozen.
            if (Time.timeScale == 0)
            {
                if (aPO.GetComponent<UnpauseParticleSystem>() == null)
                    aPO.AddComponent<UnpauseParticleSystem>();
            }
        }
        // Recurses over every descendant, passing aImme down.
        for (int i = 0; i < aPO.transform.childCount; i++)
            PlayParticle(aPO.transform.GetChild(i).gameObject, aImme);
    }
    public static void PauseParticle(GameObject aPO, bool aSetUnActive = false)
    {
        if (aPO == null) return;

        if (aPO.particleSystem != null)
        {
            if (aPO.particleSystem.isPlaying)
                aPO.particleSystem.Pause();
        }
        for (int i = 0; i < aPO.transform.childCount; i++)
            PauseParticle(aPO.transform.GetChild(i).gameObject, aSetUnActive);
        // Children are paused before the parent is deactivated.
        if (aSetUnActive) aPO.SetActive(false);
    }
    public static void StopParticle(GameObject aPO, bool aSetUnActive = false)
    {
        if (aPO == null) return;

        if (aPO.particleSystem != null)
        {
            aPO.particleSystem.Stop();
        }
        for (int i = 0; i < aPO.transform.childCount; i++)
            StopParticle(aPO.transform.GetChild(i).gameObject, aSetUnActive);
        // As in PauseParticle, descendants are handled before the optional deactivation.
        if (aSetUnActive) aPO.SetActive(false);
    }

    IEnumerator LogIn()
    {
        WWWForm form = new WWWForm();

        // Missing stored credentials default to empty strings and are sent as they are.
        string userName = PlayerPrefs.GetString("USERNAME", string.Empty);
        string PWD = PlayerPrefs.GetString("PASSWORD", string.Empty);
        form.AddField("userName", userName);
        form.AddField("pwd", PWD);
        form.AddField("channel", string.Empty);

        WWW openNetwork = new WWW("http://gameserver.example/hwdd/login.do", form);

        yield return openNetwork;

        if (openNetwork.error == null && openNetwork.text != null)
        {
            signJson = new SignJson();
            signJson.ReadJson(LitJson.JsonMapper.ToObject(openNetwork.text));
            // When either stored credential was empty, the name and password returned by the
            // server are saved for later logins.
            if (userName == string.Empty || PWD == string.Empty)
            {
                PlayerPrefs.SetString("USERNAME", signJson.userName);
                PlayerPrefs.SetString("PASSWORD", signJson.pwd);
            }

            // The sign-in panel shows only when the server reports success and that sign-in is
            // possible.
            if (signJson.result && signJson.ifCanPunchIn)
            {
                NGUITools.SetActive(mSignIn.gameObject, true);
                mSignIn.SetUI(signJson);
                isShowFirstBuy = true;
            }
            else
            {
                isShowFirstBuy = false;
            }
        }
        else
        {
            // On a failed request isShowFirstBuy keeps its previous value.
            signJson = null;
        }

    }

    /// <summary>
    /// Set only by LogIn; false until a login reply arrives.
    /// </summary>
    public bool isShowFirstBuy;

    /// <summary>
    /// Indexes of iEMAC that PlayEffect takes by name; 13 is the button click.
    /// </summary>
    public class MusicEffects
    {
        /// <summary>
        /// 13 is the first index above the voice range, so PlayEffect sends it to the effect
        /// sources.
        /// </summary>
        public const int ButtonEffect_1 = 13;
    }
}
