/*
 * Drives the leaderboard screen of the start menu. Init places the side panels for the screen's
 * aspect ratio, builds a preview of the current rider under UIRunner (mounted on the current
 * dragon when one is chosen), highlights the tab matching iScope and empties the list. The tab
 * handlers and RankTime, RankDistance and RankNormal store a scope or category in static fields
 * and call SinaSdk.RankList. ShowRank then fills UIStartRankList from SinaSdk.myRankList and shows
 * the player's own place. Because cID and iScope are static, the last choice carries over to the
 * next Init.
 */
using UnityEngine;

public class UIStartRank : MonoBehaviour
{
    public UIStartRankList RankList;
    public GameObject ListLoadTip;

    public GameObject PanelLeft;
    public GameObject PanelRight;
    public GameObject ButtonRankFriend;
    public GameObject ButtonRankAttention;
    public GameObject ButtonRankWord;
    public GameObject ButtonInvite;
    public GameObject ButtonCTime;
    public GameObject ButtonCDistance;
    public GameObject ButtonCNormal;
    public GameObject ButtonCSelect;

    public UILabel Title;
    public UILabel Type;
    public UILabel Rank;
    public UILabel Score;

    public GameObject UIRunner;
    /// <summary>
    /// Rider model spawned by Init, kept so the next Init can destroy it before creating a new one.
    /// </summary>
    private GameObject iUIRole;
    /// <summary>
    /// Dragon model spawned by Init, or null when no dragon is chosen; when present the rider is
    /// parented under it.
    /// </summary>
    private GameObject tUID;

    private Rank rank = new Rank();
	
	void Start () 
    {
	}
	
	void Update () 
    {
	}

    /// <summary>
    /// Category sent to SinaSdk.RankList: RankTime sets 3, RankDistance 1 and RankNormal 0. It is
    /// static, so it survives reopening the screen, and tab switches resend the same category.
    /// </summary>
    public static int cID = 3;
    /// <summary>
    /// Scope sent with cID. Init reads it to pick the tab to highlight, so reopening the screen
    /// shows the last tab picked.
    /// </summary>
    public static int iScope = SinaSdk.rank_scope_attention;

    //------------------------------------------------------------------------

    public void Init()
    {
        // Width over height picks how far the two panels are pushed outward, with wider screens
        // getting larger offsets. Example: 1920x1080 gives 1.777, which falls in the <= 1.78 band,
        // so the panels move to -50 and 50; 1024x768 gives 1.333 and leaves both at 0.
        float iRate = (float)Screen.width * 1.0f / (float)Screen.height;
        if (iRate <= 1.35f)
        {
            PanelLeft.transform.localPosition = new Vector3(0, 0, 0);
            PanelRight.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (iRate <= 1.5f)
        {
            PanelLeft.transform.localPosition = new Vector3(-30, 0, 0);
            PanelRight.transform.localPosition = new Vector3(30, 0, 0);
        }
        else if (iRate <= 1.68f)
        {
            PanelLeft.transform.localPosition = new Vector3(-40, 0, 0);
            PanelRight.transform.localPosition = new Vector3(40, 0, 0);
        }
        else if (iRate <= 1.78f)
        {
            PanelLeft.transform.localPosition = new Vector3(-50, 0, 0);
            PanelRight.transform.localPosition = new Vector3(50, 0, 0);
        }
        else if (iRate <= 1.9f)
        {
            PanelLeft.transform.localPosition = new Vector3(-60, 0, 0);
            PanelRight.transform.localPosition = new Vector3(60, 0, 0);
        }
        else
        {
            PanelLeft.transform.localPosition = new Vector3(-70, 0, 0);
            PanelRight.transform.localPosition = new Vector3(70, 0, 0);
        }

        // During the CType tutorial, opening this screen shows the CTypeFinish teaching step;
        // StartGame and the To* handlers close it again.
        if(StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.CType)
        {
            StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.CTypeFinish);
        }

        ButtonRankFriend.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(135);
        ButtonRankAttention.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(134);
        ButtonRankWord.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(136);
        ButtonInvite.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(137);

        // The load tip stays visible until ShowRank hides it. Its text depends on login state, and
        // when the player is not logged in the own-rank label is blanked.
        NGUITools.SetActive(ListLoadTip, true); 

        if (CommonData.isLogin)
        {
            ListLoadTip.GetComponent<UILabel>().text = "正在获取排行榜";
            this.Rank.text = "正在获取排名...";
        }
        else
        {
            ListLoadTip.GetComponent<UILabel>().text = "登录新浪微博后能看排行榜哟";
            this.Rank.text = string.Empty;
        }

        // Models from a previous Init are destroyed first, so reopening the screen does not stack
        // copies under UIRunner.
        if(tUID != null)
        {
            Destroy(tUID);
        }
        // CurrDragon holds a zoo id, and a negative value means no dragon;
        // UIStartRide.SelectDragon sets -1 to dismount.
        if (CommonData.CurrDragon >= 0)
        {
            Dragon iDragon = CommonData.myZoo.GetDragon(CommonData.CurrDragon);
            // The prefab is chosen by the dragon's template ID, not by its zoo id.
            tUID = (GameObject)Instantiate(StartController.Controller().DragonPrefab[iDragon.DT.ID], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            
            tUID.transform.parent = UIRunner.transform;
            // SetLayer puts the model and all its children on UIRunner's layer, the same layer as
            // the rest of the preview.
            NGUITools.SetLayer(tUID, UIRunner.layer);
            tUID.transform.localScale = new Vector3(1f, 1f, 1f);
            tUID.transform.localPosition = new Vector3(0.0f, 0f, .0f);
            tUID.transform.localRotation = Quaternion.identity;
        }
        else
        {
            tUID = null;
        }

        if(iUIRole != null)
        {
            Destroy(iUIRole);
        }
        // The rider prefab is indexed by CommonData.CurrHuman, so that value must stay within
        // HumanPrefab's bounds.
        iUIRole = (GameObject)Instantiate(StartController.Controller().HumanPrefab[CommonData.CurrHuman], new Vector3(0f, 0f, 0f), Quaternion.identity);
        iUIRole.transform.parent = UIRunner.transform;
        iUIRole.transform.localScale = new Vector3(1f, 1f, 1f);
        NGUITools.SetLayer(iUIRole, UIRunner.layer);

        // With a dragon, the rider is moved onto the dragon's "daibiaoren" child, lifted 0.2 on Z,
        // tilted 90 degrees on X, and plays Ride. Without one it stays under UIRunner, turned 20
        // degrees, and plays Run0. These are the same rotations and clips UIStartRide.SetHuman
        // uses.
        if (tUID != null)
        {
            iUIRole.transform.parent = CommonData.FindInChild(tUID, "daibiaoren");
            iUIRole.transform.localPosition = new Vector3(0f, 0f, -0.2f);
            iUIRole.transform.localEulerAngles = new Vector3(90, 0, 0);

            iUIRole.animation.Play("Ride");
        }
        else
        {
            iUIRole.transform.localPosition = new Vector3(0f, 0f, 0f);
            iUIRole.transform.localEulerAngles = new Vector3(0, 20, 0);

            iUIRole.animation.Play("Run0");
        }

        // Each branch first resets all three tabs and then marks the one for iScope; any scope
        // other than attention or friend lights the world tab.
        if (iScope == SinaSdk.rank_scope_attention)
        {
            ResetButtonUI();
            ButtonRankAttention.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab1";
        }
        else if (iScope == SinaSdk.rank_scope_friend)
        {
            ResetButtonUI();
            ButtonRankFriend.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab1";
        }
        else
        {
            ResetButtonUI();
            ButtonRankWord.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab1";
        }
        
        // Rows from the last viewing are removed, and the list stays empty until ShowRank runs.
        RankList.ClearList();
    }

    public void ShowRank()
    {
        // SetRankList must come before Init, because Init runs Refresh, which walks the stored
        // array. The own-rank label shows myRank.order, or is blanked when myRank is null.
        NGUITools.SetActive(ListLoadTip, false);
        RankList.SetRankList(SinaSdk.myRankList.ToArray());
        RankList.SetList(1, UIGrid.Arrangement.Vertical);
        RankList.Init(RankList.gameObject, null);

        if(SinaSdk.myRank != null)
        {
            this.Rank.text = "当前排行:" + SinaSdk.myRank.order;
        }
        else
        {
            this.Rank.text = string.Empty;
        }
    }

    public void RankTime()
    {
        // RankTime, RankDistance and RankNormal each set cID, move the ButtonCSelect marker onto
        // the pressed button and re-request with the current iScope. They do not check login,
        // clear rows or show the load tip.
        cID = 3;

        ButtonCSelect.transform.localPosition = ButtonCTime.transform.localPosition;

        SinaSdk.RankList(cID, iScope);
    }

    public void RankDistance()
    {
        cID = 1;

        ButtonCSelect.transform.localPosition = ButtonCDistance.transform.localPosition;

        SinaSdk.RankList(cID, iScope);
    }

    public void RankNormal()
    {
        cID = 0;

        ButtonCSelect.transform.localPosition = ButtonCNormal.transform.localPosition;

        SinaSdk.RankList(cID, iScope);
    }

    //------------------------------------------------------------------------------------

    private void RankAttention()
    {
        // The three tab handlers share one pattern. When logged in, they store the scope, relight
        // the tab, show the load tip, clear old rows, request with the current cID and log an
        // analytics event. When not logged in, they open a login popup instead.
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.isLogin)
        {
            iScope = SinaSdk.rank_scope_attention;
            ResetButtonUI();
            ButtonRankAttention.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab1";

            NGUITools.SetActive(ListLoadTip, true); 
            RankList.ClearList();

            SinaSdk.RankList(cID, iScope);

            UmengSdk.GetEvent("RANK", "Attention");
        }
        else
        {
            // The fifth and sixth strings match the LoginSinaSure and LoginSinacancel methods of
            // this class, and gameObject is passed with them, so renaming those methods means
            // updating these strings in all three tab handlers.
            StartController.Controller().Pop.Pop(string.Empty, "要登录新浪微博后才能查看排行榜哟~", "去登陆", "下回吧", "LoginSinaSure", "LoginSinacancel", gameObject, false);
        }
    }

    private void RankFriend()
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.isLogin)
        {
            iScope = SinaSdk.rank_scope_friend;
            ResetButtonUI();
            ButtonRankFriend.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab1";

            NGUITools.SetActive(ListLoadTip, true);
            RankList.ClearList();

            SinaSdk.RankList(cID, iScope);

            UmengSdk.GetEvent("RANK", "Friend");
        }
        else
        {
            StartController.Controller().Pop.Pop(string.Empty, "要登录新浪微博后才能查看排行榜哟~", "去登陆", "下回吧", "LoginSinaSure", "LoginSinacancel", gameObject, false);
        }
    }

    private void RankWord()
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        if (CommonData.isLogin)
        {
            // The world tab uses rank_scope_all.
            iScope = SinaSdk.rank_scope_all;
            ResetButtonUI();
            ButtonRankWord.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab1";

            NGUITools.SetActive(ListLoadTip, true);
            RankList.ClearList();

            SinaSdk.RankList(cID, iScope);

            UmengSdk.GetEvent("RANK", "World");
        }
        else
        {
            StartController.Controller().Pop.Pop(string.Empty, "要登录新浪微博后才能查看排行榜哟~", "去登陆", "下回吧", "LoginSinaSure", "LoginSinacancel", gameObject, false);
        }
    }

    //------------------------------------------------------------------------------------

    private void ResetButtonUI()
    {
        // Sets every tab to the unselected sprite; callers then switch the chosen tab to
        // ui_rank_tab1.
        ButtonRankFriend.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab";
        ButtonRankAttention.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab";
        ButtonRankWord.GetComponentInChildren<UISprite>().spriteName = "ui_rank_tab";
    }

    //------------------------------------------------------------------------------------

    private void InvateFriend()
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        Debug.Log("Inviate");
    }

    private void LoginSinaSure()
    {
        // The popup is closed before the login starts.
        StartController.Controller().Pop.Close();

        SinaSdk.Login();
    }

    private void LoginSinacancel()
    {
        StartController.Controller().Pop.Close();
    }

    private void StartGame()
    {
        // The CType tutorial is ended before leaving for the game scene.
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.CType)
        {
            StartController.Controller().CloseTeaching();
        }

        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        StartController.Controller().LoadGameScene();

        // The analytics event name is the UM_Challenge_Type entry for CommonData.cType followed by
        // START_COUNT.
        UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "START_COUNT");
    }

    private void ToPlayer()
    {
        // Each To* handler switches screen and, during the CType tutorial, closes the teaching
        // overlay that Init opened.
        StartController.Controller().iUI.ToPlayer(false);
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.CType)
        {
            StartController.Controller().iUI.iUITeachNew.CloseTeachUI();
        }
    }

    private void ToRide()
    {
        StartController.Controller().iUI.ToRide(false);
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.CType)
        {
            StartController.Controller().iUI.iUITeachNew.CloseTeachUI();
        }
    }

    private void ToMission()
    {
        StartController.Controller().iUI.ToMission(true);
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.CType)
        {
            StartController.Controller().iUI.iUITeachNew.CloseTeachUI();
        }
    }

    private void ToAchievement()
    {
        // ToAchievement goes through ToMission with false, while ToMission passes true.
        StartController.Controller().iUI.ToMission(false);
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.CType)
        {
            StartController.Controller().iUI.iUITeachNew.CloseTeachUI();
        }
    }

    private void ToBack()
    {
        // Unlike the other navigation handlers, this one does not touch the tutorial overlay.
        StartController.Controller().iUI.ToChallenge();
    }
}
