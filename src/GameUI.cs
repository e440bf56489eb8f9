/*
 * Drives the in-game HUD of a runner game. Each frame, Update reads the player Runner from
 * GameController, along with CommonData, and writes that state into NGUI widgets: lane-switch
 * marks, the energy bar, rush cooldown, distance or time records, money, the nitro bar, the speed
 * readout and two consumable item buttons. Input comes in two ways: through the gesture handlers
 * that Start subscribes, and through public button methods that check the tutorial state before
 * acting on the runner. Opening the buff-choice panel pauses the game and stops RefreshUI. Closing
 * it slides the panel away, then applies the chosen buffs and widens the energy bar.
 */
using System;
using UnityEngine;
public class GameUI : MonoBehaviour
{	
	//game ui
	public UILabel iLength;
	public UIBufferProgressBar iEnergyBar;
	public UIFingerGestures iFG;
	public GameObject[] iUIClick;
	public GameObject iUIBlow;
	public UISprite iUpMark;
	public UISprite iDownMark;
	public UIButton iBtnJump;
	public UIButton iBtnRush;
	public GameObject[] iSNoEnergy;
	public UISprite iRushCDFinish;
	public UISlider iRushCD;
	public UIButton iBtnPause;
	/// <summary>
	/// Set by ToRush and cleared by Refresh once the cooldown reaches zero, so the
	/// cooldown-finished animation plays once per rush.
	/// </summary>
	private bool isRushCD;
	public UILabel iMyMoney;
	public GameObject iRunDis;
	public UILabel iRunRecord;
	public UILabel iRunRecordAdd;
	public GameObject iTime;
	public GameObject iMoneyX2;
	public GameObject iPause;
	public GameObject iResult;
	public GameObject iNitroBar;
	public UILabel iNCount;
	public UISprite iNBackSliderBackBg;
	public UISlider iNBackSlider;
	public UISlider iNForeSlider;
	/// <summary>
	/// Last nitro count drawn. Start sets it to -1 so the first SetNitrobatColor call sees a change
	/// and sets the sprites; RefreshUI also reads it to decide whether the back slider shows
	/// charge.
	/// </summary>
	private int iNitroCount;
	public UISlider iDreamBar;
	public UISlider iHigh;
	public UISpeedSlider iSpeed;
	public UILabel iSpeedValue;
	/// <summary>
	/// oldSpeed and newSpeed are only working values for SetSpeedValue. The shown speed itself
	/// lives in the iSpeedValue label text.
	/// </summary>
	private float oldSpeed;
	private float newSpeed;
	/// <summary>
	/// Objects hidden while the buff-choice panel is open and shown again by CloseBuffChoiceAuto.
	/// </summary>
	public GameObject[] StartNotShow;
	public GameObject iGoodsFutou;
	public GameObject iGoodsShield;
	public GameObject iGoodsReincarnation;
	public GameObject[] iGoodsFutouIcon;
	public GameObject[] iGoodsShieldIcon;
	/// <summary>
	/// Set by UseFutou and UseShield. While true and the item is off cooldown, RefreshUI keeps the
	/// item icon pulsing instead of showing the idle marker.
	/// </summary>
	public bool useFutouActive;
	public bool useShieldActive;
	//buff choice
	public GameObject iBuffChoices;
	/// <summary>
	/// Countdown for the buff panel, decreased in CheckBuffChoice; on the call where it crosses
	/// zero, the panel slides out on its own.
	/// </summary>
	public float buffShowTime;
	//use fh
	public bool useFH;
	/// <summary>
	/// Recounted in CheckUseBuff as the number of selected buff slots, whatever their state.
	/// </summary>
	public int iBCUseCount;
	public MessageUI iMessage;
	/// <summary>
	/// Counts CheckSpeedMessage calls so that message 0 appears on every fifth call.
	/// </summary>
	private int iSpeedADTimes;
	public MessageSinaFriendUI iMessageSF;
	public UILabel iMissionName;
	public UIGameTeach iTeach;
	public UIGameBCTeach iTeachBC;
	public UIBlock iBlock;
	
	void Start ()
	{
		// -1 can never equal a real count, which forces the first nitro sprite update.
		iNitroCount = -1;
		for (int i=0;i<iUIClick.Length;i++) {
			iUIClick[i].GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(120);
		}
		iUIBlow.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(119);//blow
		iFG.swipeHandler += ToSwipe;
		iFG.clickHandler += ToClick;
		// Shows the info of the first current mission, or an empty label when there is none.
		if (CommonData.GetMyMissionManager().CurrMission()!=null && CommonData.GetMyMissionManager().CurrMission().Length>0) {
			iMissionName.text = CommonData.GetMyMissionManager().GetMission(CommonData.GetMyMissionManager().CurrMission()[0]).Info;
		} else {
			iMissionName.text = string.Empty;
		}
		// Challenge type 1 hides the reincarnation item for the whole run.
		if (CommonData.cType==1) {
			NGUITools.SetActive(iGoodsReincarnation,false);
		}
	}
	void Update ()
	{
		Refresh();
		// The HUD body is not refreshed while the buff panel covers the screen, but Refresh and
		// the milestone checks still run.
		if (!iBuffChoices.activeSelf) {
			RefreshUI();
		}
		CheckMessage();
		if (SinaSdk.myRankPreList!=null && SinaSdk.myRankPreList.Count>0) {
			CheckMessageSinaFriend();
		}
	}
	
	void OnGUI()
	{
	}
	
	/// <summary>
	/// Does nothing when there is no player. Switch marks follow the sign of IsSwitch: positive
	/// shows the up mark, negative the down mark, and zero or flying hides both.
	/// </summary>
	private void Refresh()
	{
		Runner aRunner = GameController.Controller().GetPlayer();
		if (aRunner!=null) {
			int aSwitch = aRunner.IsSwitch();
			if (aSwitch==0 || aRunner.IsFly()) {
				NGUITools.SetActive(iUpMark.gameObject,false);
				NGUITools.SetActive(iDownMark.gameObject,false);
			} else if (aSwitch>0) {
				// Effect 10 plays only on the frame a mark turns on, because the activeSelf check
				// fails on every later frame.
				if (!iUpMark.gameObject.activeSelf) {
					NGUITools.SetActive(iUpMark.gameObject,true);
					GameController.Controller().PlayEffect(10);
				}
				NGUITools.SetActive(iDownMark.gameObject,false);
			} else if (aSwitch<0) {
				NGUITools.SetActive(iUpMark.gameObject,false);
				if (!iDownMark.gameObject.activeSelf) {
					NGUITools.SetActive(iDownMark.gameObject,true);
					GameController.Controller().PlayEffect(10);
				}
			}
			// The energy bar takes the fraction of energy to its maximum.
			iEnergyBar.SetValue(aRunner.GetEnergy()/aRunner.GetEnergyMax());
			// The burn buff is checked before the energy buff, so with both active the bar uses
			// progressbar_fill1.
			if (aRunner.IsItemBuffer(Item.ITEM_TYPE.BRICK_BURN_BUFF)) {
				iEnergyBar.ProgressBar.GetComponent<UISlider>().foreground.GetComponent<UISprite>().spriteName = "progressbar_fill1";
			} else if (aRunner.IsItemBuffer(Item.ITEM_TYPE.BRICK_EN_BUFF)) {
				iEnergyBar.ProgressBar.GetComponent<UISlider>().foreground.GetComponent<UISprite>().spriteName = "progressbar_fill2";
			} else {
				iEnergyBar.ProgressBar.GetComponent<UISlider>().foreground.GetComponent<UISprite>().spriteName = "progressbar_fill";
			}
			if (aRunner.CurrRushCD()>0) {
				// Remaining cooldown as a fraction; for example, 1.5 left of a RushCD of 3 gives
				// 0.5.
				iRushCD.sliderValue = aRunner.CurrRushCD()/aRunner.RushCD;
			} else {
				iRushCD.sliderValue = 0;
				// During GameTeach the flag is not cleared, so the finish animation stays pending
				// until teaching ends.
				if (isRushCD && !CommonData.GameTeach) {
					NGUITools.SetActive(iRushCDFinish.gameObject,true);
					iRushCDFinish.GetComponent<TweenScale>().Reset();
					iRushCDFinish.GetComponent<TweenScale>().Toggle();
					iRushCDFinish.GetComponent<TweenAlpha>().Reset();
					iRushCDFinish.GetComponent<TweenAlpha>().Toggle();
					isRushCD = false;
				}
			}
			// Click prompts stay visible only while the runner is bound, matching ToClick, which
			// loosens only a bound runner.
			if (aRunner.IsBind()) {
				for (int i=0;i<iUIClick.Length;i++) {
					NGUITools.SetActive(iUIClick[i],true);
				}
			} else {
				for (int i=0;i<iUIClick.Length;i++) {
					NGUITools.SetActive(iUIClick[i],false);
				}
			}
			NGUITools.SetActive(iUIBlow,false);
		}
	}
	public void CloseRushCDFinish()
	{
		NGUITools.SetActive(iRushCDFinish.gameObject,false);
	}
	/// <summary>
	/// During teaching, only the Jump or JumpTwo step accepts this input; it closes that step and
	/// then jumps, and every other step ignores the press. The jump is then recorded in the input
	/// recorder and plays effect 5, but only when unpaused.
	/// </summary>
	public void ToJump()
	{
		if (GameController.Controller().IsTeaching()) {
			if (!(GameController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.Jump || GameController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.JumpTwo)) {
				return;
			}
			GameController.Controller().CloseTeaching();
		}
		Runner aRunner = GameController.Controller().GetPlayer();
		if (aRunner!=null && !GameController.Controller().IsPause()) {
			GameController.Controller().SetInputRecoder(InputRecoder.InputType.Jump);
			aRunner.ToJump(true);
			GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[5]);
		}
	}
	
	/// <summary>
	/// Same gating as ToJump, but for the Rush teaching step. Arming isRushCD is what lets Refresh
	/// announce the end of this rush's cooldown.
	/// </summary>
	public void ToRush()
	{
		if (GameController.Controller().IsTeaching()) {
			if (GameController.Controller().iTeaching.Type!=TeachingTemplate.TeachingType.Rush) {
				return;
			}
			GameController.Controller().CloseTeaching();
		}
		Runner aRunner = GameController.Controller().GetPlayer();
		if (aRunner!=null && !GameController.Controller().IsPause()) {
			GameController.Controller().SetInputRecoder(InputRecoder.InputType.Rush);
			aRunner.ToRush();
			isRushCD = true;
			GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[0]);
		}
	}
	
	/// <summary>
	/// The swipe direction must equal the runner's IsSwitch sign, so only a swipe toward the side
	/// that offers a switch counts. While GameTeach is set, the swipe is also ignored unless the
	/// open teaching step is Switch.
	/// </summary>
	public void ToSwipe(int aDirect)
	{
		Runner aRunner = GameController.Controller().GetPlayer();
		if (CommonData.GameTeach) {
			if (!GameController.Controller().IsTeaching() || GameController.Controller().iTeaching.Type!=TeachingTemplate.TeachingType.Switch || aDirect!=aRunner.IsSwitch()) {
				return;
			}
			GameController.Controller().CloseTeaching();
		}
		if (aDirect==aRunner.IsSwitch()) {
			GameController.Controller().SetInputRecoder(InputRecoder.InputType.Swith);
			aRunner.ToSwitch(aRunner.SwithDeep());
			// Integer Random.Range excludes its upper bound, so this picks cheer 0 to 3, and the
			// message line picks 55 or 56.
			int ss = UnityEngine.Random.Range(0,4);
			GameController.Controller().PlayeVoice(GameController.Controller().iCheerEMAC[ss]);
			GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[8]);
			GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[UnityEngine.Random.Range(55,57)]);
		}
	}

	public void ToClick()
	{
		Runner aRunner = GameController.Controller().GetPlayer();
		if (aRunner!=null && aRunner.IsBind()) {
			aRunner.ToLoosen();
		}
	}
	/// <summary>
	/// Challenge types 0 and 3 show distance without a timer, type 1 shows time in the distance
	/// slot, and type 2 shows distance plus a timer. iRunRecordAdd being active marks that the
	/// record has not been beaten yet.
	/// </summary>
	private void RefreshUI()
	{
		if (CommonData.cType==0 || CommonData.cType==3) {
			if (iTime.activeSelf) {
				NGUITools.SetActive(iTime,false);
			}
			if (CommonData.ShowRunDis() <= CommonData.CurrSta().MaxLength) {
				iRunRecord.text = CommonData.GetFormatNum(CommonData.CurrSta().MaxLength)+"m";
				if (!NGUITools.GetActive(iRunRecordAdd.gameObject)) {
					NGUITools.SetActive(iRunRecordAdd.gameObject,true);
				}
				iRunRecordAdd.text = string.Empty;
			} else {
				// This copies the distance label before it is rewritten further down, so the
				// record label lags the distance by one frame.
				iRunRecord.text = iRunDis.GetComponentInChildren<UILabel>().text;
				// Turning iRunRecordAdd off on the first frame past the record makes message 17
				// appear only once per run.
				if (NGUITools.GetActive(iRunRecordAdd.gameObject)) {
					NGUITools.SetActive(iRunRecordAdd.gameObject,false);
					//record++
					iMessage.ShowMessage(ConstData.Message[17]);//you smashed your own record
				}
			}
		} else if (CommonData.cType==1) {
			if (iRunDis.activeSelf) {
				// Done once: the timer takes over the distance label's position, and the distance
				// label is hidden.
				iTime.transform.localPosition = iRunDis.transform.localPosition;
				NGUITools.SetActive(iRunDis,false);
			}
			// MaxTime is multiplied by 1000 to compare with GetChallengeTime, so 45.5 is compared
			// as 45500; the record label then uses the same ×1000 value.
			if (GameController.Controller().GetChallengeTime() <= CommonData.CurrSta().MaxTime[CommonData.GetChallengePathID()]*1000) {
				iRunRecord.text = CommonData.GetFormatTime((int)(CommonData.CurrSta().MaxTime[CommonData.GetChallengePathID()]*1000));
				if (!NGUITools.GetActive(iRunRecordAdd.gameObject)) {
					NGUITools.SetActive(iRunRecordAdd.gameObject,true);
				}
				iRunRecordAdd.text = string.Empty;
			} else {
				iRunRecord.text = iTime.GetComponentInChildren<UILabel>().text;
				NGUITools.SetActive(iRunRecordAdd.gameObject,false);
			}
		} else if (CommonData.cType==2) {
			if (!iTime.activeSelf) {
				NGUITools.SetActive(iTime,true);
			}
			if (CommonData.ShowRunDis() <= CommonData.CurrSta().MaxLength) {
				iRunRecord.text = CommonData.GetFormatNum(CommonData.CurrSta().MaxLength)+"m";
				if (!NGUITools.GetActive(iRunRecordAdd.gameObject)) {
					NGUITools.SetActive(iRunRecordAdd.gameObject,true);
				}
				iRunRecordAdd.text = string.Empty;
			} else {
				iRunRecord.text = iRunDis.GetComponentInChildren<UILabel>().text;
				if (NGUITools.GetActive(iRunRecordAdd.gameObject)) {
					NGUITools.SetActive(iRunRecordAdd.gameObject,false);
					//record++
					iMessage.ShowMessage(ConstData.Message[17]);//you smashed your own record
				}
			}
		}
		//runDis
		if (iRunDis.activeSelf) {
			iRunDis.GetComponentInChildren<UILabel>().text = CommonData.GetFormatNum(CommonData.ShowRunDis())+"m";
		}
		//time
		if (iTime.activeSelf) {
			iTime.GetComponentInChildren<UILabel>().text = CommonData.GetFormatTime((int)GameController.Controller().GetChallengeTime());
		}
		Runner aRunner = GameController.Controller().GetPlayer();
		if (aRunner!=null) {
			//my money
			iMyMoney.text = CommonData.GetFormatNum(aRunner.ShowMoney());
			if (aRunner.IsItemBuffer(Item.ITEM_TYPE.X2MARK)) {
				NGUITools.SetActive(iMoneyX2,true);
			} else {
				NGUITools.SetActive(iMoneyX2,false);
			}
			//es effect
			if (aRunner.CurrentESTime()>0) {
				iNForeSlider.sliderValue = 1;
				iNBackSlider.sliderValue = aRunner.CurrentESTime()/aRunner.ESTime;
				if (iNitroBar.GetComponent<TweenPosition>()==null) {
					TweenPosition aTP = iNitroBar.AddComponent<TweenPosition>();
					aTP.from = new Vector3(-52,-160,0);
					aTP.to = new Vector3(-60,-150,0);
					aTP.style = UITweener.Style.Loop;
					aTP.duration = 0.1f;
					if (iNitroBar.GetComponent<TweenScale>()!=null) {
						GameObject.DestroyObject(iNitroBar.GetComponent<TweenScale>());
					}
				}
				if (iSpeedValue.gameObject.GetComponent<TweenPosition>()==null) {
					TweenPosition aTP2 = iSpeedValue.gameObject.AddComponent<TweenPosition>();
					aTP2.from = new Vector3(-3,19,0);
					aTP2.to = new Vector3(3,15,0);
					aTP2.style = UITweener.Style.Loop;
					aTP2.duration = 0.1f;
				}
			} else {
				iNForeSlider.sliderValue = 0;
				// At the maximum count, SetNitrobatColor pins the back slider to full, so charge
				// is not drawn over it.
				if (iNitroCount<(int)GameController.Controller().GetPlayer().ESCountMax) {
					iNBackSlider.sliderValue = aRunner.GetESValue()/aRunner.ESValueMax;
				}
				// Unity defers destruction to the end of the frame, so the pulse check below still
				// sees this TweenPosition and adds the pulse only on the next frame.
				if (iNitroBar.GetComponent<TweenPosition>()!=null) {
					GameObject.DestroyObject(iNitroBar.GetComponent<TweenPosition>());
				}
				if (iSpeedValue.gameObject.GetComponent<TweenPosition>()!=null) {
					GameObject.DestroyObject(iSpeedValue.gameObject.GetComponent<TweenPosition>());
				}
			}
			SetNitrobatColor();
			iNCount.text = "x"+(int)aRunner.GetESCount();
			if (aRunner.GetESCount()>=1) {
				// Pulses the bar while at least one charge is stored and no shake is running.
				if (iNitroBar.GetComponent<TweenScale>()==null && iNitroBar.GetComponent<TweenPosition>()==null) {
					TweenScale aSC = iNitroBar.AddComponent<TweenScale>();
					aSC.from = new Vector3(1,1,1);
					aSC.to = new Vector3(1.2f,1.2f,1);
					aSC.duration = 0.4f;
					aSC.style = UITweener.Style.PingPong;
				}
			} else {
				if (iNitroBar.GetComponent<TweenScale>()!=null) {
					GameObject.DestroyObject(iNitroBar.GetComponent<TweenScale>());
				}
			}
			// While dream mode runs, the gauge shows the remaining time. Otherwise it shows charge
			// against DreamMax plus the DREAM item's bonus.
			if (aRunner.CurrentDream()>0) {
				iSpeed.sliderValue = aRunner.CurrentDream()/aRunner.DreamTime;
			} else {
				float aDreamMax = aRunner.DreamMax+CommonData.GetItemTemplate((int)Item.ITEM_TYPE.DREAM).BA.Dream;
				iSpeed.sliderValue = aRunner.GetDreamValue()/aDreamMax;
			}
			if (GameController.Controller().GetPlayer().CurrentESTime()>0) {
				// The readout is x velocity scaled by the zoo template speed. During nitro, a
				// random jitter bounded by iESAcc+1 is added.
				SetSpeedValue((aRunner.gameObject.rigidbody.velocity.x*CommonData.GetZooTemplate().BAG.Speed+UnityEngine.Random.Range(0,GameController.Controller().GetPlayer().iESAcc+1)));
			} else {
				SetSpeedValue((aRunner.gameObject.rigidbody.velocity.x*CommonData.GetZooTemplate().BAG.Speed));
			}
			
			// CD
			float aMax = aRunner.BaseSpeedMax + aRunner.ESpeed * aRunner.ESCountMax;
			// Below RushConsume, the button is disabled and the no-energy marker shown. With
			// enough energy, the button is enabled only once the cooldown is over.
			if (aRunner.GetEnergy() < aRunner.RushConsume) {
				if (iBtnRush.isEnabled) {
					iBtnRush.isEnabled = false;
				}
				if (!iSNoEnergy[1].activeSelf) {
					NGUITools.SetActive(iSNoEnergy[1],true);
				}
			} else if (aRunner.GetEnergy() >= aRunner.RushConsume) {
				if (iSNoEnergy[1].activeSelf) {
					NGUITools.SetActive(iSNoEnergy[1],false);
				}
				if (aRunner.CurrRushCD()<=0 && !iBtnRush.isEnabled) {
					iBtnRush.isEnabled = true;
				} else if (aRunner.CurrRushCD()>0 && iBtnRush.isEnabled) {
					iBtnRush.isEnabled = false;
				}
			}
			
			//goods
			int insCount = CommonData.GetMyPacket().OwnCount(-1,(int)GoodsTemplate.GoodsType.Launch_Futou);
			int reCount = CommonData.GetMyPacket().OwnCount(-1,(int)GoodsTemplate.GoodsType.Launch_Shield);
			iGoodsFutou.GetComponentInChildren<UILabel>().text = string.Empty+insCount;
			iGoodsShield.GetComponentInChildren<UILabel>().text = string.Empty+reCount;
			if (insCount>0) {
				NGUITools.SetActive(iGoodsFutouIcon[2],false);
				if (GameController.Controller().iFutouCDTime>0) {
					iGoodsFutou.GetComponentInChildren<UISlider>().sliderValue = GameController.Controller().iFutouCDTime/CommonData.GetMyPacket().GetGoodsByType((int)GoodsTemplate.GoodsType.Launch_Futou)[0].TT.CDTime;
					iGoodsFutou.GetComponent<BoxCollider>().enabled = false;
					iGoodsFutouIcon[0].GetComponent<TweenScale>().enabled = false;
					NGUITools.SetActive(iGoodsFutouIcon[1],false);
				} else {
					iGoodsFutou.GetComponentInChildren<UISlider>().sliderValue = 0;
					iGoodsFutou.GetComponent<BoxCollider>().enabled = true;
					if (useFutouActive) {
						iGoodsFutouIcon[0].GetComponent<TweenScale>().enabled = true;
						NGUITools.SetActive(iGoodsFutouIcon[1],false);
					} else {
						iGoodsFutouIcon[0].GetComponent<TweenScale>().enabled = false;
						iGoodsFutouIcon[0].transform.localScale = iGoodsFutouIcon[0].GetComponent<TweenScale>().from;
						NGUITools.SetActive(iGoodsFutouIcon[1],true);
					}
				}
			} else {
				iGoodsFutou.GetComponentInChildren<UISlider>().sliderValue = 1;
				iGoodsFutou.GetComponent<BoxCollider>().enabled = true;
				iGoodsFutouIcon[0].GetComponent<TweenScale>().enabled = false;
				iGoodsFutouIcon[0].transform.localScale = iGoodsFutouIcon[0].GetComponent<TweenScale>().from;
				NGUITools.SetActive(iGoodsFutouIcon[1],true);
			}
			if (reCount>0) {
				NGUITools.SetActive(iGoodsShieldIcon[2],false);
				// Same flow as the Futou branch, driven by iHudunCDTime and useShieldActive.
				if (GameController.Controller().iHudunCDTime>0) {
					iGoodsShield.GetComponentInChildren<UISlider>().sliderValue = GameController.Controller().iHudunCDTime/CommonData.GetMyPacket().GetGoodsByType((int)GoodsTemplate.GoodsType.Launch_Shield)[0].TT.CDTime;
					iGoodsShield.GetComponent<BoxCollider>().enabled = false;
					iGoodsShieldIcon[0].GetComponent<TweenScale>().enabled = false;
					NGUITools.SetActive(iGoodsShieldIcon[1],false);
				} else {
					iGoodsShield.GetComponentInChildren<UISlider>().sliderValue = 0;
					iGoodsShield.GetComponent<BoxCollider>().enabled = true;
					if (useShieldActive) {
						iGoodsShieldIcon[0].GetComponent<TweenScale>().enabled = true;
						NGUITools.SetActive(iGoodsShieldIcon[1],false);
					} else {
						iGoodsShieldIcon[0].GetComponent<TweenScale>().enabled = false;
						iGoodsShieldIcon[0].transform.localScale = iGoodsShieldIcon[0].GetComponent<TweenScale>().from;
						NGUITools.SetActive(iGoodsShieldIcon[1],true);
					}
				}
			} else {
				iGoodsShield.GetComponentInChildren<UISlider>().sliderValue = 1;
				iGoodsShield.GetComponent<BoxCollider>().enabled = true;
				iGoodsShieldIcon[0].GetComponent<TweenScale>().enabled = false;
				iGoodsShieldIcon[0].transform.localScale = iGoodsShieldIcon[0].GetComponent<TweenScale>().from;
				NGUITools.SetActive(iGoodsShieldIcon[1],true);
			}
		}
	}
	
	/// <summary>
	/// Eases the shown speed toward the target by at most fixedDeltaTime*200 per call. With
	/// fixedDeltaTime 0.02 that is 4 per call, so label 100 and target 110 show 104, then 108, then
	/// 110. The label must hold numeric text for float.Parse.
	/// </summary>
	private void SetSpeedValue(float speed) {
		oldSpeed = float.Parse(iSpeedValue.text);
		newSpeed = speed;
		if (oldSpeed<newSpeed) {
			oldSpeed = oldSpeed + Time.fixedDeltaTime*200;
			if (oldSpeed>=newSpeed) {
				oldSpeed = newSpeed;
			}
			iSpeedValue.text = (int)oldSpeed+string.Empty;
		}
		if (oldSpeed>newSpeed) {
			oldSpeed = oldSpeed - Time.fixedDeltaTime*200;
			if (oldSpeed<=newSpeed) {
				oldSpeed = newSpeed;
			}
			iSpeedValue.text = (int)oldSpeed+string.Empty;
		}
	}
	
	/// <summary>
	/// Acts only when the nitro count changes. The back background shows the previous level's fill
	/// and the foreground the current one; for example, count 2 gives fill_1 behind fill_2. Count 0
	/// uses the fore sprite behind fill_0. At ESCountMax, fill_5 is used and the slider is pinned
	/// full.
	/// </summary>
	public void SetNitrobatColor()
	{
		if (GameController.Controller().GetPlayer()!=null) {
			int nc = (int)GameController.Controller().GetPlayer().GetESCount();
			if (iNitroCount!=nc) {
				iNitroCount = nc;
				if (iNitroCount>0) {
					iNBackSliderBackBg.spriteName = "game_nitrobat_fill_"+(iNitroCount-1);
				} else {
					iNBackSliderBackBg.spriteName = "game_nitrobat_fore";
				}
				iNBackSlider.foreground.GetComponent<UISprite>().spriteName = "game_nitrobat_fill_"+iNitroCount;
				if (iNitroCount==(int)GameController.Controller().GetPlayer().ESCountMax) {
					iNBackSlider.foreground.GetComponent<UISprite>().spriteName = "game_nitrobat_fill_5";
					iNBackSlider.sliderValue = 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the start-hidden HUD, opens and initialises the panel, then pauses the game. Closing
	/// it goes through CloseBuffChoice or the CheckBuffChoice timeout.
	/// </summary>
	public void SetBuffChoice()
	{
		for (int i=0;i<StartNotShow.Length;i++) {
			NGUITools.SetActive(StartNotShow[i],false);
		}
		NGUITools.SetActive(iBuffChoices,true);
		iBuffChoices.GetComponent<UIGameChoice>().Init();
		GameController.Controller().Pause();
	}
	
	public void CheckBuffChoice(float aDelta)
	{
		// Stops counting while Time.timeScale is 0, so the timer freezes during a pause. The slide
		// tween it adds keeps the default duration.
		if (buffShowTime>0 && Time.timeScale!=0) {
			buffShowTime-=aDelta;
			if (buffShowTime<=0) {
				TweenPosition aTween = iBuffChoices.GetComponent<UIGameChoice>().iChoices.AddComponent<TweenPosition>();
				aTween.from = new Vector3(0,-90,0);
				aTween.to = new Vector3(-1000,-90,0);
				// NGUI calls callWhenFinished by name on eventReceiver through SendMessage, which
				// is why a private method works here. Renaming CloseBuffChoiceAuto would break it
				// without any compile error.
				aTween.eventReceiver = gameObject;
				aTween.callWhenFinished = "CloseBuffChoiceAuto";
			}
		}
	}
	
	public void CloseBuffChoice()
	{
		TweenPosition aTween = iBuffChoices.GetComponent<UIGameChoice>().iChoices.AddComponent<TweenPosition>();
		aTween.from = new Vector3(0,-90,0);
		aTween.to = new Vector3(-1000,-90,0);
		aTween.duration = 0.8f;
		aTween.eventReceiver = gameObject;
		aTween.callWhenFinished = "CloseBuffChoiceAuto";
	}
	
	/// <summary>
	/// Restores the HUD, hides the reincarnation item, then applies the selections.
	/// </summary>
	private void CloseBuffChoiceAuto()
	{
		NGUITools.SetActive(iBuffChoices,false);
		for (int i=0;i<StartNotShow.Length;i++) {
			NGUITools.SetActive(StartNotShow[i],true);
		}
		NGUITools.SetActive(iGoodsReincarnation,false);
		CheckUseBuff();
	}
	
	/// <summary>
	/// Buff state 0 consumes one owned goods, and state 1 consumes a free use; both apply the
	/// attribute at once. State 2 is a purchase: goods of types 0 to 2, and the double-money goods,
	/// are stored as one owned item, while others apply immediately. Each case logs a USE or BUY
	/// analytics event.
	/// </summary>
	private void CheckUseBuff()
	{
		UIGameChoice aUIGC = iBuffChoices.GetComponent<UIGameChoice>();
		iBCUseCount = 0;
		for (int i=0;i<aUIGC.buffSelect.Length;i++) {
			if (aUIGC.buffSelect[i]) {
				iBCUseCount++;
				if (aUIGC.GetBuffState(i)==0) {
					CommonData.GetMyPacket().AddGoods(aUIGC.GetBuffTID(i),-1);
					GameController.Controller().GetPlayer().AddAttribute(CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).BA,true);
					UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"USE",CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).Name+"_"+aUIGC.GetBuffTID(i));
				} else if (aUIGC.GetBuffState(i)==1) {
					CommonData.GetMyPacket().AddGoodsFreeCount(aUIGC.GetBuffTID(i),-1);
					GameController.Controller().GetPlayer().AddAttribute(CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).BA,true);
					UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"USE",CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).Name+"_"+aUIGC.GetBuffTID(i));
				} else if (aUIGC.GetBuffState(i)==2) {
					if (CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).Type==0 || CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).Type==1 || CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).Type==2 || CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).ID==ConstData.GoodsDoubleMoneyID) {
						CommonData.GetMyPacket().SetGoods(aUIGC.GetBuffTID(i),1);
					} else {
						GameController.Controller().GetPlayer().AddAttribute(CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).BA,true);
					}
					UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"BUY",CommonData.GetGoodsTemplate(aUIGC.GetBuffTID(i)).Name+"_"+aUIGC.GetBuffTID(i));
				}
			}
		}
		HumanTemplate aTT = CommonData.GetHumanTemplate(CommonData.CurrHuman);
		// Widens the energy bar in proportion to the player's EnergyMax over the human template's
		// base, capped at 2. For example, 150 over 100 gives 1.5, and 250 over 100 gives 2. The
		// scale multiplies the current sizes, so each call compounds.
		float aSCALE = GameController.Controller().GetPlayer().GetEnergyMax()/aTT.BA.EnergyMax;
		if (aSCALE>2) {
			aSCALE = 2;
		}
		UISprite[] aSPR = iEnergyBar.GetComponentsInChildren<UISprite>();
		for (int i=0;i<aSPR.Length;i++) {
			aSPR[i].transform.localScale = new Vector3(aSPR[i].transform.localScale.x*aSCALE,aSPR[i].transform.localScale.y,aSPR[i].transform.localScale.z);
		}
		UISlider[] aSLD = iEnergyBar.GetComponentsInChildren<UISlider>();
		for (int i=0;i<aSLD.Length;i++) {
			aSLD[i].fullSize = new Vector2(aSLD[i].fullSize.x*aSCALE,aSLD[i].fullSize.y);
		}
		CommonData.Save(false,true,this);
	}
	
	/// <summary>
	/// Ignored during teaching. With goods owned, it only marks the item active for RefreshUI and
	/// logs the use. With none owned, it pauses and starts purchase 0, and the game resumes in
	/// GameFSByRMBSucess or GameFSByRMBFaild.
	/// </summary>
	private void UseFutou()
	{
		if (!GameController.Controller().IsTeaching()) {
			Goods[] aGoodsArr = CommonData.GetMyPacket().GetGoodsByType((int)GoodsTemplate.GoodsType.Launch_Futou);
			if (aGoodsArr.Length>0 && aGoodsArr[0].Count>0) {
				useFutouActive = true;
				UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"USE",aGoodsArr[0].TT.Name+"_"+aGoodsArr[0].TT.ID);
			} else {
				GameController.Controller().Pause();
				AliPay.Pay(AliPay.PAY_TYPE.GameFSBuy,0);
			}
		}
	}
	
	/// <summary>
	/// Not blocked by teaching; during the BuffChoice teaching step it shows teach page 3. With
	/// goods owned, it also opens the shield effect; otherwise it starts purchase 1.
	/// </summary>
	private void UseShield()
	{
		if (CommonData.GameBCTeach && GameController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.BuffChoice) {
			GameController.Controller().iUI.iTeachBC.ShowTeachUI(3);
		}
		Goods[] aGoodsArr = CommonData.GetMyPacket().GetGoodsByType((int)GoodsTemplate.GoodsType.Launch_Shield);
		if (aGoodsArr.Length>0 && aGoodsArr[0].Count>0) {
			useShieldActive = true;
			GameController.Controller().GetPlayer().OpenShieldEffect();
			UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"USE",aGoodsArr[0].TT.Name+"_"+aGoodsArr[0].TT.ID);
		} else {
			GameController.Controller().Pause();
			AliPay.Pay(AliPay.PAY_TYPE.GameFSBuy,1);
		}
	}
	
	/// <summary>
	/// Index 0 grants the Futou goods and any other index the shield goods, matching the indexes
	/// passed to AliPay.Pay. The game resumes afterwards.
	/// </summary>
	public void GameFSByRMBSucess(int index)
	{
		GoodsTemplate aGT = null;
		if (index==0) {
			CommonData.GetMyPacket().SetGoods(ConstData.GoodsFutouID,1);
			aGT = CommonData.GetGoodsTemplate(ConstData.GoodsFutouID);
		} else {
			CommonData.GetMyPacket().SetGoods(ConstData.GoodsShieldID,1);
			aGT = CommonData.GetGoodsTemplate(ConstData.GoodsShieldID);
		}
		UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"BUY",aGT.Name+"_"+aGT.ID+"_RMB");
		GameController.Controller().Resume(0.1f);
	}
	
	/// <summary>
	/// Resumes the game without granting anything.
	/// </summary>
	public void GameFSByRMBFaild()
	{
		GameController.Controller().Resume(0.1f);
	}
	
	/// <summary>
	/// Blocked during teaching. Otherwise it pauses and opens the pause panel.
	/// </summary>
	public void GamePause()
	{
		if (GameController.Controller().IsTeaching()) {
			return;
		}
		GameController.Controller().Pause();
		NGUITools.SetActive(iPause.GetComponent<UIGamePause>().iPause,true);
		iPause.GetComponent<UIGamePause>().SetPauseUI();
		GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
	}
	
	/// <summary>
	/// During teaching, only the ESpeed step lets nitro fire.
	/// </summary>
	private void ReleaseNitro()
	{
		if (GameController.Controller().IsTeaching()) {
			if (GameController.Controller().iTeaching.Type!=TeachingTemplate.TeachingType.ESpeed) {
				return;
			}
			GameController.Controller().CloseTeaching();
		}
		GameController.Controller().GetPlayer().ExceedSpeed();
	}
	
	public void CheckSpeedMessage()
	{
		iSpeedADTimes++;
		if (iSpeedADTimes>=5) {
			iMessage.ShowMessage(ConstData.Message[0]);
			iSpeedADTimes = 0;
		}
		// Each window is open, so a speed of exactly 17 matches none, and the message repeats on
		// every call while the speed stays inside a window.
		if (GameController.Controller().GetPlayer().CurrentSpeed>16 && GameController.Controller().GetPlayer().CurrentSpeed<17) {
			iMessage.ShowMessage(ConstData.Message[1]);
		}
		if (GameController.Controller().GetPlayer().CurrentSpeed>20 && GameController.Controller().GetPlayer().CurrentSpeed<21) {
			iMessage.ShowMessage(ConstData.Message[2]);
		}
		if (GameController.Controller().GetPlayer().CurrentSpeed>24 && GameController.Controller().GetPlayer().CurrentSpeed<25) {
			iMessage.ShowMessage(ConstData.Message[3]);
		}
		if (GameController.Controller().GetPlayer().CurrentSpeed>29 && GameController.Controller().GetPlayer().CurrentSpeed<30) {
			iMessage.ShowMessage(ConstData.Message[4]);
		}
	}
	
	private void CheckMessage()
	{
		// Called every frame, so a message shows on each frame the distance sits in its window.
		// The windows widen with distance, for example 1 unit wide at 1000 and 10 units at 10000.
		if (CommonData.RunDis()>99.9 && CommonData.RunDis()<100) {
			iMessage.ShowMessage(ConstData.Message[5]);
		}
		if (CommonData.RunDis()>500 && CommonData.RunDis()<500.3) {
			iMessage.ShowMessage(ConstData.Message[6]);
		}
		if (CommonData.RunDis()>1000 && CommonData.RunDis()<1001) {
			iMessage.ShowMessage(ConstData.Message[7]);
		}
		if (CommonData.RunDis()>2000 && CommonData.RunDis()<2002) {
			iMessage.ShowMessage(ConstData.Message[8]);
		}
		if (CommonData.RunDis()>3000 && CommonData.RunDis()<3003) {
			iMessage.ShowMessage(ConstData.Message[9]);
		}
		if (CommonData.RunDis()>4000 && CommonData.RunDis()<4004) {
			iMessage.ShowMessage(ConstData.Message[10]);
		}
		if (CommonData.RunDis()>5000 && CommonData.RunDis()<5005) {
			iMessage.ShowMessage(ConstData.Message[11]);
		}
		if (CommonData.RunDis()>6000 && CommonData.RunDis()<6006) {
			iMessage.ShowMessage(ConstData.Message[12]);
		}
		if (CommonData.RunDis()>7000 && CommonData.RunDis()<7007) {
			iMessage.ShowMessage(ConstData.Message[13]);
		}
		if (CommonData.RunDis()>8000 && CommonData.RunDis()<8008) {
			iMessage.ShowMessage(ConstData.Message[14]);
		}
		if (CommonData.RunDis()>9000 && CommonData.RunDis()<9009) {
			iMessage.ShowMessage(ConstData.Message[15]);
		}
		if (CommonData.RunDis()>10000 && CommonData.RunDis()<10010) {
			iMessage.ShowMessage(ConstData.Message[16]);
		}
	}
	
	/// <summary>
	/// Shows a friend's entry while the displayed distance is within [score, score+5). The break
	/// runs after entry 21 is handled, so at most 22 entries are checked. Scores must parse as
	/// numbers.
	/// </summary>
	private void CheckMessageSinaFriend()
	{
		for (int i=0;i<SinaSdk.myRankPreList.Count;i++) {
			float aScore = float.Parse(SinaSdk.myRankPreList[i].score);
			if (CommonData.ShowRunDis()>=aScore && CommonData.ShowRunDis()<(aScore+5)) {
				iMessageSF.ShowMessage(SinaSdk.myRankPreList[i]);
			}
			if (i>20) {
				break;
			}
		}
	}
}
