/*
 * Runs the end-of-round screens: a relive prompt shown when the player fails, and a results panel
 * showing time or distance against a target, the money earned, a letter rank, and any missions and
 * achievements just completed. A finished round goes through Finish and then repeated CheckFinish
 * calls until a two-second tip expires. A failed round goes through Relive, and declining the
 * relive leads to the same ShowResult, which pauses the game, swaps panels, fills them in SetOver
 * and reports the round. Completed missions and achievements pop up one at a time through shared
 * index fields, and each popup's close callback advances to the next. Rebirth and double money are
 * paid for either with an item from the packet or through AliPay, whose success and failure
 * callbacks unlock the buttons again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameResult : MonoBehaviour 
{
	/// <summary>
	/// The relive and result panels; which one is active decides what Update does and what IsRelive
	/// and IsOver report.
	/// </summary>
	public GameObject iRelive;
	public GameObject iOver;

	public UILabel iReliveTitle;
	public UISprite iReliveDragIcon;
	public UILabel iReliveDragCount;
	/// <summary>
	/// Count of Launch_Reincarnation goods read in SetRelive; BtnReliveOK tests this cached value,
	/// so SetRelive must run before the OK button can be pressed.
	/// </summary>
	private int RebirthDragonCount;
	private int RebirthMoney;
	public UILabel iReliveTime;			
	public UILabel iReliveTip;
	public UILabel iReliveRun;
	public UILabel iReliveRunOffset;
	public UILabel iReliveMoney;
	public UILabel iReliveDragFragment;
	public UILabel iInfoTitle;
	public GameObject iBtnReliveOK;		
	public GameObject iBtnReliveCancel;	
	public Animation iReliveYiLong;

	public UILabel iTitle;
	public UILabel iOverRunTitle;
	public UILabel iOverRun;
	public UILabel iItemTitle;
	public UILabel iOverMoney;
	public UILabel iOverMoneyReward;
	public UILabel iOverDragFragment;
	public GameObject iOverDragonCount;
	public GameObject iOverSkillCount;
	public UIButton iBtnPathNext;

	public UILabel iMissionTitle;
	public UILabel iMission;

	public UISprite iScore;
	public UIButton iBtnReplay;

	//双倍金币
	public UIButton iBtnDoubleMoney;
    public UILabel iDoubleMoneyText;
	public UISprite iDoubleMoneyIcon;
	public GameObject iDoubleMoneyBg;
	/// <summary>
	/// Seconds accumulated by ChangeDSName; once the total reaches 0.2 the background sprite flips
	/// and the total restarts at zero.
	/// </summary>
	private float iDoubleMoneyBgInteval = 0f;
	/// <summary>
	/// While true, Update calls SetDoubleMoney every frame to count the money label up from
	/// oldMoney to doubleMoney.
	/// </summary>
	private bool showDoubleMoney = false;
	private int oldMoney;
	private int doubleMoney;
    public GameObject iOverParEffect;
    public GameObject iFinishParEffect;
    /// <summary>
    /// Seconds left before the results particle is stopped; set to 3 when the mission and
    /// achievement popups are exhausted.
    /// </summary>
    private float iOverParEffectShowTime;

    private GameObject tUID;
    private GameObject iUIRole;

    public UISprite iFinishTip;
	/// <summary>
	/// Countdown set to 2 by Finish and drained by CheckFinish before the results appear.
	/// </summary>
	private float iFinishTime;
	/// <summary>
	/// Set by Finish, read by SetOver and SetRoundInfo, and cleared in ShowResult so the next round
	/// starts unfinished.
	/// </summary>
	private bool isFinish;
	/// <summary>
	/// Completed mission IDs and the index of the one currently shown; CloseMission advances the
	/// index.
	/// </summary>
	private int[] iFMission;
	private int iFMissionCount;
	/// <summary>
	/// Completed achievement IDs and the index of the one currently shown; they are popped only
	/// after every mission popup.
	/// </summary>
	private int[] iFAchieve;
	private int iFAchieveCount;
	/// <summary>
	/// Shared analytics attributes: GetScore writes BRICK_PER and ITEM_PER, and SetOver adds the
	/// rest, sends them and clears the dictionary. GetScore must therefore run before the send.
	/// </summary>
	private Dictionary<string, string> UmengAtr = new Dictionary<string, string>();
	
	/// <summary>
	/// Rebirths bought with an item (D) and with real money (S) this round; reported and reset to
	/// zero at the end of SetOver.
	/// </summary>
	private int RebirthD;
	private int RebirthS;

	/// <summary>
	/// Seconds given to decide on a relive; Update shows (int)time + 1, so 9 is displayed as 10 and
	/// 0.4 as 1.
	/// </summary>
	private float iReTime = 9f;
	
	public SinaShowUI sinaShow;

	// Use this for initialization
	void Start () 
	{
		GameController.StopParticle(iFinishParEffect, false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(iRelive.activeSelf){
			// The countdown itself lives on GameController; this only displays it, rounded up by
			// truncating and adding one.
			iReliveTime.text = ((int)GameController.Controller().iReliveTime + 1) +string.Empty;
		}
		// Keeps the game paused for as long as the results panel is open, pausing again if
		// anything resumes it.
		if(iOver.activeSelf && !GameController.Controller().IsPause()){
			GameController.Controller().Pause();
		}
		if(showDoubleMoney){
			SetDoubleMoney();
		}
		if(iDoubleMoneyBg.activeSelf){
			ChangeDSName();
		}
	}

	public void Finish(){
		isFinish = true;
		// The guard stops repeated calls from restarting the two-second timer or showing the tip
		// over an open results panel.
		if(!iFinishTip.gameObject.activeSelf && !iOver.activeSelf){
			GameController.Controller().Pause();
			NGUITools.SetActive(iFinishTip.gameObject, true);
			// Mode 2 shows the time-up art with effect 15; every other mode shows the finish art
			// with effect 16.
			if(CommonData.cType == 2)
            {
                GameController.Controller().PlayEffect(15);
				iFinishTip.spriteName = "game_timeup";
			}else{
                GameController.Controller().PlayEffect(16);
				iFinishTip.spriteName = "game_finish";
            }
			iFinishTime = 2f;
		}
	}
	/// <summary>
	/// Counts down the 2 seconds that Finish set, by the delta passed in. At zero or below it hides
	/// the tip, stops the finish particle and opens the results.
	/// </summary>
	public void CheckFinish(float delta){
		iFinishTime -= delta;
		if(iFinishTime <= 0){
			NGUITools.SetActive(iFinishTip.gameObject,false);
            GameController.StopParticle(iFinishParEffect, false);
            ShowResult();
		}
	}

    private void FinishPlayParticle()
    {
        GameController.PlayParticle(iFinishParEffect, false);
    }
	
	/// <summary>
	/// Pauses and fills the relive panel, then starts the countdown on GameController at iReTime.
	/// </summary>
	public void Relive(){
		GameController.Controller().Pause();
		NGUITools.SetActive(iRelive, true);
		SetRelive();
		GameController.Controller().iReliveTime = iReTime;
	}
	
	public void SetRelive(){
		iBtnReliveCancel.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(1);

        // Below the target distance the tip names the gap. For example, MaxLength 5000 and RunDis
        // 3200 give 1800m. Past the target only the generic line is shown.
        if (CommonData.RunDis() <= CommonData.CurrSta().MaxLength)
        {
			int d = (int)Mathf.Abs(CommonData.CurrSta().MaxLength - CommonData.RunDis());
            iReliveTip.text = ConstData.GetLocalNewString(2) + CommonData.GetFormatNum(d) + "m" + ConstData.GetLocalNewString(3) + "\n" + ConstData.GetLocalNewString(4);
        }
        else if (CommonData.RunDis() > CommonData.CurrSta().MaxLength)
        {
            iReliveTip.text = ConstData.GetLocalNewString(4);
        }

		RebirthDragonCount = CommonData.GetMyPacket().OwnCount(-1, (int)GoodsTemplate.GoodsType.Launch_Reincarnation);
        // The item relive is offered only when one is owned and no rebirth has happened yet this
        // round; BtnReliveOK repeats this exact test.
        if (RebirthDragonCount > 0 && GameController.Controller().GetPlayer().RoundStatistics.Rebirth == 0)
        {
			iBtnReliveOK.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(5) + ConstData.GetLocalNewString(0);
        }
        else
        {
			iBtnReliveOK.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(0);
		}

		StartCoroutine(GameController.Controller().PlayAnimation(iReliveYiLong, "Idle", true,null));
	}
	
	/// <summary>
	/// Fills the results panel for the mode in CommonData.cType, sets up the double-money button,
	/// shows money and rank, and sends the round's analytics.
	/// </summary>
	public void SetOver(){
		if(GameController.Controller().iMic != null){
			GameController.Controller().iMic.Close();
		}
		GameController.Controller().PlayMusic(4);
		
		iTitle.text = ConstData.GetLocalString(17);
		
        // Replay stays disabled while RideTeach is set.
        if(CommonData.RideTeach)
            iBtnReplay.isEnabled = false;
        else
            iBtnReplay.isEnabled = true;

        // Mode 1 is timed: the label shows elapsed challenge time, and the next-path button
        // appears unless this is the last path.
        if (CommonData.cType == 1)
        {
			iOverRun.text = CommonData.GetFormatTime((int)GameController.Controller().GetChallengeTime());
            if (isFinish)
            {
                if ( CommonData.GetChallengePathID() < CommonData.GetPathDataCount()-1)
				{
                    NGUITools.SetActive(iBtnPathNext.gameObject, true);
                }

				// Challenge time is in milliseconds and MaxTime is in seconds. For example, 95000
				// ms against MaxTime 90 gives 95 ≥ 90, so a red "+" with d = 5000 is shown. Under
				// the target a green "−" is shown and the round is flagged as a record.
				if(GameController.Controller().GetChallengeTime() / 1000f >= CommonData.CurrSta().MaxTime[CommonData.GetChallengePathID()]){
					iOverRunTitle.text = ConstData.GetLocalString(18);
					int d =(int)Mathf.Abs(CommonData.CurrSta().MaxTime[CommonData.GetChallengePathID()] * 1000 - GameController.Controller().GetChallengeTime());
					iOverRun.text += " [FF3333]+" + CommonData.GetFormatTime(d) + "[-]";
				}else if(GameController.Controller().GetChallengeTime() / 1000f < CommonData.CurrSta().MaxTime[CommonData.GetChallengePathID()]){
					iOverRunTitle.text = ConstData.GetLocalString(19);
					int d =(int)Mathf.Abs(CommonData.CurrSta().MaxTime[CommonData.GetChallengePathID()] * 1000 - GameController.Controller().GetChallengeTime());
					iOverRun.text += " [99FF66]-" + CommonData.GetFormatTime(d) + "[-]";
					
					GameController.Controller().PlayEffect(11);
					GameController.Controller().GetPlayer().RoundStatistics.Record = 1;
				}
                PathData d1 = CommonData.GetPathData(CommonData.GetChallengePathID());
                UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+ "CLEAR", d1.Name + "_" + d1.ID);
            }
            else{
                // When the path was not finished, the next path is still offered if it lies within
                // the open path count and is not the last path.
                if (CommonData.GetChallengePathID() <= CommonData.GetOpenPathDataCoutn() && CommonData.GetChallengePathID() < CommonData.GetPathDataCount()-1)
				{
                    NGUITools.SetActive(iBtnPathNext.gameObject, true);
                }
                iOverRunTitle.text = ConstData.GetLocalString(18);
            }
		}
        else if (CommonData.cType == 2)
        {
			// Distance modes: at or below MaxLength the shortfall is shown in red; above it the
			// excess is shown in green and the round is flagged as a record.
			iOverRun.text = CommonData.GetFormatNum(CommonData.ShowRunDis()) + "m";
			if (CommonData.RunDis() <= CommonData.CurrSta().MaxLength)
			{
				iOverRunTitle.text = ConstData.GetLocalString(20);
				int d =(int)Mathf.Abs(CommonData.CurrSta().MaxLength - CommonData.RunDis());
				iOverRun.text += " [FF3333]-" + CommonData.GetFormatNum(d)+ "m[-]";
			}
			else if (CommonData.RunDis() > CommonData.CurrSta().MaxLength)
			{
				iOverRunTitle.text = ConstData.GetLocalString(19);
				int d =(int)Mathf.Abs(CommonData.CurrSta().MaxLength - CommonData.RunDis());
				iOverRun.text += " [99FF66]+" + CommonData.GetFormatNum(d)+ "m[-]";
				
				GameController.Controller().PlayEffect(11);
                GameController.Controller().GetPlayer().RoundStatistics.Record = 1;
			}
        }
        else
        {
			iOverRun.text = CommonData.GetFormatNum(CommonData.ShowRunDis()) + "m";
			if (CommonData.RunDis() <= CommonData.CurrSta().MaxLength)
			{
				iOverRunTitle.text = ConstData.GetLocalString(20);
				int d =(int)Mathf.Abs(CommonData.CurrSta().MaxLength - CommonData.RunDis());
				iOverRun.text += " [FF3333]-" + CommonData.GetFormatNum(d)+ "m[-]";
			}
			else if (CommonData.RunDis() > CommonData.CurrSta().MaxLength)
			{
				iOverRunTitle.text = ConstData.GetLocalString(19);
				int d =(int)Mathf.Abs(CommonData.CurrSta().MaxLength - CommonData.RunDis());
				iOverRun.text += " [99FF66]+" + CommonData.GetFormatNum(d)+ "m[-]";
				GameController.Controller().PlayEffect(11);
                GameController.Controller().GetPlayer().RoundStatistics.Record = 1;
			}
        }

        //双倍金币
		iBtnDoubleMoney.isEnabled = true;
        iDoubleMoneyText.text = "立刻使用双倍金币体验翻倍的感觉吧！";
		// Owning the double-money item shows its icon and shifts the button label 25 units right
		// to make room; otherwise the animated background loop is shown.
		int n = CommonData.GetMyPacket().OwnCount(ConstData.GoodsDoubleMoneyID);
		if(n>0){
			NGUITools.SetActive(iDoubleMoneyIcon.gameObject,true);
			iDoubleMoneyIcon.spriteName = "ui_double_money_3";
			NGUITools.SetActive(iDoubleMoneyBg,false);
			iBtnDoubleMoney.gameObject.GetComponentInChildren<UILabel>().transform.localPosition = new Vector3(25f,0,-1);
		}else{
			NGUITools.SetActive(iDoubleMoneyIcon.gameObject,false);
			NGUITools.SetActive(iDoubleMoneyBg,true);
			iBtnDoubleMoney.gameObject.GetComponentInChildren<UILabel>().transform.localPosition = new Vector3(0,0,-1);
		}
		// Restores the colour and scale that BtnDoubleMoney changes, so a replayed round starts
		// with a plain label.
		iOverMoney.color = Color.white;
		iOverMoney.transform.localScale = new Vector3(38,38,38);

		iItemTitle.text = ConstData.GetLocalString(21);
        // Shown money is (player money + reward) × (1 + MoneyPer), truncated. For example, (300 +
        // 200) × 1.2 = 600.
        int m = (int)((GameController.Controller().GetPlayer().Money + GameController.Controller().GetRewardMoney()) * (1+GameController.Controller().GetPlayer().MoneyPer));
		iOverMoney.text = CommonData.GetFormatNum(m);
        iOverMoneyReward.text = ConstData.GetLocalString(118) + "+" + CommonData.GetFormatNum(GameController.Controller().GetRewardMoney());
		iOverDragFragment.text =  CommonData.GetFormatNum(GameController.Controller().GetPlayer().RoundStatistics.Item[(int)Item.ITEM_TYPE.DRAGON_FRAGMENT]);
        SetMissionUI();
		
		// GetScore also writes the brick and item percentages into UmengAtr. Finished mode-1 paths
		// 1 to 5 override the rank with a fixed rank_3.
		iScore.spriteName = GetScore();
        if (CommonData.cType == 1 && CommonData.GetChallengePathID() >= 1 && CommonData.GetChallengePathID() <= 5 && isFinish)
        {
            iScore.spriteName = "game_rank_3";
		}
        // The particle is enabled but stopped here; it plays only once the mission and achievement
        // popups are done.
        if (iOverParEffect != null)
        {
			NGUITools.SetActive(iOverParEffect,true);
            GameController.StopParticle(iOverParEffect, false);
        }
		
		// Reports the text, voice and effect settings as separate enable or disable events.
		if(!CommonData.mMessage)
		{
			UmengSdk.GetEvent("SETTING_DISABLE_TEXT");
		}
		else if(CommonData.mMessage)
		{
			UmengSdk.GetEvent("SETTING_ENABLE_TEXT");
		}
		if (!CommonData.mVoice)
		{
			UmengSdk.GetEvent("SETTING_DISABLE_VOS");
		}
		else if (CommonData.mVoice)
		{
			UmengSdk.GetEvent("SETTING_ENABLE_VOS");
		}
		if (!CommonData.mEffect)
		{
			UmengSdk.GetEvent("SETTING_DISABLE_EFFECT");
		}
		else if (CommonData.mEffect)
		{
			UmengSdk.GetEvent("SETTING_ENABLE_EFFECT");
		}
        UmengAtr["DREAM"] = "" + GameController.Controller().GetPlayer().RoundStatistics.Dream;
		UmengAtr["RELIVE_S"] = "" + RebirthS;
		UmengAtr["RELIVE_D"] = "" + RebirthD;

		int bEat = GameController.Controller().GetPlayer().RoundStatistics.Brick[3];
        UmengAtr["FAIL_EAT"] = "" + bEat;
        // Finished rounds in modes 1 and 2 report no falls. Otherwise falls are rebirths + 1 minus
        // eaten bricks; for example, Rebirth 1 and Brick[3] 1 give 1.
        if ((CommonData.cType == 1 || CommonData.cType == 2) && isFinish)
			UmengAtr["FAIL_FALL"] = "0";
		else
            UmengAtr["FAIL_FALL"] = "" + (GameController.Controller().GetPlayer().RoundStatistics.Rebirth+1 - bEat);
		
        // NITRO is the sum of every ESpeed entry.
        int[] es = GameController.Controller().GetPlayer().RoundStatistics.ESpeed;
        int cc = 0;
        for (int e = 0; e < es.Length; e++)
        {
            cc += es[e];
        }
        UmengAtr["NITRO"] = "" + cc;

        // The dictionary is cleared after sending so the next round's attributes start empty.
        UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "OVER", UmengAtr);
        UmengAtr.Clear();
		
		RebirthS = 0;
		RebirthD = 0;
	}
	
	/// <summary>
	/// The order matters: SetOver reads isFinish, SetRoundInfo receives it, and only then is it
	/// cleared. The rank update sends the open path count in mode 1 and the shown distance
	/// otherwise.
	/// </summary>
	public void ShowResult(){
		if(!GameController.Controller().IsPause()){
			GameController.Controller().Pause();
		}
		NGUITools.SetActive(iRelive,false);
		NGUITools.SetActive(iOver,true);
		
		SetOver();
		GameController.Controller().SetRoundInfo(isFinish);
		isFinish = false;
        if (CommonData.cType == 1)
        {
            SinaSdk.UpdateRank(CommonData.GetOpenPathDataCoutn(), CommonData.cType);
        }
        else
        {
            // In distance modes the rank comparison flag is set only when the target distance was
            // beaten.
            if (CommonData.RunDis() > CommonData.CurrSta().MaxLength)
                SinaSdk.isCompareRank = true;
            else
                SinaSdk.isCompareRank = false;
            SinaSdk.UpdateRank(CommonData.ShowRunDis(), CommonData.cType);
        }
	}
	
	/// <summary>
	/// Shows missions first; CloseMission moves on to the achievements. With neither, it plays the
	/// results particle for 3 seconds.
	/// </summary>
	public void GetFinishMission(int[] aMissions, int[] aAchievements){
		SetMissionUI();
		if (aMissions != null && aMissions.Length > 0){
			iFMission = aMissions;
			iFMissionCount = 0;
			iFAchieve = aAchievements;
			PopMission();
		}else if (aAchievements != null && aAchievements.Length > 0){
			iFAchieve = aAchievements;
			iFAchieveCount = 0;
			PopAchieve();
		}else{
			GameController.PlayParticle(iOverParEffect, false);
			iOverParEffectShowTime = 3;
		}
	}
	/// <summary>
	/// Sharing just closes the popup and advances the chain in the same way.
	/// </summary>
	public void ShareMission(){
		CloseMission();
	}
    public void CloseMission()
    {
		// Closes popup 0, then shows the next mission, or starts the achievements, or plays the
		// particle when both lists are done.
		GameController.Controller().PopGain[0].Close();
		iFMissionCount++;
		if(iFMissionCount < iFMission.Length)
		{
			PopMission();
		}else if(iFAchieve != null && iFAchieve.Length > 0)
		{
			iFAchieveCount = 0;
			PopAchieve();
		}else{
			GameController.PlayParticle(iOverParEffect, false);
			iOverParEffectShowTime = 3;
		}
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
    private void PopMission()
    {
        // Rewards are granted as soon as the popup appears; SIID and Count are parallel arrays
        // read by the same index.
        MissionTemplate mt = CommonData.GetMyMissionManager().GetMission(iFMission[iFMissionCount]);
        string tMsg = ConstData.GetLocalString(28) + "[" + mt.Name + "]!";
        GameController.Controller().PopGain[0].Pop(ConstData.GetLocalString(29), tMsg, mt.myReward, "ShareMission", "CloseMission", gameObject,false);
        for(int i = 0; i < mt.myReward.SIID.Length; i ++)
		{
			ShopItem tSI = CommonData.myShop.GetItems(mt.myReward.SIID[i]);
			CommonData.myShop.GetItem(tSI, mt.myReward.Count[i]);
		}
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[11]);
    }
	public void ShareAchieve(){
		CloseAchieve();
	}
    /// <summary>
    /// Closes popup 1 and shows the next achievement; after the last one the results particle plays
    /// for 3 seconds.
    /// </summary>
    public void CloseAchieve()
    {
		GameController.Controller().PopGain[1].Close();
		iFAchieveCount++;
		if(iFAchieveCount < iFAchieve.Length)
		{
			PopAchieve();
		}else{
			GameController.PlayParticle(iOverParEffect, false);
			iOverParEffectShowTime = 3;
		}
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
    private void PopAchieve()
    {
        // Same as PopMission, but through popup slot 1, with achievement templates and their own
        // strings.
        MissionTemplate mt = CommonData.GetMyMissionManager().GetAchievement(iFAchieve[iFAchieveCount]);
        string tMsg = ConstData.GetLocalString(30) + "[" + mt.Name + "]!";
        GameController.Controller().PopGain[1].Pop(ConstData.GetLocalString(31), tMsg, mt.myReward, "ShareAchieve", "CloseAchieve", gameObject, false);
        for(int i = 0; i < mt.myReward.SIID.Length; i ++)
		{
			ShopItem tSI = CommonData.myShop.GetItems(mt.myReward.SIID[i]);
			CommonData.myShop.GetItem(tSI, mt.myReward.Count[i]);
		}
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[11]);
	}
    /// <summary>
    /// Drains the timer only while it is positive, so the particle is stopped once per chain and
    /// not every frame afterwards.
    /// </summary>
    public void CheckOverParEffectShowTime(float delta)
    {
        if (iOverParEffectShowTime > 0)
        {
            iOverParEffectShowTime -= delta;
            if (iOverParEffectShowTime <= 0)
            {
                GameController.StopParticle(iOverParEffect, false);
            }
        }
    }
	
	/// <summary>
	/// Declining goes straight to the results, and the relive countdown on GameController is
	/// zeroed.
	/// </summary>
	public void BtnReliveCancel(){
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[9]);
		ShowResult();
        GameController.Controller().iReliveTime = 0;
	}
	
	public void BtnReliveOK(){
		// The item path uses the same test as SetRelive. It consumes one item by the TID of the
		// first matching goods, rebirths and counts the rebirth in RebirthD.
		if(RebirthDragonCount > 0 && GameController.Controller().GetPlayer().RoundStatistics.Rebirth == 0){
			NGUITools.SetActive(iRelive, false);
			GameController.Controller().iReliveTime = 0;
			Goods[] tGA = CommonData.GetMyPacket().GetGoodsByType((int)GoodsTemplate.GoodsType.Launch_Reincarnation);
			CommonData.GetMyPacket().AddGoods(tGA[0].TID, -1);
			GameController.Controller().ToRebirth();
			
			GameController.Controller().PlayeVoice(GameController.Controller().iContinueEMAC[Random.Range(0, 4)]);
			RebirthD ++;
			UmengSdk.GetEvent("REBIRTH", "UseRD_" + RebirthD);
		}else{
            // The paid path marks a payment as pending and asks for confirmation; the price is
            // indexed by this round's rebirth count, so Rebirth 0 reads PAY_REBIRTH_PRICE[0].
            GameController.Controller().iReliveIsRMBPay = true;
            GameController.Controller().Pop.Pop("", "是否花费￥" + AliPay.PAY_REBIRTH_PRICE[(int)GameController.Controller().GetPlayer().RoundStatistics.Rebirth] + "复活?", "RebirthByRMBOK", "RebirthByRMBCancel", base.gameObject, false);
		}
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
    /// <summary>
    /// Starts payment and locks both relive buttons until RebirthByRMBPaySucess or
    /// RebirthByRMBPayFailed unlocks them.
    /// </summary>
    public void RebirthByRMBOK()
    {
        AliPay.Pay(AliPay.PAY_TYPE.Rebirth, (int)GameController.Controller().GetPlayer().RoundStatistics.Rebirth);
        iBtnReliveOK.GetComponent<UIButton>().isEnabled = false;
        iBtnReliveCancel.GetComponent<UIButton>().isEnabled = false;
    }
    public void RebirthByRMBCancel()
    {
        GameController.Controller().iReliveIsRMBPay = false;
    }
    /// <summary>
    /// Payment callback: unlocks the buttons, clears the pending flag, rebirths and counts the
    /// rebirth in RebirthS.
    /// </summary>
    public void RebirthByRMBPaySucess()
    {
        iBtnReliveOK.GetComponent<UIButton>().isEnabled = true;
        iBtnReliveCancel.GetComponent<UIButton>().isEnabled = true;

        NGUITools.SetActive(iRelive, false);
        GameController.Controller().iReliveIsRMBPay = false;
        GameController.Controller().iReliveTime = 0;
        GameController.Controller().ToRebirth();
        GameController.Controller().PlayeVoice(GameController.Controller().iContinueEMAC[Random.Range(0, 4)]);

        RebirthS++;
        UmengSdk.GetEvent("REBIRTH","UseRMB_" + RebirthS);
    }
    public void RebirthByRMBPayFailed()
    {
        GameController.Controller().iReliveIsRMBPay = false;
        iBtnReliveOK.GetComponent<UIButton>().isEnabled = true;
        iBtnReliveCancel.GetComponent<UIButton>().isEnabled = true;
    }

	/// <summary>
	/// With the item, consumes one, locks the button, starts the count-up animation and adds the
	/// base money again to the stored total, then saves. Without the item, starts an AliPay
	/// purchase, whose callbacks are the DoubleByRMB methods.
	/// </summary>
	public void BtnDoubleMoney()
    {
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
		int n = CommonData.GetMyPacket().OwnCount(ConstData.GoodsDoubleMoneyID);
		if(n>0){
            iDoubleMoneyText.text = "金币已经翻倍";
			CommonData.GetMyPacket().AddGoods(ConstData.GoodsDoubleMoneyID, -1);
			iBtnDoubleMoney.isEnabled = false;
			if(iDoubleMoneyIcon.gameObject.activeSelf){
				iDoubleMoneyIcon.spriteName = "ui_double_money_4";
			}
			if(iDoubleMoneyBg.activeSelf){
				NGUITools.SetActive(iDoubleMoneyBg,false);
			}
			// Commas are stripped so the formatted label parses back. For example, "1,200" becomes
			// 1200, and the target becomes 2400.
			oldMoney = int.Parse(iOverMoney.text.Replace(",",string.Empty));
			doubleMoney = oldMoney * 2;
			iOverMoney.color = Color.yellow;
			iOverMoney.transform.localScale = new Vector3(45f,45f,45f);
			showDoubleMoney = true;

			// The extra money is player money + reward without the MoneyPer bonus, so the stored
			// gain can differ from the doubled figure on screen.
			int m = CommonData.Money() + (GameController.Controller().GetPlayer().Money + GameController.Controller().GetRewardMoney());
			CommonData.SetMoney(m);
			CommonData.Save(true, false, null);
            UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "CONSUME", ("" + "金币翻倍_" + ConstData.GoodsDoubleMoneyID));
		}else{
            AliPay.Pay(AliPay.PAY_TYPE.DoubleMoney, 0);
		}
    }

    /// <summary>
    /// Payment callback that mirrors the item path but consumes no item and does not call Save
    /// here.
    /// </summary>
    public void DoubleByRMBPaySucess()
    {
        iDoubleMoneyText.text = "金币已经翻倍";
        iBtnDoubleMoney.isEnabled = false;
        if (iDoubleMoneyIcon.gameObject.activeSelf)
        {
            iDoubleMoneyIcon.spriteName = "ui_double_money_4";
        }
        if (iDoubleMoneyBg.activeSelf)
        {
            NGUITools.SetActive(iDoubleMoneyBg, false);
        }
        oldMoney = int.Parse(iOverMoney.text.Replace(",", string.Empty));
        doubleMoney = oldMoney * 2;
        iOverMoney.color = Color.yellow;
        iOverMoney.transform.localScale = new Vector3(45f, 45f, 45f);
        showDoubleMoney = true;

        int m = CommonData.Money() + (GameController.Controller().GetPlayer().Money + GameController.Controller().GetRewardMoney());
        CommonData.SetMoney(m);
        UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "CONSUME", ("" + "金币翻倍_" + ConstData.GoodsDoubleMoneyID + "_RMB"));
    }
    public void DoubleByRMBPayFailed()
    {
        iBtnDoubleMoney.isEnabled = true;
    }

	/// <summary>
	/// Each call adds fixedDeltaTime × 600. With a step of 0.02 that is 12 per call, so 600 to 1200
	/// takes 50 calls. The value is clamped at the target, where the animation stops and a single
	/// popup appears.
	/// </summary>
	private void SetDoubleMoney(){
		if(oldMoney < doubleMoney){
			oldMoney += (int)(Time.fixedDeltaTime * 600);
			if(oldMoney >= doubleMoney){
				oldMoney = doubleMoney;
				showDoubleMoney = false;
				GameController.Controller().Pop.Pop(string.Empty, "你获得的金币已经翻倍", string.Empty, this.gameObject, false);
			}
		}
		iOverMoney.text = CommonData.GetFormatNum(oldMoney);
	}

	/// <summary>
	/// Alternates the two loop sprites every 0.2 accumulated seconds; any other sprite name is left
	/// unchanged.
	/// </summary>
	public void ChangeDSName(){
		iDoubleMoneyBgInteval += Time.fixedDeltaTime;
		if(iDoubleMoneyBgInteval >= 0.2f){
			iDoubleMoneyBgInteval = 0;
			string s = iDoubleMoneyBg.GetComponent<UISprite>().spriteName;
			if(s.Equals("ui_double_money_loop2")){
				iDoubleMoneyBg.GetComponent<UISprite>().spriteName = "ui_double_money_loop1";
			}else if(s.Equals("ui_double_money_loop1")){
				iDoubleMoneyBg.GetComponent<UISprite>().spriteName = "ui_double_money_loop2";
			}
		}
	}

	public void ToStartRide(){
		GameController.Controller().ToStartRide();
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
	public void ToStartSkill(){
		GameController.Controller().ToStartSkill();
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
	public void ToStartLuckDraw(){
		GameController.Controller().ToStartLuckDraw();
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
	/// <summary>
	/// Moves to the next challenge path, then restarts through Replay.
	/// </summary>
	public void NextCPath(){
		CommonData.NextChallengePath();
		Replay();
	}
	public void Replay(){
		GameController.Controller().Replay();
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
		UmengSdk.GetEvent("GAME_REPLAY");
	}
	public void Back(){
		GameController.Controller().ToHome();
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
	
	public bool IsRelive(){
		return iRelive.activeSelf;
	}
	public bool IsOver(){
		return iOver.activeSelf;
	}
    /// <summary>
    /// Shows the first current mission's info, or a no-mission title with empty text when the list
    /// is null or empty.
    /// </summary>
    private void SetMissionUI()
    {
        if(CommonData.GetMyMissionManager().CurrMission() != null && CommonData.GetMyMissionManager().CurrMission().Length > 0)
        {
            iMissionTitle.text = ConstData.GetLocalString(116);
            iMission.text = CommonData.GetMyMissionManager().GetMission(CommonData.GetMyMissionManager().CurrMission()[0]).Info;
        }
        else
        {
            iMissionTitle.text = ConstData.GetLocalString(117);
            iMission.text = string.Empty;
        }
    }
	
	/// <summary>
	/// Builds a 0–4 rank from five parts: brick ratio × 80, item ratio × 60, ESpeed[1] capped at 15
	/// × 3, Dream × 5 and iBCUseCount × 5. Thresholds are 80, 55, 40 and 35. For example, 60%
	/// bricks (48) + 50% items (30) + ESpeed[1] 2 (6) = 84, which gives game_rank_4.
	/// </summary>
	public string GetScore()
    {
        float[] scores = new float[5];

        int[] tbs = GameController.Controller().GetPlayer().RoundStatistics.BrickBreak;
        int totleb = 0;
        for (int i = 0; i < tbs.Length; i++)
        {
            totleb += tbs[i];
        }

        // A zero count scores 0, which avoids a division by zero.
        if (PathFactory.GetInstance().iBrickCount == 0)
        {
            scores[0] = 0;
            UmengAtr["BRICK_PER"] = "0";
        }
        else
        {
            scores[0] = totleb * 1f / PathFactory.GetInstance().iBrickCount * 80;
            float r = (totleb * 1f / PathFactory.GetInstance().iBrickCount * 100);
            UmengAtr["BRICK_PER"] = r.ToString("F0") + "%";
        }

        int[] tis = GameController.Controller().GetPlayer().RoundStatistics.Item;
        int totli = 0;
        for (int i = 0; i < tis.Length; i++)
        {
            totli += tis[i];
        }
        
        if (PathFactory.GetInstance().iItemCount == 0)
        {
            scores[1] = 0;
            UmengAtr["ITEM_PER"] = "0";
        }
        else
        {
            scores[1] = totli * 1f / PathFactory.GetInstance().iItemCount * 60;
            float r1 = (totli * 1f / PathFactory.GetInstance().iItemCount * 100);
            UmengAtr["ITEM_PER"] = r1.ToString("F0") + "%";
        }

        // The cap limits this part to at most 45 points.
        int n = GameController.Controller().GetPlayer().RoundStatistics.ESpeed[1];
        if (n > 15)
        {
            n = 15;
        }
        scores[2] = n * 3;

        scores[3] = GameController.Controller().GetPlayer().RoundStatistics.Dream * 5;

        scores[4] = GameController.Controller().iUI.iBCUseCount * 5;

        float total = 0f;
        for (int i = 0; i < scores.Length; i++)
        {
            total += scores[i];
        }

        int rank = 0;
        if (total >= 80)
        {
            rank = 4;
        }
        else if (total >= 55 && total < 80)
        {
            rank = 3;
        }
        else if (total >= 40 && total < 55)
        {
            rank = 2;
        }
        else if (total >= 35 && total < 40)
        {
            rank = 1;
        }
        else if (total < 35)
        {
            rank = 0;
        }

        return "game_rank_" + rank;
    }

    public void SendWeiBo()
    {
        Debug.Log("SendWeibo");
    }
    private void LoginSinaSure()
    {
        GameController.Controller().Pop.Close();
        GameController.Controller().ToHome();
    }
    private void LoginSinacancel()
    {
        GameController.Controller().Pop.Close();
    }
    /// <summary>
    /// Waits for the end of the frame so the rendered screen can be read. It saves it as a PNG in
    /// persistentDataPath and passes that file to SinaSdk.SendWeiBo.
    /// </summary>
    IEnumerator GetCapture()
    {
        yield return new WaitForEndOfFrame();
        {
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
            byte[] imagebytes = tex.EncodeToPNG();
            // Compress runs after the PNG bytes were taken, so it does not change the saved image.
            tex.Compress(false);
           System.IO.File.WriteAllBytes(Application.persistentDataPath + "/screencapture.png" , imagebytes);
           SinaSdk.SendWeiBo(ConstData.GetLocalString(139), Application.persistentDataPath + "/screencapture.png");
        }

    }
}
