/*
 * Drives the player character of a side-scrolling runner as a state machine over RunnerState,
 * moving a rigidbody along +x and switching lanes along z. FixedUpdate regenerates energy, sets
 * the velocity for the current state from raycasts against colliders tagged "ground", and enforces
 * the height ceiling and the death line. Update counts down the rush, cooldown, exceed-speed,
 * acceleration, death, buff, dream, fly, switch, bind and rebirth timers. Every change of iState
 * goes through SetState, which applies the entry physics, effects and animation, then the exit
 * handling of the previous state. Init or Reset must run before the first Update, since InitData
 * creates the buff list and statistics object used there and in the trigger handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Runner : MonoBehaviour
{
	/// <summary>
	/// ExceedRun is not assigned anywhere in this class, and Fall has empty branches in SetState
	/// and CheckGround.
	/// </summary>
	public enum RunnerState { Run, ExceedRun, Jump, Drop, Fall, Rush, Fly, Switch, Bind, Death, Rebirth };
	/// <summary>
	/// Holds the default Run until Init calls SetState(Drop); it is assigned only at the end of
	/// SetState.
	/// </summary>
	RunnerState iState;
	
	int iMoney;
	int iMoneyFalse;
	int iMoneyDouble;
	int iMoneyNegative;
	int iMoneyNegativeDouble;
	/// <summary>
	/// With this starting value the Money getter yields |1709-1709|/2 = 0 before any set.
	/// </summary>
	int iMoneyNDOffset = 1709;
		
	int iHpMax;
	int iHp;
	float iEnergyMax;
	float iEnergy;
	
	float iSwitchTime;
	int iSwitchDirect;
	float iSDT;
	float iSDC;
	/// <summary>
	/// A landing with vertical velocity below this value makes SetState(Run) flag a drop-roll
	/// animation.
	/// </summary>
	int iDropRollSpeed = -17;

	
	/// <summary>
	/// Current lane depth (z). Switch moves it toward iSDT, and iSDC holds the z of the last switch
	/// zone entered.
	/// </summary>
	float iDeep;
	/// <summary>
	/// Seconds left before GameController.Death is called; zero means Death is called at once by
	/// SetState(Death).
	/// </summary>
	float iDeathTime;
		
	
	#region Common
	/// <summary>
	/// The getter reads only iMoneyNDOffset. For example, setting 10 stores -20 + 1709 = 1689, and
	/// |1689 - 1709| / 2 gives back 10. Because negative values are clamped first, the result is
	/// never below zero.
	/// </summary>
	public int Money 
	{
		get
		{
			return Mathf.Abs(iMoneyNDOffset-1709)/2;
		}
		set
		{
			if (value < 0)
			{
				value = 0;
			}
			// The other fields are plain multiples of the clamped value; iMoneyFalse is the one
			// ShowMoney returns.
			iMoneyNegativeDouble = -value*2;
			iMoneyNDOffset = iMoneyNegativeDouble + 1709;
			iMoneyNegative = -value;
			iMoneyDouble = value*2;
			iMoneyFalse = value;
			iMoney = value;
		}
	}
	#endregion
			
	
	#region Role	
	
	/// <summary>
	/// Returns the copy set equal to the clamped value in the Money setter, so it matches the Money
	/// getter.
	/// </summary>
	public int ShowMoney()
	{
		return iMoneyFalse;
	}
	
	/// <summary>
	/// Picks one speed in priority order: fly, then dream, then exceed speed, then normal. For
	/// example, NormalSpeed 8, ESpeed 2 and iESAcc 3 give 8 + 3*2 = 14 while iESTime is positive.
	/// </summary>
	public float CurrentSpeed {
		get
		{
			if (iFlyTime > 0)
			{
				return FlySpeed;
			}
			if (iDreamTime > 0)
			{
				return DreamSpeed;
			}
			else if (iESTime>0)
			{
				return NormalSpeed + iESAcc*ESpeed;
			}
			return NormalSpeed;
		}
	}
	
	/// <summary>
	/// Setting clamps into [BaseSpeed, BaseSpeedMax]. The lower bound is checked first, so if
	/// BaseSpeed exceeds BaseSpeedMax the result is BaseSpeed.
	/// </summary>
	public float NormalSpeed
	{
		get
		{
			return iSpeed;
		}
		set
		{
			if (value < BaseSpeed)
			{
				iSpeed = BaseSpeed;
			}
			else if (value > BaseSpeedMax)
			{
				iSpeed = BaseSpeedMax;
			}
			else
			{
				iSpeed = value;
			}
		}
	}
	
	public float EnergyRecover;
	
	public float FlySpeed;
	public float FlyTime;
	/// <summary>
	/// Fly countdown, set to FlyTime on entering Fly. While positive, CurrentSpeed uses FlySpeed
	/// and IsFly is true.
	/// </summary>
	float iFlyTime;
	public float DreamSpeed;
	public float DreamTime;
	public float DreamMax;
	/// <summary>
	/// Dream gauge; once it reaches DreamMax, Dream starts a dream of DreamTime seconds tracked by
	/// iDreamTime.
	/// </summary>
	float iDreamValue;
	float iDreamTime;
	
	public float JumpSpeed;
	public float JumpTwoConsume;
	int iJumpCountMax;
	int iJumpCount;
	/// <summary>
	/// Set by JumpTwo and cleared on Run, Rush, Fly, Bind, Death and Rebirth. It gates floating and
	/// the JumpTwo animations.
	/// </summary>
	bool iIsJumpTwo;
	public float FloatConsume;
	bool iFloating;
	/// <summary>
	/// Upward force applied each physics step while floating in Drop. It is zero when not floating.
	/// </summary>
	float iFloatingForce;
	
	public float RushSpeed;
	public float RushTime;
	/// <summary>
	/// Remaining rush seconds, counted down in Update; iRushCDTime is the cooldown that blocks the
	/// next rush.
	/// </summary>
	float iRushTime;
	public float RushConsume;
	public float RushCD;
	float iRushCDTime;
	
	public float ESpeed;
	/// <summary>
	/// Exceed-speed gauge. Overflow past ESValueMax turns into stored charges in iESCount.
	/// ExceedSpeed spends a charge for ESTime seconds (iESTime) and raises the stacked level
	/// iESAcc.
	/// </summary>
	float iESValue;
	public float ESValueMax;
	float iESCount;
	public float ESBaseCount;
	public float ESCountMax;
	public float ESTime;
	float iESTime;
	public int iESAcc;
	
	public float BaseSpeed;
	public float BaseSpeedMax;
	public float BaseAcceleration;
	public float BaseAD;
	public float BindTime;
	public float LoosenTime;
	float iBindTime;
	/// <summary>
	/// iBindTime counts down the bind. iBindLTime counts up and is used to apply the brick's
	/// attribute once per whole second.
	/// </summary>
	float iBindLTime;
	GameObject iBindBrick;
	
	public float MoneyPer;
	
	/// <summary>
	/// iSpeed backs NormalSpeed. iOP is the x position at the last acceleration check. iCurrAD is
	/// the distance still to travel before the next speed increase.
	/// </summary>
	float iSpeed;
	float iOP;
	float iCurrAD;
		
	
	/// <summary>
	/// Timed buffs, with at most one entry per type because AddItemBuffer refreshes an existing
	/// type. It stays null until InitData.
	/// </summary>
	List<ItemBuffer> iItemBuffer;	
	
	public GameObject iUIRole;
	public GameObject iUIDragon;
	public GameObject iUIFly;
	
	public BoxCollider iRC;
	
	public bool IsCollider;
	
	/// <summary>
	/// Set on a hard landing and cleared once SetAnimation plays DropRoll.
	/// </summary>
	bool iDropRoll;
		
	public GameObject iUIFlyPrefab;
	public GameObject iUIShadow;
	public GameObject iUIRunEffect;
	public GameObject iUIRushEffect;
	public GameObject iUIJumpEffect;
	public GameObject iUISwitchEffect;
	public GameObject iUIESEffect;
	
	public GameObject iUIDreamEffect;
	
	public GameObject iUIHitEffect;
	public GameObject iUIGasEffect;
	public GameObject iUIPoisonEffect;
	public GameObject iUIHeavyEffect;
	public GameObject iUIBurnEffect;
	
	public GameObject iUILoseEffect;
	public GameObject iUILineEffect;
	public GameObject iUIMoneyEffect;
	public GameObject iUIItemEffect;
	public GameObject iUIShieldEffect;
	/// <summary>
	/// SmoothDamp velocity shared by both shield shrink animations.
	/// </summary>
	public float iUISEV;
	/// <summary>
	/// True while the controller-provided shield effect is shown; it makes Update run
	/// ShowGoodsShieldEffect every frame.
	/// </summary>
	bool iUseGoodsShield;
	public GameObject iUIMagnetEffect;
	public GameObject iUIBreakEffect;
	public GameObject iUIHealEffect;
	#endregion
			
	/// <summary>
	/// Countdown to the rider's next random idle clip while mounted and running.
	/// </summary>
	float RideRandomTime;
	public string[] RideRandom;
	
	
	/// <summary>
	/// Size of the runner's box. It sets ray lengths, the trigger size and model offsets, and grows
	/// by 0.7 in x and y when a dragon mount is first created.
	/// </summary>
	public Vector3 Range = new Vector3(2,2,2);

	/// <summary>
	/// UpMax is the height ceiling and the target height for Fly and Rebirth; falling below DownMax
	/// kills the runner.
	/// </summary>
	public float UpMax;
	public float DownMax;
	
	public Statistics RoundStatistics;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Runs in this order each physics step: energy regeneration, state velocity and transitions
	/// from raycasts, clamping to the ceiling, then the death line check.
	/// </summary>
	void FixedUpdate()
	{
		Recover();
		
		CheckGround();
	
		CheckUpLine();
		
		CheckDownLine();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// UpdateAnimation runs on even frames only, while its ride timer subtracts a single
		// frame's Time.deltaTime.
		if (Time.frameCount%2 == 0)
		{
			UpdateAnimation();
		}
		
		// 巡场速度
		if (iRushTime>0 && iState == Runner.RunnerState.Rush)
		{
			iRushTime -= Time.deltaTime;
			
			// When the rush ends, the runner lands in Run if ground is under it and otherwise
			// falls in Drop.
			if (iRushTime <= 0)
			{
				RaycastHit iHit;
				if (IsGrounded(out iHit))
				{
					SetState(Runner.RunnerState.Run,iHit);
				}
				else
				{
					SetState(Runner.RunnerState.Drop,iHit);
				}
			}
		}
		// 巡场速度cd
		if (iRushCDTime > 0)
		{
			iRushCDTime -= Time.deltaTime;
			
			if (iRushCDTime < 0)
			{
				iRushCDTime = 0;
			}
		}
		
		// 涨速
		if (iESTime > 0)
		{
			iESTime -= Time.deltaTime;
			
			if (iESTime <= 0)
			{
				OffExceedSpeed();
				
				GameController.Controller().StopEffectLoop();
			}
		}	
		// 加速度
		if (iCurrAD >= 0 && NormalSpeed < BaseSpeedMax)
		{
			iCurrAD -= (transform.position.x - iOP);
			iOP = transform.position.x;
						
			if (iCurrAD <= 0)
			{
				NormalSpeed += BaseAcceleration;
				iCurrAD = BaseAD;
				
				GameController.Controller().iUI.CheckSpeedMessage();
				
				if (NormalSpeed > BaseSpeedMax)
				{
					NormalSpeed = BaseSpeedMax;
				}
			}
		}
				
		
		
		// 死亡
		if (iDeathTime > 0 && iState == Runner.RunnerState.Death)
		{
			iDeathTime -= Time.deltaTime;
			
			if (iDeathTime <= 0)
			{
				iDeathTime = 0;
				GameController.Controller().Death();
			}
		}
				
		
		// Per-frame timers for buffs and the timed states. Each helper checks its own state, so
		// only the active one acts.
		CheckBuffer();
		Dream();
		Fly();
		Switch();
		Bind();
		
		Rebirth();
		
		if(iUseGoodsShield)
		{
			ShowGoodsShieldEffect();
		}
	}
	#region Common
	/// <summary>
	/// Replaces every tunable with the base attribute values and refills energy. Speed,
	/// Acceleration and AD that are zero or negative fall back to 1. SetESValue may turn a large
	/// starting gauge into charges. NormalSpeed itself is only reset later, by InitData.
	/// </summary>
	public void SetAttribute(BaseAttribute aBA)
	{
		SetEnergyMax(aBA.EnergyMax);
		SetEnergy(aBA.EnergyMax);
		EnergyRecover = aBA.EnergyRecover;
		
		
		if (aBA.Speed > 0)
		{
			BaseSpeed = aBA.Speed;
		}
		else
		{
			BaseSpeed = 1;
		}
		
		BaseSpeedMax = aBA.SpeedMax;
		
		if (aBA.Acceleration > 0)
		{
			BaseAcceleration = aBA.Acceleration;
		}
		else
		{
			BaseAcceleration = 1;
		}
		if (aBA.AD > 0)
		{
			BaseAD = aBA.AD;
		}
		else
		{
			BaseAD = 1;
		}

		JumpSpeed = aBA.Jump;
		
		JumpTwoConsume = aBA.JumpConsume;
		// Floating drain per second, fixed here rather than read from aBA.
		FloatConsume = 200;
		
		RushSpeed = aBA.Rush;
		RushTime = aBA.RushTime;
		RushCD = aBA.RushCD;
		RushConsume = aBA.RushConsuem;
		
		ESTime = aBA.ESTime;
		ESCountMax = aBA.ESCountMax;
		ESValueMax = aBA.ESMax;
		ESpeed = aBA.ESpeed;
		ESBaseCount = aBA.ESCount;
		SetESValue(aBA.ES);
		
		FlySpeed = aBA.Fly;
		FlyTime = aBA.FlyTime;
		
		DreamSpeed = aBA.DreamSpeed;
		DreamMax = aBA.DreamMax;
		SetDreamValue(aBA.Dream);
		DreamTime = aBA.DreamTime;
		
		BindTime = aBA.BindTime;
		LoosenTime = aBA.LoosenTime;
		
		MoneyPer = aBA.MoneyPer;
	}
	/// <summary>
	/// Adds a delta to every tunable. With aRT true (during a run), speed goes to the clamped
	/// NormalSpeed and money is credited. With aRT false, speed goes to BaseSpeed, no money is
	/// credited, and the dream delta is always applied.
	/// </summary>
	public void AddAttribute(BaseAttribute aBA, bool aRT = true)
	{
		SetEnergyMax(GetEnergyMax() + aBA.EnergyMax);
		SetEnergy(GetEnergy() + aBA.Energy);
		EnergyRecover = EnergyRecover + aBA.EnergyRecover;	
		
		if (aRT)
		{
			NormalSpeed += aBA.Speed;
		}
		else
		{
			BaseSpeed += aBA.Speed;
		}
		
		BaseSpeedMax += aBA.SpeedMax;
		
		BaseAcceleration += aBA.Acceleration;
		BaseAD += aBA.AD;
		
		JumpSpeed += aBA.Jump;
		
		JumpTwoConsume += aBA.JumpConsume;

		RushSpeed += aBA.Rush;
		RushTime += aBA.RushTime;
		RushCD += aBA.RushCD;
		RushConsume += aBA.RushConsuem;
		
		ESTime += aBA.ESTime;
		ESCountMax += aBA.ESCountMax;
		ESValueMax += aBA.ESMax;
		ESpeed += aBA.ESpeed;
		ESBaseCount += aBA.ESCount;
		// Gauge gains are applied only while no exceed speed is active.
		if (CurrentESTime() <= 0)
		{
			SetESValue(GetESValue() + aBA.ES);
		}
		
		FlySpeed += aBA.Fly;
		FlyTime += aBA.FlyTime;
		
		DreamSpeed += aBA.DreamSpeed;
		DreamMax += aBA.DreamMax;
		// During a run, dream gains are skipped while dreaming, reviving or flying.
		if (!aRT || (iDreamTime<=0 && iState != Runner.RunnerState.Rebirth && iState != Runner.RunnerState.Fly))
		{
			SetDreamValue(GetDreamValue() + aBA.Dream);
		}		
		DreamTime += aBA.DreamTime;
		
		BindTime += aBA.BindTime;
		LoosenTime += aBA.LoosenTime;
		
		if (aRT)
		{
			// Positive money is doubled under the X2MARK buff. Losses play the lose effect, and
			// the Money setter clamps the total at zero.
			if (IsItemBuffer(Item.ITEM_TYPE.X2MARK) && aBA.Money>0)
			{
				Money += aBA.Money*2;
			}
			else
			{
				Money += aBA.Money;
			}
			if (aBA.Money < 0)
			{
				GameController.PlayParticle(iUILoseEffect,true);
			}
		}
		
		MoneyPer = MoneyPer + aBA.MoneyPer;
	}
		
	/// <summary>
	/// Full setup for the first run. It creates or configures the models and effects, then sizes a
	/// trigger BoxCollider so its world size equals Range. Dividing by the local scale is what
	/// gives that world size: Range.x 2 at scale 2 gives size 1. It ends in Drop so the runner
	/// falls onto the ground.
	/// </summary>
	public void Init(Vector3 aPos)
	{
		InitRole(aPos);
		
		InitEffect();
		
		iOP = transform.position.x;
		
		if (IsCollider)
		{
			iRC = gameObject.GetComponent<BoxCollider>();
			if (iRC == null)
			{
				iRC = gameObject.AddComponent<BoxCollider>();
			}
			iRC.isTrigger = true;
			iRC.center = Vector3.zero;
			iRC.size = new Vector3(Range.x/gameObject.transform.localScale.x, Range.y/gameObject.transform.localScale.y, Range.z/gameObject.transform.localScale.z);
		}
	
		InitData();
		
		SetState(Runner.RunnerState.Drop,new RaycastHit());
	}
	/// <summary>
	/// Same setup as Init, but it neither touches the collider nor sets a state, so iState keeps
	/// its previous value.
	/// </summary>
	public void Reset(Vector3 aPos)
	{
		InitRole(aPos);
		
		InitEffect();
		
		iOP = transform.position.x;
		
		InitData();
	}
	/// <summary>
	/// Builds the mount and the rider. The dragon prefab is instantiated only on first use, which
	/// is also the only time Range grows. With a dragon, the rider is parented to its "daibiaoren"
	/// child; otherwise the rider sits at the box bottom. It finishes by placing the runner at aPos
	/// and making that z the current and target lane.
	/// </summary>
	void InitRole(Vector3 aPos)
	{
		if (CommonData.CurrDragon >=0 && CommonData.myZoo.GetDragon(CommonData.CurrDragon) != null)
		{
			if (iUIDragon == null)
			{
				Range.y += 0.7f;
				Range.x += 0.7f;
				iUIDragon = (GameObject)Object.Instantiate(GameController.Controller().DragonPrefab[CommonData.myZoo.GetDragon(CommonData.CurrDragon).DT.ID], new Vector3(0,0,0), Quaternion.identity);
				iUIDragon.transform.parent = transform;
				iUIDragon.transform.localPosition = new Vector3(0, -Range.y/2 +0.05f, 0);
				iUIDragon.transform.localEulerAngles = new Vector3(0, 90, 0);
				iUIDragon.animation["Move"].speed = 1.5f;
				iUIDragon.animation["Run0"].speed = 1.5f;
				iUIDragon.animation["Run1"].speed = 1.5f;
				iUIDragon.animation["Run2"].speed = 1.5f;
			}
			else
			{
				NGUITools.SetActive(iUIDragon,true);
			}
		}
		if (iUIRole == null)
		{
			iUIRole = (GameObject)Object.Instantiate(GameController.Controller().HumanPrefab[CommonData.CurrHuman], new Vector3(0,0,0), Quaternion.identity);
		}
		else
		{
			NGUITools.SetActive(iUIRole,true);
		}
		if (iUIDragon != null)
		{
			iUIRole.transform.parent = CommonData.FindInChild(iUIDragon,"daibiaoren");
			iUIRole.transform.localPosition = new Vector3(0, 0, -0.2f);
			iUIRole.transform.localEulerAngles = new Vector3(90, 0, 0);
			RideRandomTime = Random.Range(3.0f,4.5f);
		}
		else
		{
			iUIRole.transform.parent = transform;
			iUIRole.transform.localPosition = new Vector3(0, -Range.y/2 +0.05f, 0);
			iUIRole.transform.localEulerAngles = new Vector3(0, 90, 0);
			iUIRole.animation["Move"].speed = 1.5f;
			iUIRole.animation["Run0"].speed = 1.5f;
			iUIRole.animation["Run1"].speed = 1.5f;
			iUIRole.animation["Run2"].speed = 1.5f;
		}
		
		transform.position = aPos;
		iDeep = transform.position.z;
		iSDT = iDeep;
		iSDC = iDeep;
		
		iDropRoll = false;
		
		iIsJumpTwo = false;
		FloatingClose();
	}
	/// <summary>
	/// Places and silences all effects. Those detached with parent = null (jump, money, item, hit)
	/// are played later at world positions. Those parented here follow the runner.
	/// CommonData.mEffect controls whether optional effects are active.
	/// </summary>
	void InitEffect()
	{
		// 飞行道具
		if (iUIFly == null)
		{
			iUIFly = (GameObject)Object.Instantiate(iUIFlyPrefab, new Vector3 (0,0,0), Quaternion.identity);
		}
		
		iUIFly.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
		iUIFly.transform.parent = transform;
		if (iUIDragon != null)
		{
			iUIFly.transform.localPosition = new Vector3(0,0.15f,0);
		}
		else
		{
			iUIFly.transform.localPosition = new Vector3(1,0.15f,0);
		}
		iUIFly.transform.localEulerAngles = new Vector3(0,90,0);
					
		NGUITools.SetActive(iUIFly,false);
		
		
		if (iUIRunEffect != null)
		{
			iUIRunEffect.transform.parent = gameObject.transform;
			iUIRunEffect.transform.localPosition = new Vector3(-0.5f,-Range.y/2+0.05f,0);
			iUIRunEffect.transform.localEulerAngles = new Vector3(0,0,0);
			
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUIRunEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUIRunEffect,false);
			}
			
			GameController.StopParticle(iUIRunEffect);
		}
		
		if (iUIRushEffect != null)
		{
			iUIRushEffect.transform.parent = gameObject.transform;
			iUIRushEffect.transform.localPosition = new Vector3(0,0,0);
			iUIRushEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			
			GameController.StopParticle(iUIRushEffect,true);
		}
		
		if (iUIJumpEffect != null)
		{
			iUIJumpEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			iUIJumpEffect.transform.parent = null;
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUIJumpEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUIJumpEffect,false);
			}
			
			GameController.StopParticle(iUIJumpEffect);
		}
		
		if (iUISwitchEffect != null)
		{
			iUISwitchEffect.transform.localPosition = new Vector3(0,-Range.y/2,1);
			iUISwitchEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUISwitchEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUISwitchEffect,false);
			}
			GameController.StopParticle(iUISwitchEffect);
		}
		
		if (iUIESEffect != null)
		{
			iUIESEffect.transform.localPosition = new Vector3(0,0,1);
			iUIESEffect.transform.localEulerAngles = new Vector3(0,0,0);
			
			GameController.StopParticle(iUIESEffect,true);
		}
		
		if (iUIDreamEffect != null)
		{
			iUIDreamEffect.transform.parent = gameObject.transform;
			iUIDreamEffect.transform.localPosition = new Vector3(10,0,0);
			iUIDreamEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			GameController.StopParticle(iUIDreamEffect);
		}
		
		if (iUIShadow != null)
		{
			iUIShadow.transform.parent = gameObject.transform;
			iUIShadow.transform.localPosition = new Vector3(0,-Range.y/2+0.2f,0);
			iUIShadow.transform.localEulerAngles = new Vector3(90,0,0);
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUIShadow,true);
			}
			else
			{
				NGUITools.SetActive(iUIShadow,false);
			}
		}
		
		
		if (iUIMoneyEffect != null)
		{
			iUIMoneyEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			iUIMoneyEffect.transform.parent = null;
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUIMoneyEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUIMoneyEffect,false);
			}
			GameController.StopParticle(iUIMoneyEffect);
		}
		
		if (iUIItemEffect != null)
		{
			iUIItemEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			iUIItemEffect.transform.parent = null;
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUIItemEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUIItemEffect,false);
			}
			GameController.StopParticle(iUIItemEffect);
		}
		
		if (iUIShieldEffect != null)
		{
			iUIShieldEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
			NGUITools.SetActive(iUIShieldEffect,false);
		}
		iUseGoodsShield = false;
		
		if (iUIMagnetEffect != null)
		{
			iUIMagnetEffect.transform.localPosition = new Vector3(0, 0, 0);
			GameController.StopParticle(iUIMagnetEffect);
		}
		
		if (iUIHitEffect != null)
		{
			iUIHitEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			iUIHitEffect.transform.parent = null;
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUIHitEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUIHitEffect,false);
			}
			GameController.StopParticle(iUIHitEffect);
		}
		
		if (iUIGasEffect != null)
		{
			iUIGasEffect.transform.localPosition = new Vector3(0,-Range.y/2+0.2f,0);
			iUIGasEffect.transform.localEulerAngles = new Vector3(0,0,0);
			
			NGUITools.SetActive(iUIGasEffect,false);
			GameController.StopParticle(iUIGasEffect);
		}
		
		if (iUIPoisonEffect != null)
		{
			iUIPoisonEffect.transform.localPosition = new Vector3(0,0.1f,0);
			iUIPoisonEffect.transform.localEulerAngles = new Vector3(0,0,0);
			
			NGUITools.SetActive(iUIPoisonEffect,false);
			GameController.StopParticle(iUIPoisonEffect);
		}
		
		if (iUIBurnEffect != null)
		{
			iUIBurnEffect.transform.localPosition = new Vector3(0,0.1f,0);
			iUIBurnEffect.transform.localEulerAngles = new Vector3(0,0,0);
			
			NGUITools.SetActive(iUIBurnEffect,false);
			GameController.StopParticle(iUIBurnEffect);
		}
		
		if (iUILoseEffect != null)
		{
			iUILoseEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
			NGUITools.SetActive(iUILoseEffect,false);
			GameController.StopParticle(iUILoseEffect);
			
		}
		
		if (iUILineEffect != null)
		{
			iUILineEffect.transform.parent = gameObject.transform;
			iUILineEffect.transform.localPosition = new Vector3(10,0,0);
			iUILineEffect.transform.localEulerAngles = new Vector3(0,-90,0);
			if (CommonData.mEffect)
			{
				NGUITools.SetActive(iUILineEffect,true);
			}
			else
			{
				NGUITools.SetActive(iUILineEffect,false);
			}
			GameController.StopParticle(iUILineEffect);
		}
		if (iUIHealEffect != null)
		{
			GameController.StopParticle(iUIHealEffect);
		}
		if (iUIBreakEffect != null)
		{
			GameController.StopParticle(iUIBreakEffect);
		}
	}
	/// <summary>
	/// Resets the per-run timers and speed. The exceed-speed charge count carries over and gains
	/// ESBaseCount, capped by SetESCount. The buff list and statistics are replaced with fresh
	/// objects.
	/// </summary>
	void InitData()
	{
		iSwitchDirect = 0;
		iSwitchTime = 0;
	
		NormalSpeed = BaseSpeed;
		iCurrAD = BaseAD;
		
		iRushCDTime = 0;
		iRushTime = 0;
		
		iESTime = 0;
		iESAcc = 0;
		SetESCount(GetESCount() + ESBaseCount);
		
		iFlyTime = 0;
		
		iDreamTime = 0;
		
		if (iItemBuffer != null)
		{
			iItemBuffer.Clear();
		}
		iItemBuffer = new List<ItemBuffer>();
		
		RoundStatistics = new Statistics();
	}
	
	public void SetDragon()
	{
		
	}

	public void UseTool()
	{
		
	}

	public float GetEnergy()
	{
		return iEnergy;	
	}
	/// <summary>
	/// Clamps into [0, iEnergyMax]: with a max of 100, a request of 130 stores 100 and -5 stores 0.
	/// </summary>
	public void SetEnergy(float aEnergy)
	{
		if (aEnergy > iEnergyMax)
		{
			iEnergy = iEnergyMax;	
		}
		else if(aEnergy > 0)
		{
			iEnergy = aEnergy;	
		}
		else
		{
			iEnergy = 0;
		}
	}
	public float GetEnergyMax()
	{
		return iEnergyMax;
	}
	/// <summary>
	/// Non-positive maxima are ignored, and current energy is trimmed to a lowered maximum.
	/// </summary>
	public void SetEnergyMax(float aMax)
	{
		if (aMax > 0)
		{
			if (iEnergy > aMax)
			{
				iEnergy = aMax;	
			}
			iEnergyMax = aMax;
		}
	}
	
	public float GetESCount()
	{
		return iESCount;
	}
	/// <summary>
	/// Changes nothing once the count has reached ESCountMax, including requests to lower it.
	/// ExceedSpeed decrements the field directly for that reason. Each accepted value of 1 or more
	/// plays the voice at index count-1, and counts 1 to 5 show messages 18 to 22.
	/// </summary>
	public void SetESCount(float aValue)
	{
		if (iESCount < ESCountMax)
		{
			if (aValue <= ESCountMax)
			{
				iESCount = aValue;	
			}
			else
			{
				iESCount = ESCountMax;		
			}
			
			if (iESCount >= 1)
			{
				GameController.Controller().PlayeVoice(GameController.Controller().iNitroEMAC[(int)iESCount-1]);
			}
			
			if (iESCount == 1)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[18]);
			}
			if (iESCount == 2)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[19]);
			}
			if (iESCount == 3)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[20]);
			}
			if (iESCount == 4)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[21]);
			}
			if (iESCount == 5)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[22]);
			}
		}
	}
	public float GetESValue()
	{
		return iESValue;
	}
	/// <summary>
	/// Overflow becomes charges by recursion. For example, with ESValueMax 100, 0 of 3 charges and
	/// a value of 250, the result is count 1 then 2, leaving 50 in the gauge. When charges are
	/// full, the gauge stops at ESValueMax.
	/// </summary>
	public void SetESValue(float aValue)
	{
		if (aValue < 0)
		{
			iESValue = 0;	
		}
		else if (aValue >= ESValueMax)
		{
			if (iESCount >= ESCountMax)
			{
				iESValue = ESValueMax;
			}
			else
			{
				SetESCount(GetESCount() + 1);
				SetESValue(aValue - ESValueMax);
			}
		}
		else
		{
			iESValue = aValue;
		}
	}
	public float GetDreamValue()
	{
		return iDreamValue;
	}
	/// <summary>
	/// Clamps into [0, DreamMax]; Dream fires once the stored value equals DreamMax.
	/// </summary>
	public void SetDreamValue(float aValue)
	{
		if (aValue < 0)
		{
			iDreamValue = 0;	
		}
		else if (aValue < DreamMax)
		{
			iDreamValue = aValue;	
		}
		else
		{
			iDreamValue = DreamMax;
		}
	}
	
	/// <summary>
	/// Spends one charge, restarts the ESTime timer and stacks the level, so repeated use adds
	/// ESpeed each time. Level 2 grants a magnet buff, and level 3 clears the rush cooldown; Rush
	/// then skips the cooldown from level 3 up. JumpTwo costs no energy from level 4. Sound arrays
	/// are indexed by iESAcc+4 and iESAcc-1.
	/// </summary>
	public void ExceedSpeed()
	{
		if (iESCount>0 && iState != Runner.RunnerState.Death)
		{
			iESCount--;
			iESTime = ESTime;
			iESAcc++;
			
			GameController.Controller().PlayeVoice(GameController.Controller().iNitroEMAC[iESAcc+4]);
			
			GameController.Controller().PlayeEffect(GameController.Controller().iMusicNitroEMAC[iESAcc-1]);
			GameController.Controller().PlayeEffectLoop(GameController.Controller().iMusicNitroEMAC[iESAcc+4]);
			
			if (iESAcc == 1)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[23]);
			}
			if (iESAcc == 2)
			{
				ItemTemplate iIT = CommonData.GetItemTemplate((int)Item.ITEM_TYPE.MAGNET);
				AddItemBuffer(new ItemBuffer(Item.ITEM_TYPE.MAGNET, iIT.BuffTime));
				
				GameController.Controller().PlayEffect(5);
				
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[24]);
			}
			if (iESAcc == 3)
			{
				iRushCDTime = 0;
				
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[25]);
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[26]);
			}
			if (iESAcc == 4)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[27]);
			}
			if (iESAcc == 5)
			{
				GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[28]);
			}
			
			GameController.PlayParticle(iUIESEffect);
			if (CommonData.mEffect)
			{
				GameController.PlayParticle(iUILineEffect);
			}
			
			RoundStatistics.ESpeed[iESAcc] ++;
		}
	}
	/// <summary>
	/// Drops all stacked levels at once. The speed-line effect is left running while flying, since
	/// Fly also uses it.
	/// </summary>
	public void OffExceedSpeed()
	{
		iESTime = 0;
		iESAcc = 0;
		
		
		GameController.StopParticle(iUIESEffect,true);
		GameController.Controller().StopEffectLoop();
		if (CommonData.mEffect && iFlyTime <= 0)
		{
			GameController.StopParticle(iUILineEffect);
		}
	}
	
	public float CurrentESTime()
	{
		return iESTime;
	}
	
	/// <summary>
	/// Skipped while dead. The burn buff adds item template 128's Energy per second. The energy
	/// buff blocks normal regeneration, and regeneration stops at iEnergyMax.
	/// </summary>
	public void Recover()
	{
		if (iState != Runner.RunnerState.Death)
		{
			if (IsItemBuffer(Item.ITEM_TYPE.BRICK_BURN_BUFF))
			{
				ItemTemplate iIT = CommonData.GetItemTemplate(128);
				iEnergy += iIT.BA.Energy*Time.fixedDeltaTime;
			}
			
			if (iEnergy < iEnergyMax)
			{
				if (!IsItemBuffer(Item.ITEM_TYPE.BRICK_EN_BUFF))
				{
					iEnergy += EnergyRecover*Time.fixedDeltaTime;
				}
				if (iEnergy > iEnergyMax)
				{
					iEnergy = iEnergyMax;
				}
			}
		}
	}
	#endregion
	
	#region Control
	/// <summary>
	/// With aIsConsume false (as ToInjured uses), a normal jump happens in any state. Otherwise it
	/// is a ground jump from Run and an air jump from Jump or Drop.
	/// </summary>
	public void ToJump(bool aIsConsume = true)
	{
		if (iState == Runner.RunnerState.Run || !aIsConsume)
		{
			Jump();
		}
		else if (iState == Runner.RunnerState.Jump || iState == Runner.RunnerState.Drop)
		{
			JumpTwo();
		}
	}
	void Jump()
	{
		RoundStatistics.Jump ++;
		
		RaycastHit iHit;
		IsIntercept(out iHit);
		
		SetState(Runner.RunnerState.Jump, iHit);
	}
	/// <summary>
	/// Needs JumpTwoConsume energy unless at exceed level 4 or more. Apart from energy, nothing
	/// here limits how many air jumps are made.
	/// </summary>
	void JumpTwo()
	{				
		if (iEnergy<JumpTwoConsume && iESAcc<4)
		{
			return;
		}
		
		RoundStatistics.JumpTwo ++;
		
		iIsJumpTwo = true;
				
		//超级喷射不消耗能量
		if (iESAcc<4)
		{
			iEnergy -= JumpTwoConsume;
		}
		
		RaycastHit iHit;
		IsIntercept(out iHit);
	
		SetState(Runner.RunnerState.Jump, iHit);
	}
	void Floating()
	{
		iFloating = true;
		iFloatingForce = 0;
	}
	void FloatingClose()
	{
		iFloating = false;
		iFloatingForce = 0;
	}
	/// <summary>
	/// Floating can start only after an air jump; a false argument always ends it.
	/// </summary>
	public void ToFloating(bool aFloat)
	{
		if (iIsJumpTwo && aFloat)
		{
			Floating();
		}
		else if(!aFloat)
		{
			FloatingClose();
		}
	}
	/// <summary>
	/// Fails silently without energy or during cooldown. The camera is asked to keep pace only when
	/// moving forward.
	/// </summary>
	void Rush()
	{
		if (iEnergy<RushConsume || iRushCDTime > 0) return;
		
		RoundStatistics.Rush ++;
		
		iEnergy -= RushConsume;
		//超级喷射无cd
		if (iESAcc < 3)
		{
			iRushCDTime = RushCD;
		}
		else
		{
			iRushCDTime = 0;
		}
		iRushTime = RushTime;
		
		RaycastHit iHit;
		IsIntercept(out iHit);
		
		SetState(Runner.RunnerState.Rush,iHit);
				
		if (rigidbody.velocity.x > 0)
		{
			GameController.Controller().CameraKeepX(CurrentSpeed);
		}
	}
	public void ToRush()
	{
		if (iState == Runner.RunnerState.Run || iState == Runner.RunnerState.Jump || iState == Runner.RunnerState.Drop)
		{
			Rush();
		}
	}
	public float CurrRushCD()
	{
		return iRushCDTime;
	}
	public void Fall()
	{
		
	}
	public int IsSwitch()
	{
		return iSwitchDirect;
	}
	public float SwithDeep()
	{
		return iSDC;
	}
	/// <summary>
	/// Only from grounded, jumping, falling or switching states. A new target restarts the 0.6 s
	/// switch even mid-switch. Choosing the current lane does nothing.
	/// </summary>
	public void ToSwitch(float aDeep)
	{
		if (iState == Runner.RunnerState.Run || iState == Runner.RunnerState.Jump || iState == Runner.RunnerState.Drop || iState == Runner.RunnerState.Switch)
		{
			iSDT = aDeep;
			if (iSDT != iDeep)
			{
				RoundStatistics.Switch ++;
				
				RaycastHit iHit;
				IsGrounded(out iHit);
						
				SetState(Runner.RunnerState.Switch,iHit);
			}
		}
	}
	/// <summary>
	/// Moves linearly by the remaining distance divided by the remaining time. For example, from z
	/// 0 to 3 with 0.6 s left and a 0.1 s frame, the step is 3/0.6*0.1 = 0.5. It snaps to the
	/// target when time runs out.
	/// </summary>
	void Switch()
	{
		if (iState == Runner.RunnerState.Switch)
		{
			if (iDeep != iSDT && iSwitchTime > 0)
			{
				iDeep += (iSDT - iDeep) / iSwitchTime * Time.deltaTime;
				iSwitchTime -= Time.deltaTime;
				if (iSwitchTime <= 0)
				{
					iDeep = iSDT;
				}
			
				transform.position = new Vector3(transform.position.x, transform.position.y, iDeep);
			}
		}
	}
	
	/// <summary>
	/// Empties the gauge and starts the dream timer. It cancels any pending switch direction and
	/// asks the controller for the dream path.
	/// </summary>
	public void ToDream()
	{
		RoundStatistics.Dream ++;
		
		iDreamTime = DreamTime;
		iDreamValue = 0;
		if (iSwitchDirect != 0)
		{
			iSwitchDirect = 0;
			iSDC = iDeep;
			iSDT = iSDC;
		}
		
		GameController.Controller().ToDreamPath();
	}
	/// <summary>
	/// Fires when the gauge is full, except while switching, flying or dead; otherwise it counts
	/// the dream down and stops its effect at the end.
	/// </summary>
	void Dream()
	{
		if (iDreamValue >= DreamMax && iState != Runner.RunnerState.Switch
			&& iState != Runner.RunnerState.Fly && iState != Runner.RunnerState.Death)
		{
			GameController.PlayParticle(iUIDreamEffect);
			ToDream();
		}
		else if (iDreamTime > 0)
		{
			iDreamTime -= Time.deltaTime;
			if (iDreamTime <= 0)
			{
				GameController.StopParticle(iUIDreamEffect);
			}
		}
	}
	public float CurrentDream()
	{
		return iDreamTime;
	}
	/// <summary>
	/// Cancels any pending lane choice before entering Fly; repeated calls while flying or dead are
	/// ignored.
	/// </summary>
	public void ToFly()
	{
		if (iState != Runner.RunnerState.Fly && iState != Runner.RunnerState.Death)
		{
			RoundStatistics.Fly ++;
			
			if (iSwitchDirect != 0)
			{
				iSwitchDirect = 0;
				iSDC = iDeep;
				iSDT = iSDC;
			}
			RaycastHit iHit;
			IsGrounded(out iHit);
			SetState(Runner.RunnerState.Fly,iHit);
		}
	}
	public bool IsFly()
	{
		if (iFlyTime > 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Climbs toward UpMax, adding 2*deltaTime to the vertical speed each frame, and stops forward
	/// motion when blocked. It levels out at the ceiling. On expiry it asks for a path at four
	/// times iSpeed and falls back to Drop.
	/// </summary>
	void Fly()
	{
		if (iState == Runner.RunnerState.Fly)
		{
			if (iFlyTime > 0)
			{
				iFlyTime -= Time.deltaTime;
				
				if (iFlyTime <= 0)
				{
					GameController.Controller().ToFlyPath(iSpeed*4,transform.position.z);
				
					RaycastHit iHit;
					IsGrounded(out iHit);
					SetState(Runner.RunnerState.Drop,iHit);
				}
				else
				{
					if (gameObject.transform.position.y < UpMax)
					{
						RaycastHit iHit;
						if (IsIntercept(out iHit))
						{
							rigidbody.velocity = new Vector3(0, rigidbody.velocity.y+ Time.deltaTime*2, 0);
						}
						else
						{
							rigidbody.velocity = new Vector3(FlySpeed, rigidbody.velocity.y+ Time.deltaTime*2, 0);
						}
					}
					else
					{
						rigidbody.velocity = new Vector3(FlySpeed, 0, 0);
					}
				}
			}
		}
	}
	public float CurrentFlyTime()
	{
		return iFlyTime;
	}
	/// <summary>
	/// Runs only once per death. aTime delays the controller's Death callback; aDis hides the
	/// models instead of playing a cry.
	/// </summary>
	public void ToDeath(float aTime = 0, bool aDis = false)
	{
		if (iState != Runner.RunnerState.Death)
		{
			iDeathTime = aTime;
			if (aDis){
				NGUITools.SetActive(iUIRole,false);
				
				if (iUIDragon != null)
				{
					NGUITools.SetActive(iUIDragon,false);
				}
				
				if (CommonData.mEffect)
				{
					NGUITools.SetActive(iUIShadow,false);
				}
			}
			else
			{
				GameController.Controller().PlayeVoice(GameController.Controller().iAhEMAC[1]);
			}
			
			RaycastHit iHit;
			IsGrounded(out iHit);
			SetState(Runner.RunnerState.Death,iHit);
		}
	}
	/// <summary>
	/// A jumping hit reuses the forced jump; otherwise the injured clip plays once on whichever
	/// model is animated.
	/// </summary>
	public void ToInjured(bool aJump)
	{
		if (aJump)
		{
			ToJump(false);
		}
		else
		{
			Animation iA;
			if (iUIDragon != null)
			{
				iA = iUIDragon.animation;
			}
			else
			{
				iA = iUIRole.animation;
			}
			
			iA["Injured"].wrapMode = WrapMode.Once;
			iA.CrossFade("Injured");
			
		}
		if (CommonData.mEffect)
		{
			GameController.PlayParticle(iUIHitEffect,transform.position+new Vector3(Range.x/2+0.1f,Range.y/2,-1.5f));
		}
	}
	/// <summary>
	/// Ignored when BindTime is zero or less, or while dead, flying or reviving. It marks the brick
	/// bound and snaps the runner one unit above it.
	/// </summary>
	public void ToBind(GameObject aBrick)
	{
		if (BindTime > 0 && iState != Runner.RunnerState.Death && iState != Runner.RunnerState.Fly && iState != Runner.RunnerState.Rebirth)
		{
			iBindBrick = aBrick;
			iBindBrick.GetComponent<Brick>().Bind(true);
			
			transform.position = new Vector3(aBrick.transform.position.x, aBrick.transform.position.y+1, transform.position.z);
		
			RaycastHit iHit;
			IsGrounded(out iHit);
			SetState(Runner.RunnerState.Bind,iHit);
		}
	}
	/// <summary>
	/// Applies the brick's first attribute each time iBindLTime crosses a whole second. For
	/// example, from 0.95 to 1.02 the integer part goes 0 to 1, so one application. When time runs
	/// out, the brick is released and the runner drops.
	/// </summary>
	void Bind()
	{
		if (iState == Runner.RunnerState.Bind)
		{
			Brick iBrick = iBindBrick.GetComponent<Brick>();
			
			if (iBindTime > 0)
			{
				int iTime = (int)iBindLTime;
				iBindTime -= Time.deltaTime;
				iBindLTime += Time.deltaTime;
				if (iTime != (int)iBindLTime)
				{
					AddAttribute(iBrick.iBTL.BA[0],true);					
				}
			}
			if (iBindTime <= 0)
			{
				iBrick.Bind(false);
				
				RaycastHit iHit;
				IsGrounded(out iHit);
				SetState(Runner.RunnerState.Drop,iHit);
			}
		}
	}
	public bool IsBind()
	{
		if (iState == Runner.RunnerState.Bind)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Adds LoosenTime to the remaining bind time, only while still bound.
	/// </summary>
	public void ToLoosen()
	{
		if (iState == Runner.RunnerState.Bind)
		{
			if (iBindTime > 0)
			{
				iBindTime += LoosenTime;
			}
		}
	}
	/// <summary>
	/// Only from Death. It refills energy, clears the rush cooldown and the lane choice, then
	/// enters Rebirth.
	/// </summary>
	public void ToRebirth()
	{
		if (iState == Runner.RunnerState.Death)
		{
			RoundStatistics.Rebirth ++;
			
			SetEnergy(iEnergyMax);
			
			iRushCDTime=0;
						
			iSwitchDirect = 0;
			iSDC = iDeep;
			iSDT = iSDC;
			
			RaycastHit iHit;
			IsGrounded(out iHit);
			SetState(Runner.RunnerState.Rebirth,iHit);
		}
	}
	/// <summary>
	/// Rises to UpMax and is pushed forward at half FlySpeed unless blocked. At the top it requests
	/// a fly path, grants a shield buff and drops.
	/// </summary>
	void Rebirth()
	{
		if (iState == Runner.RunnerState.Rebirth)
		{
			if (transform.position.y < UpMax)
			{
				RaycastHit iHit;
				if (IsIntercept(out iHit))
				{
					rigidbody.velocity = new Vector3(0, rigidbody.velocity.y+ Time.deltaTime, 0);
				}
				else
				{
					rigidbody.velocity = new Vector3(FlySpeed/2, rigidbody.velocity.y+ Time.deltaTime, 0);
				}
			}
			else
			{
				GameController.Controller().ToFlyPath(iSpeed*4,transform.position.z);
				
				ItemTemplate iIT = CommonData.GetItemTemplate((int)Item.ITEM_TYPE.SHIELD);
				AddItemBuffer(new ItemBuffer(Item.ITEM_TYPE.SHIELD, iIT.BuffTime));
				
				RaycastHit iHit;
				IsGrounded(out iHit);
				SetState(Runner.RunnerState.Drop,iHit);
			}
		}
	}
	
	public void ToBlow()
	{
		if (IsItemBuffer(Item.ITEM_TYPE.BRICK_BURN_BUFF))
		{
			DeletItemBuffer(Item.ITEM_TYPE.BRICK_BURN_BUFF);
		}
	}
	#endregion
	
	#region Item
	/// <summary>
	/// The energy and heavy buffs share the poison effect.
	/// </summary>
	void OpenBufferEffect(Item.ITEM_TYPE aType)
	{
		if (aType == Item.ITEM_TYPE.SHIELD )
		{
			NGUITools.SetActive(iUIShieldEffect,true);
			iUIShieldEffect.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (aType == Item.ITEM_TYPE.MAGNET )
		{
			GameController.PlayParticle(iUIMagnetEffect);
		}
		else if (aType == Item.ITEM_TYPE.BRICK_EN_BUFF)
		{
			GameController.PlayParticle(iUIPoisonEffect);
		}
		else if (aType == Item.ITEM_TYPE.BRICK_HEAVY_BUFF)
		{
			GameController.PlayParticle(iUIPoisonEffect);
		}
		else if (aType == Item.ITEM_TYPE.BRICK_BURN_BUFF)
		{
			GameController.PlayParticle(iUIBurnEffect);
		}
	}
	/// <summary>
	/// The burn effect is paused rather than stopped.
	/// </summary>
	void CloseBufferEffect(Item.ITEM_TYPE aType)
	{
		if (aType == Item.ITEM_TYPE.SHIELD )
		{
			NGUITools.SetActive(iUIShieldEffect,false);
			iUIShieldEffect.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (aType == Item.ITEM_TYPE.MAGNET )
		{
			GameController.StopParticle(iUIMagnetEffect);
		}
		else if (aType == Item.ITEM_TYPE.BRICK_EN_BUFF)
		{
			GameController.StopParticle(iUIPoisonEffect);
		}
		else if (aType == Item.ITEM_TYPE.BRICK_HEAVY_BUFF)
		{
			GameController.StopParticle(iUIPoisonEffect);
		}
		else if (aType == Item.ITEM_TYPE.BRICK_BURN_BUFF)
		{
			GameController.PauseParticle(iUIBurnEffect);
		}
	}
	/// <summary>
	/// A buff of an existing type only has its time replaced, not added, and its effect is not
	/// restarted.
	/// </summary>
	public void AddItemBuffer(ItemBuffer aBuffer)
	{
		for (int i=0;i<iItemBuffer.Count;i++)
		{
			if (iItemBuffer[i].BufferType == aBuffer.BufferType)
			{
				iItemBuffer[i].BufferTime = aBuffer.BufferTime;
				return;
			}
		}
		
		OpenBufferEffect(aBuffer.BufferType);
		
		iItemBuffer.Add(aBuffer);
	}
	/// <summary>
	/// Removes the first entry of that type, which is the only one given AddItemBuffer's rule.
	/// </summary>
	public void DeletItemBuffer(Item.ITEM_TYPE aType)
	{
		for (int i=0;i<iItemBuffer.Count;i++)
		{
			if (iItemBuffer[i].BufferType == aType)
			{
				CloseBufferEffect(iItemBuffer[i].BufferType);
				
				iItemBuffer.Remove(iItemBuffer[i]);
				return;
			}
		}
	}
	public void ClearBuffer()
	{
		// Walks backward so RemoveAt does not shift entries still to be visited.
		for (int i=iItemBuffer.Count-1;i>=0;i--)
		{
			CloseBufferEffect(iItemBuffer[i].BufferType);
			iItemBuffer.RemoveAt(i);
		}
	}
	public bool IsItemBuffer(Item.ITEM_TYPE aType)
	{
		for (int i=0;i<iItemBuffer.Count;i++)
		{
			if (iItemBuffer[i].BufferType == aType)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Counts every buff down and removes expired ones, iterating backward for safe removal. The
	/// shield shrinks toward 0.5 with a smoothing time equal to its remaining time, and a NaN
	/// result from a near-zero time is replaced by 0.5.
	/// </summary>
	public void CheckBuffer()
	{
		for (int i=iItemBuffer.Count-1;i>=0;i--)
		{
			int iTimeL = (int)iItemBuffer[i].BufferTime;
			iItemBuffer[i].BufferTime -= Time.deltaTime;
			if (iItemBuffer[i].BufferType == Item.ITEM_TYPE.SHIELD) //护盾消失特效
			{
				float a = Mathf.SmoothDamp(iUIShieldEffect.transform.localScale.x,0.5f,ref iUISEV,iItemBuffer[i].BufferTime);
				if (float.IsNaN(a))
				{
					a = 0.5f;	
				}
				iUIShieldEffect.transform.localScale = new Vector3(a, a, a);
				iUIShieldEffect.transform.localEulerAngles = new Vector3(0f, iUIShieldEffect.transform.localEulerAngles.y+360*Time.deltaTime, 0f);
			}
			
			if (iItemBuffer[i].BufferTime <= 0)
			{
				CloseBufferEffect(iItemBuffer[i].BufferType);
				iItemBuffer.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// Applies the new state's entry actions, then the old state's exit actions only if the state
	/// differs, and stores aState last. Re-entering the same state repeats its entry, which for
	/// example restarts a switch or refreshes the fly timer.
	/// </summary>
	void SetState(Runner.RunnerState aState, RaycastHit aHit)
	{
		if (aState == Runner.RunnerState.Run)
		{
			// Snaps the runner's centre to half its height above the hit point so it rests on the
			// ground.
			if (aHit.collider != null)
			{
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, aHit.point.y+Range.y/2, gameObject.transform.position.z);
			}
			
			if (rigidbody.velocity.y < iDropRollSpeed)
			{
				iDropRoll = true;
			}
			else
			{
				iDropRoll = false;
				if (CommonData.mEffect)
				{
					if (rigidbody.velocity.y < 0)
					{
						GameController.PlayParticle(iUIJumpEffect, transform.position+new Vector3(0f,-Range.y/2+0.1f,0f));
					}
				}
			}
			
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, 0);		
			rigidbody.useGravity = false;
		
			iIsJumpTwo = false;
			FloatingClose();
			
			//跑步时，只有超速状态才能触发跑步特效
			if (CommonData.mEffect && CurrentSpeed>BaseSpeed)
			{
				GameController.PlayParticle(iUIRunEffect);
			}
			else
			{
				GameController.StopParticle(iUIRunEffect);
			}
			
			SetAnimation(aState);
		}			
		else if (aState == Runner.RunnerState.Jump)
		{				
			if (IsItemBuffer(Item.ITEM_TYPE.BRICK_HEAVY_BUFF))
			{
				// The heavy buff adds item template 129's Jump to the jump speed.
				ItemTemplate iIT = CommonData.GetItemTemplate(129);
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, JumpSpeed+iIT.BA.Jump, 0);				
			}
			else
			{
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, JumpSpeed, 0);				
			}
			rigidbody.useGravity = true;	
			
			if (CommonData.mEffect)
			{
				GameController.PlayParticle(iUIJumpEffect, transform.position+new Vector3(0f,-Range.y/2+0.1f,0f));
			}
			
			SetAnimation(aState);
		}
		else if (aState == Runner.RunnerState.Drop)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);	
			rigidbody.useGravity = true;	
			
			SetAnimation(aState);
		}
		else if (aState == Runner.RunnerState.Fall)
		{
			
		}
		else if (aState == Runner.RunnerState.Rush)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, 0);	
			rigidbody.useGravity = false;

			iIsJumpTwo = false;
			FloatingClose();
			
			GameController.PlayParticle(iUIRushEffect);
			
			SetAnimation(aState);
		}
		else if (aState == Runner.RunnerState.Switch)
		{
			// The switch is a small hop at JumpSpeed; CheckGround returns to Run once grounded and
			// Switch has reached the target lane.
			iSwitchDirect = 0;//方向锁定
			iSwitchTime = 0.6f;
			
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, JumpSpeed, 0);	
			rigidbody.useGravity = true;
			
			if (CommonData.mEffect)
			{
				GameController.PlayParticle(iUISwitchEffect);
			}
			
			SetAnimation(aState);
		}
		else if (aState == Runner.RunnerState.Fly)
		{
			iFlyTime = FlyTime;
			
			rigidbody.velocity = new Vector3(FlySpeed, 0, 0);	
			
			NGUITools.SetActive(iUIFly,true);
			
			iUIFly.animation.Play("Fly");

			rigidbody.useGravity = false;

			iIsJumpTwo = false;
			FloatingClose();
			
			// Flying always grants a magnet buff.
			ItemTemplate iIT = CommonData.GetItemTemplate((int)Item.ITEM_TYPE.MAGNET);
			AddItemBuffer(new ItemBuffer(Item.ITEM_TYPE.MAGNET, iIT.BuffTime));
			
			if (CommonData.mEffect)
			{
				GameController.PlayParticle(iUILineEffect);
			}
			
			SetAnimation(aState);
		}
		else if (aState == Runner.RunnerState.Bind)
		{
			iBindTime = BindTime;
			iBindLTime = 0;
			
			rigidbody.velocity = new Vector3(0, 0, 0);	
			rigidbody.useGravity = false;
			
			iIsJumpTwo = false;
			FloatingClose();
			
			OffExceedSpeed();
			
			SetAnimation(aState);
		}
		else if (aState == Runner.RunnerState.Death)
		{
			iRushCDTime = 0;
			iRushTime = 0;
			
			iESTime = 0;
			
			rigidbody.velocity = new Vector3(0, 0, 0);
			rigidbody.useGravity = false;
			
			iIsJumpTwo = false;
			FloatingClose();
			
			ClearBuffer();
			
			OffExceedSpeed();
			
			// With no delay set, the controller is told at once; otherwise Update calls it when
			// iDeathTime runs out.
			if (iDeathTime <= 0)
			{
				GameController.Controller().Death();
			}
		}
		else if (aState == Runner.RunnerState.Rebirth)
		{
			if (iUIDragon != null && !iUIDragon.activeSelf)
			{
				NGUITools.SetActive(iUIDragon,true);
			}
			
			if (!iUIRole.activeSelf)
			{
				NGUITools.SetActive(iUIRole,true);
			}
			
			NGUITools.SetActive(iUIFly,true);
			
			iUIFly.animation.CrossFade("Fly");

			rigidbody.useGravity = false;
			
			iIsJumpTwo = false;
			FloatingClose();
			
			rigidbody.velocity = new Vector3(0, 10, 0);	
			
			// Lifts a runner that fell past DownMax back to it before rising, so CheckDownLine
			// does not kill it again.
			if (gameObject.transform.position.y < DownMax)
			{
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, DownMax, gameObject.transform.position.z);	
			}
			
			SetAnimation(aState);
		}
		
		if (iState != aState)
		{
			if (iState == Runner.RunnerState.Run)
			{
				if (CommonData.mEffect)
				{
					GameController.StopParticle(iUIRunEffect);
				}
			}
			else if (iState == Runner.RunnerState.Rush)
			{
				iRushTime = 0;
				
				GameController.PauseParticle(iUIRushEffect,true);
				
				// Leaving Rush makes the camera go back to smooth following.
				GameController.Controller().CameraSmoothFollow(0.35f);
			}
			else if (iState == Runner.RunnerState.Fly)
			{
				if (CommonData.mEffect && iESTime <= 0)
				{
					GameController.StopParticle(iUILineEffect);
				}
			}
			else if (iState == Runner.RunnerState.Switch)
			{
				if (CommonData.mEffect)
				{
					GameController.StopParticle(iUISwitchEffect);
				}
			}
			
		}
		
		iState = aState;		
	}
	
	/// <summary>
	/// With a dragon, the dragon gets the state clip and the rider a matching ride pose. Run picks
	/// by speed: up to BaseSpeed+2 plays Run0, up to +4 plays Run1, and above that Run2. For
	/// example, BaseSpeed 10 and iSpeed 13 play Run1. A pending drop roll or an active dream takes
	/// precedence.
	/// </summary>
	void SetAnimation(Runner.RunnerState aState)
	{
		Animation iA;
		if (iUIDragon != null)
		{
			iA = iUIDragon.animation;
			
			if ( aState == Runner.RunnerState.Run)
			{
				iUIRole.animation.CrossFade("Ride");
			}	
			else if (aState == Runner.RunnerState.Jump || aState == Runner.RunnerState.Fly || aState == Runner.RunnerState.Rebirth)
			{
				iUIRole.animation.CrossFade("RideUp");
			}
			else if(aState == Runner.RunnerState.Drop || aState == Runner.RunnerState.Rush)
			{
				iUIRole.animation.CrossFade("RideDown");
			}
		}
		else
		{
			iA = iUIRole.animation;
		}
				
		if (aState == Runner.RunnerState.Run)
		{			
			if (iDropRoll && iA.GetClip("DropRoll") != null)
			{
				iA["DropRoll"].speed = 0.75f;
				iA.CrossFade("DropRoll");
				iDropRoll = false;
			}
			else if(iDreamTime > 0)
			{
				iA.CrossFade("RunDream");
			}
			else if (iSpeed <= BaseSpeed)
			{
				iA.CrossFade("Run0");
			}
			else if (iSpeed <= BaseSpeed+2)
			{
				iA.CrossFade("Run0");
			}
			else if (iSpeed <= BaseSpeed+4)
			{
				iA.CrossFade("Run1");
			}
			else
			{
				iA.CrossFade("Run2");
			}				
		}
		else if (aState == Runner.RunnerState.Jump)
		{
			if (iIsJumpTwo && iA.GetClip("JumpTwo") != null)
			{
				iA.CrossFade("JumpTwo");
			}	
			else
			{
				iA.CrossFade("Jump");
			}
		}
		else if (aState == Runner.RunnerState.Drop )
		{
			iA.CrossFade("Drop");
			if (iUIFly.activeSelf)
			{
				iUIFly.animation.CrossFade("Exit");
			}
		}
		else if (aState == Runner.RunnerState.Rush)
		{
			iA.CrossFade("Rush");
		}
		else if (aState == Runner.RunnerState.Switch )
		{
			iA.CrossFade("Switch");
		}
		else if (aState == Runner.RunnerState.Bind)
		{
			iA["Injured"].wrapMode = WrapMode.PingPong;
			iA.CrossFade("Injured");
		}
		else if (aState == Runner.RunnerState.Fly || aState == Runner.RunnerState.Rebirth)
		{
			iA.CrossFade("Up");
		}
	}
	
	/// <summary>
	/// Hides the fly prop once its clip has finished, after zeroing the local position of its root
	/// bone's parent. While mounted and running, the rider gets a random idle clip when its timer
	/// ends. Whenever the main model stops playing, the state clip is replayed; during Jump, a
	/// looping Up or JumpTwoUp is used instead.
	/// </summary>
	void UpdateAnimation()
	{
		if (iUIFly.activeSelf && !iUIFly.animation.isPlaying)
		{
			Transform iT = iUIFly.GetComponentInChildren<SkinnedMeshRenderer>().rootBone;
			iT.parent.localPosition = new Vector3(0,0,0);
			
			NGUITools.SetActive(iUIFly,false);
		}
		
		if (iUIDragon != null)
		{
			if (RideRandomTime> 0 && iState == Runner.RunnerState.Run)
			{
				RideRandomTime -= Time.deltaTime;
				
				if (RideRandomTime <= 0)
				{
					if (RideRandom.Length>0)
					{
						iUIRole.animation.CrossFade(RideRandom[Random.Range(0,RideRandom.Length)]);
					}
				}
			}
			else if (iState == Runner.RunnerState.Run)
			{
				if (!iUIRole.animation.isPlaying || iUIRole.animation.IsPlaying("Ride"))
				{
					if (!iUIRole.animation.isPlaying)
					{
						iUIRole.animation.CrossFade("Ride");
					}
					
					RideRandomTime = Random.Range(1.5f,2.5f);
				}
			}
			
			if (!iUIDragon.animation.isPlaying)
			{
				if (iState == Runner.RunnerState.Jump)
				{
					if (iIsJumpTwo && iUIDragon.animation["JumpTwoUp"] != null)
					{
						iUIDragon.animation["JumpTwoUp"].wrapMode = WrapMode.Loop;
						iUIDragon.animation.Play("JumpTwoUp");
					}
					else
					{
						iUIDragon.animation["Up"].wrapMode = WrapMode.Loop;
						iUIDragon.animation.Play("Up");
					}
				}
				else
				{
					SetAnimation(iState);
				}
			}
		}
		else if(iUIRole != null && !iUIRole.animation.isPlaying)
		{
			if (iState == Runner.RunnerState.Jump)
			{
				if (iIsJumpTwo && iUIRole.animation["JumpTwoUp"] != null)
				{
					iUIRole.animation["JumpTwoUp"].wrapMode = WrapMode.Loop;
					iUIRole.animation.Play("JumpTwoUp");
				}
				else
				{
					iUIRole.animation["Up"].wrapMode = WrapMode.Loop;
					iUIRole.animation.CrossFade("Up");
				}
			}
			else
			{
				SetAnimation(iState);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Sets the velocity for the current state each physics step and makes the ground-driven
	/// transitions. A forward hit on ground zeroes x speed so the runner stops against walls.
	/// </summary>
	void CheckGround()
	{
		if (iState == Runner.RunnerState.Run)
		{
			RaycastHit iHit;				
			if (IsIntercept(out iHit))
			{
				rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
			}
			else
			{
				rigidbody.velocity = new Vector3(CurrentSpeed, rigidbody.velocity.y, 0);
			}
						
			if (!IsGrounded(out iHit))
			{
				SetState(Runner.RunnerState.Drop,iHit);
			}
		}			
		else if (iState == Runner.RunnerState.Drop)
		{
			RaycastHit iHit;				
			if (IsIntercept(out iHit))
			{
				rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
			}
			else
			{
				rigidbody.velocity = new Vector3(CurrentSpeed, rigidbody.velocity.y, 0);
			}
			
			// The floating force starts at 1 when falling with energy left. It grows ×1.2 per step
			// while falling (1, 1.2, 1.44…), is nudged up while barely rising, and is cut while
			// rising fast. Each step after the first drains FloatConsume per second, and floating
			// ends at zero energy.
			if (iFloating)
			{
				if (iFloatingForce <= 0)
				{
					if (rigidbody.velocity.y <= 0 && iEnergy > 0)
					{
						iFloatingForce = 1;
					}
				}
				else
				{
					if (rigidbody.velocity.y < 0)
					{
						iFloatingForce *= 1.2f;
					}
					else if (rigidbody.velocity.y < 0.5f)
					{
						iFloatingForce += 0.2f;
					}
					else if (rigidbody.velocity.y < 1f)
					{
						iFloatingForce += 0.1f;
					}					
					else if (rigidbody.velocity.y < 1.5f)
					{
						iFloatingForce += 0.05f;
					}
					else if (rigidbody.velocity.y > 12)
					{
						iFloatingForce *= 0.6f;
					}
					else if (rigidbody.velocity.y > 10)
					{
						iFloatingForce *= 0.7f;
					}
					else if (rigidbody.velocity.y > 8)
					{
						iFloatingForce *= 0.85f;
					}
					else if (rigidbody.velocity.y > 6)
					{
						iFloatingForce *= 0.95f;
					}
					else if (rigidbody.velocity.y > 4)
					{
						iFloatingForce --;
					}
					
					iEnergy -= FloatConsume*Time.fixedDeltaTime;
					if (iEnergy <= 0)
					{
						iEnergy = 0;
						
						FloatingClose();
					}
				}
				
				rigidbody.AddForce(new Vector3(0,iFloatingForce,0),ForceMode.Force);
			}

			if (IsGrounded(out iHit))
			{			
				SetState(Runner.RunnerState.Run,iHit);
			}
		}					
		else if (iState == Runner.RunnerState.Jump)
		{
			RaycastHit iHit;				
			if (IsIntercept(out iHit))
			{
				rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
			}
			else
			{
				rigidbody.velocity = new Vector3(CurrentSpeed, rigidbody.velocity.y, 0);
			}
			
			// The apex of a jump turns it into Drop.
			if (rigidbody.velocity.y <= 0)
			{
				IsGrounded(out iHit);					
				SetState(Runner.RunnerState.Drop,iHit);
			}
		}					
		else if (iState == Runner.RunnerState.Fall)
		{
			
		}						
		else if (iState == Runner.RunnerState.Rush)
		{
			RaycastHit iHit;				
			if (IsIntercept(out iHit))
			{
				rigidbody.velocity = new Vector3(0, 0, 0);
			}
			else
			{
				// Rush ignores gravity and moves at CurrentSpeed plus RushSpeed.
				rigidbody.velocity = new Vector3(CurrentSpeed + RushSpeed, 0, 0);
			}
		}
		else if (iState == Runner.RunnerState.Switch)
		{
			RaycastHit iHit;
			if (IsGrounded(out iHit) && iDeep == iSDT)
			{					
				SetState(Runner.RunnerState.Run,iHit);
			}
		}
	}
	
	/// <summary>
	/// Pins the runner at UpMax and removes only upward speed, so falling still works.
	/// </summary>
	void CheckUpLine()
	{
		if (gameObject.transform.position.y > UpMax)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, UpMax, gameObject.transform.position.z);
			if (gameObject.rigidbody.velocity.y > 0)
			{
				gameObject.rigidbody.velocity = new Vector3(gameObject.rigidbody.velocity.x, 0, gameObject.rigidbody.velocity.z);
			}
		}
	}
	
	/// <summary>
	/// Dropping below DownMax kills the runner; ToDeath does nothing if already dead.
	/// </summary>
	void CheckDownLine()
	{
		if (gameObject.transform.position.y < DownMax)
		{
			ToDeath();
		}
	}
			
	/// <summary>
	/// Rays start at the runner's centre, optionally offset. When nothing is hit, the returned hit
	/// has a null collider, which the Is* helpers test.
	/// </summary>
	public RaycastHit Collide(Vector3 afwd, float aDis)
	{
		RaycastHit iHit;
		Physics.Raycast(transform.position, afwd, out iHit, aDis);
		return iHit;	
	}
	public RaycastHit Collide(Vector3 aPos, Vector3 afwd, float aDis)
	{
		RaycastHit iHit;
		Physics.Raycast(transform.position + aPos, afwd, out iHit, aDis);
		return iHit;	
	}
	
	/// <summary>
	/// A ray down half the height plus 0.1 counts as grounded only on colliders tagged "ground".
	/// </summary>
	public bool IsGrounded (out RaycastHit aHit)
	{
		aHit = Grounded ();
		if (aHit.collider != null && aHit.collider.tag == "ground")
			return true;
		return false;
	}
	
	RaycastHit Grounded() {
		Vector3 fwd = transform.TransformDirection(Vector3.down);
		return Collide(fwd, Range.y/2+0.1f);
	}
	public bool IsIntercept (out RaycastHit aHit)
	{
		aHit = Intercept ();
		if (aHit.collider != null && aHit.collider.tag == "ground")
			return true;
		return false;
	}
	
	/// <summary>
	/// Casts forward from near the top and near the bottom of the box. The bottom hit is preferred;
	/// the top hit is returned only when the bottom ray hit nothing.
	/// </summary>
	RaycastHit Intercept() {
		Vector3 fwd = transform.TransformDirection(Vector3.right);
		RaycastHit iHit1 = Collide(new Vector3(0,Range.y/2-0.1f,0), fwd, Range.x/2+0.1f);
		RaycastHit iHit2 = Collide(new Vector3(0,-(Range.y/2-0.1f),0), fwd, Range.x/2+0.1f);
		
		if (iHit1.collider != null && iHit1.collider.Equals(iHit2.collider))
		{
			return iHit2;
		}
		if (iHit2.collider != null)
		{
			return iHit2;
		}
		return iHit1;
	}
	public bool IsUp (out RaycastHit aHit)
	{
		aHit = Up ();
		if (aHit.collider != null && aHit.collider.tag == "ground")
			return true;
		return false;
	}
	RaycastHit Up() {
		Vector3 fwd = transform.TransformDirection(Vector3.up);
		return Collide(fwd, Range.y/2+0.1f);
	}
	
	/// <summary>
	/// Dispatches on the other collider's tag. Switch zones record the target lane's z and a
	/// direction (-1 lower z, 1 higher z, 0 same). Items are counted, sounded and applied through
	/// Buff. Teach zones start a tutorial.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		
		if (other.tag == "ground")
		{
		}
		else if (other.tag == "ground_switch")
		{
			if (iState == Runner.RunnerState.Fly || iState == Runner.RunnerState.Rebirth || iState == Runner.RunnerState.Death)
			{
				return;
			}
				
			PathSwitchDirect iPSD = other.gameObject.GetComponent<PathSwitchDirect>();
			
			if (iPSD != null)
			{
				if (iState != Runner.RunnerState.Fly && iState != Runner.RunnerState.Rebirth)
				{
					iSDC = iPSD.PosZ;
					
					if (iDeep > iSDC)
					{
						iSwitchDirect = -1;
					}
					else if (iDeep < iSDC)
					{
						iSwitchDirect = 1;
					}
					else
					{
						iSwitchDirect = 0;
					}
				}
			}
		}
		else if ( other.tag == "item")
		{
			Item iItem = other.GetComponent<Item>();
			RoundStatistics.Item[(int)iItem.itemType]++;
			GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[3]);
			
			if (CommonData.mEffect)
			{
				Item.ITEM_TYPE iIT = iItem.itemType;
				if (iIT == Item.ITEM_TYPE.COPPER || iIT == Item.ITEM_TYPE.SILVER ||
				    iIT == Item.ITEM_TYPE.GOLD || iIT == Item.ITEM_TYPE.DIAMONDS)
				{
					GameController.PlayParticle(iUIMoneyEffect,other.transform.position);
				}
				else
				{
					GameController.PlayParticle(iUIItemEffect,other.transform.position);
				}
			}
			
			iItem.Buff();
		}
		else if ( other.tag == "obstacle")
		{
			// Obstacles are ignored while flying, reviving, dead or switching lanes.
			if (iState == Runner.RunnerState.Fly || iState == Runner.RunnerState.Rebirth || iState == Runner.RunnerState.Death || iState == Runner.RunnerState.Switch)
			{
				return;
			}
			
			Brick iB = NGUITools.FindInParents<Brick>(other.gameObject);
			
			// Resolution order: a rush breaks the brick (or turns one brick type into flight),
			// then an item shield, then a controller-provided shield, and only then the brick's
			// own harm plus its first attribute.
			if (iState == Runner.RunnerState.Rush)
			{
				RoundStatistics.BrickBreak[(int)iB.brickType]++;
			
				if (iB.brickType == Brick.BRICK_TYPE.YILONG)
				{
					ToFly();
					iB.Disappear();
					
					GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[Random.Range(43,47)]);
				}
				else
				{
					// Slows time for the rest of the rush plus 0.1 s while the brick breaks.
					GameController.Controller().SlowMotion(iRushTime+0.1f);//巡场特有减速消除障碍
					iB.Break();
				}
				AddAttribute(iB.iBTL.BA[1],true);
			}
			else if (IsItemBuffer(Item.ITEM_TYPE.SHIELD))
			{
				RoundStatistics.BrickBreak[(int)iB.brickType]++;
				
				DeletItemBuffer(Item.ITEM_TYPE.SHIELD);
				iB.Break();
			}
			else if(GameController.Controller().IsCanUseShield())
			{
				// The controller's shield is spent here, and its effect shown by OpenShieldEffect
				// is turned off.
				RoundStatistics.Brick[(int)iB.brickType]++;
				
				GameController.Controller().UseShield();
				iB.Break();
				
				CloseBufferEffect(Item.ITEM_TYPE.SHIELD);
				iUseGoodsShield = false;
			}
			else
			{
				RoundStatistics.Brick[(int)iB.brickType]++;
				
				// Each brick type has its own harm: a delayed hidden death, a bind, the heavy or
				// burn buff with a hop, a screen block with a hop, or a plain injury.
				if (iB.brickType == Brick.BRICK_TYPE.SHIRENHUA)
				{					
					ToDeath(4.5f,true);
					
					iB.Eat();
				}
				else if (iB.brickType == Brick.BRICK_TYPE.DAZUIHUA)
				{
					GameController.PlayParticle(iUIGasEffect);
					ToBind(iB.gameObject);
					iB.SetCollider(false);
					GameController.Controller().PlayeEffect(GameController.Controller().iAhEMAC[0]);
				}
				else if (iB.brickType == Brick.BRICK_TYPE.TUTENG)
				{
					AddItemBuffer(new ItemBuffer(Item.ITEM_TYPE.BRICK_HEAVY_BUFF,iB.iBTL.BuffTime));
					ToInjured(true);
					
					iB.Shake((int)iSpeed);
					iB.SetCollider(false);
					
					GameController.Controller().PlayeVoice(GameController.Controller().iAhEMAC[Random.Range(3,8)]);
				}
				else if (iB.brickType == Brick.BRICK_TYPE.SHIKUAI)
				{
					AddItemBuffer(new ItemBuffer(Item.ITEM_TYPE.BRICK_BURN_BUFF,iB.iBTL.BuffTime));
					ToInjured(true);
					
					iB.Shake((int)iSpeed);
					iB.SetCollider(false);
					
					GameController.Controller().PlayeVoice(GameController.Controller().iAhEMAC[Random.Range(3,8)]);
				}
				else if (iB.brickType == Brick.BRICK_TYPE.YILONG)
				{
					ToInjured(true);
					
					iB.Break();
					iB.SetCollider(false);
					
					GameController.Controller().PlayeVoice(GameController.Controller().iAhEMAC[Random.Range(3,8)]);
					
					Vector3 iPR = GameController.Controller().iCamera.GetComponent<Camera>().WorldToScreenPoint(other.transform.position);
					iPR.z = 0;
					GameController.Controller().iUI.iBlock.AddBlock(iPR,iB.iBTL.BuffTime);
				}
				else
				{
					ToInjured(false);
					
					iB.SetCollider(false);
					GameController.Controller().PlayeVoice(GameController.Controller().iAhEMAC[Random.Range(3,8)]);
				}
				
				AddAttribute(iB.iBTL.BA[0],true);
				
				GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[6]);
			}
		}
		else if (other.tag == "teach")
		{
			GameController.Controller().ToTeaching(other.GetComponent<Teach>().teachID);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Leaving a switch zone clears the lane direction but keeps iSDC.
		if (other.tag == "ground_switch")
		{
			iSwitchDirect = 0;
		}
	}
	/// <summary>
	/// Shows the shield for the controller-provided shield, which is not entered in the buff list.
	/// </summary>
	public void OpenShieldEffect()
	{
		OpenBufferEffect(Item.ITEM_TYPE.SHIELD);
		iUseGoodsShield = true;
	}
	/// <summary>
	/// Shrinks toward 0.5 with a 3600 s smoothing time, so the size barely changes while the shield
	/// spins 360° per second.
	/// </summary>
	private void ShowGoodsShieldEffect()
	{
		float a = Mathf.SmoothDamp(iUIShieldEffect.transform.localScale.x,0.5f,ref iUISEV,3600);
		if (float.IsNaN(a))
		{
			a = 0.5f;	
		}
		iUIShieldEffect.transform.localScale = new Vector3(a, a, a);
		iUIShieldEffect.transform.localEulerAngles = new Vector3(0f, iUIShieldEffect.transform.localEulerAngles.y+360*Time.deltaTime, 0f);
	}
}
