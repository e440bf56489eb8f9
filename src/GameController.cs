/*
 * Runs one game scene as a lazily created singleton that sets up the level, drives its per-frame
 * checks and hands out shared services such as audio, particles and the recycling of track
 * objects. Start picks the scenery from the mode (CommonData.cType), the tutorial flag and the
 * challenge path ID. It then loads the pools, builds the background, spawns the player, applies
 * audio settings and either plays the intro story or waits for the tutorial. Each Update splits
 * its work across frames and runs the countdowns for resume, relive, challenge time and cooldowns.
 * Time.timeScale doubles as shared state: 0 means paused, 0.5 means slow motion and 1 means normal
 * play. PathFactory reports spawned objects through the AddShow methods, and UpdatePath later
 * returns them to gamePool once the player has run past them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UpdateRealTimeDelta comes from the IgnoreTimeScale base class; its result is the delta that
/// Update hands to the countdowns that must keep running while the game is paused.
/// </summary>
public class GameController : IgnoreTimeScale
{
	
	//单例
	private static GameController ins;
	/// <summary>
	/// The GameObject that holds the singleton; Start compares itself against it so that a
	/// scene-placed controller replaces any one that Controller() created earlier.
	/// </summary>
	private static GameObject container;

	//prefab

	public GameObject PlayerPrefab;
	public GameObject[] HumanPrefab;
	/// <summary>
	/// ToStory instantiates element 6, so this array needs at least seven entries.
	/// </summary>
	public GameObject[] DragonPrefab;
	public Material mNGUIOutLine;
	/// <summary>
	/// Scene music, indexed by scenery ID; Start plays the entry whose index equals
	/// CommonData.SceneryID.
	/// </summary>
	public AudioClip[] iBMAC;
	/// <summary>
	/// Clips used by PlayEffect(index); they play on the iVoiceMAS sources, not on iEMAS.
	/// </summary>
	public AudioClip[] iEMAC;
	public AudioClip[] iNitroEMAC;
	public AudioClip[] iCheerEMAC;
	public AudioClip[] iTeachEMAC;
	public AudioClip[] iAhEMAC;
	public AudioClip[] iContinueEMAC;
	/// <summary>
	/// ToDreamPath plays element 7 of this array through PlayeEffect.
	/// </summary>
	public AudioClip[] iMusicEMAC;
	public AudioClip[] iMusicNitroEMAC;
	public AudioSource iBMAS;
	/// <summary>
	/// Sources for one-shot effects: PlayeEffect uses the first idle one, and the clip is silently
	/// dropped when all of them are busy.
	/// </summary>
	public AudioSource[] iEMAS;
	/// <summary>
	/// The single looping source; PlayeEffectLoop replaces its clip, and Death stops it.
	/// </summary>
	public AudioSource iELoopMAS;
	/// <summary>
	/// Sources for one-shot voice clips, chosen first-idle the same way as iEMAS.
	/// </summary>
	public AudioSource[] iVoiceMAS;

	//Mic
	public MicControlC iMic;
	/// <summary>
	/// Scaled seconds for which mic loudness has stayed at or above MicLV; CheckMic resets it to 0
	/// as soon as the level drops or the burn buff is missing.
	/// </summary>
	private float iMicLVTime;

	//UI
	public GameUI iUI;
	public PopUI Pop;
	public PopGainUI[] PopGain;
	public TeachingTemplate iTeaching;

	//Camera
	public CameraFollow iCamera;

	//Player
	public Runner iPlayer;
	/// <summary>
	/// Spawn position passed to Runner.Init in SetPlayer and to Runner.Reset in ToPlay.
	/// </summary>
	public Vector3 PlayerPos = new Vector3(0, 2, 0);
	/// <summary>
	/// Loudness threshold and required hold time for CheckMic; with the defaults, the mic must stay
	/// at 1.5 or louder for 0.5 s before the player blows.
	/// </summary>
	public float MicLV = 1.5f;
	public float MicLVTime = 0.5f;

	//TDL
	public GameObject iTdl;

	//buffer Effect
	public GameObject iFightingEffect;
	public GameObject iStoryBackground;
	
	//系统时间控制
	private float iSlowMotionTime;
	/// <summary>
	/// Delay set by Resume; CheckResume counts it down with the real-time delta while timeScale is
	/// 0 and restores timeScale to 1 when it runs out.
	/// </summary>
	private float iResumteTime;

	//物件池
	public GamePool gamePool;
	
	//场景背景对象预设
	public GameObject[] iBackgroundPrbs;
	/// <summary>
	/// Read in blocks of four per scenery (0–3, 4–7, 8–11), so scenery 2 needs at least twelve
	/// entries.
	/// </summary>
	public GameObject[] iBackgroundNewPrbs;
	/// <summary>
	/// The four background prefabs chosen for the current scenery by InitBackground.
	/// </summary>
	private GameObject[] iBackgroundPrbsUse;
	/// <summary>
	/// Every background instance created. They are linked into one chain per prefab through BGPrev
	/// and BGNext, and the head of each chain is the instance whose BGPrev is null.
	/// </summary>
	private List<GameObject> iBgList;
	
	//赛道生成对象预设
	public GameObject[] iPathPrbs;
	/// <summary>
	/// Track cells in the order they were added; AddShowPath compares a new cell's Depth with the
	/// last entry.
	/// </summary>
	private List<PathFactory.PathCell> iPathList;
	public GameObject[] iPathMorePrbs;
	/// <summary>
	/// Decoration, brick and item objects wait in these lists until UpdatePath or ReleaseAllRes
	/// returns them to gamePool.
	/// </summary>
	private List<GameObject> iPathMoreList;
	public GameObject[] iBrickPrbs;
	private List<GameObject> iBrickList;
	public GameObject[] iItemPrbs;
	private List<GameObject> iItemList;

	//Teach
	public GameObject TeachPrbs;

	//检查对象被回收
	private long iCheckCount;

	//挑战模式 [计时模式]计时
	private float iRunTime;

	//加速剂
	public float iFutouCDTime;

	//护盾
	public float iHudunCDTime;

	//复活
	public float iReliveTime;
	/// <summary>
	/// While true, Update skips CheckReliveTime, so the relive countdown does not advance.
	/// </summary>
	public bool iReliveIsRMBPay;

	/// <summary>
	/// Counted down in Update only while teaching and not paused; on the frame it crosses 0 the
	/// game is paused.
	/// </summary>
	private float iBCTeachDelay;
	/// <summary>
	/// Start sets this to 1.2 s outside the tutorial. Update counts it down with the real-time
	/// delta while unpaused and calls iUI.SetBuffChoice once, on the frame it crosses 0.
	/// </summary>
	private float iBCShowDelay;

	#region Replay
	
	/// <summary>
	/// While true, SetInputRecoder and SetItemRecorder record nothing.
	/// </summary>
	public bool iIsReplay;
	//帧计数
	public long iFixFrameCount = -1;
	public int iReplayCurInput;
	public int iReplayCurItem;
	/// <summary>
	/// Inputs stamped with iFixFrameCount; Replay appends an Over entry before reloading the scene,
	/// and ToRebirth appends a Rebirth entry.
	/// </summary>
	public List<InputRecoder> iReplayInput = new List<InputRecoder>();
	/// <summary>
	/// Item IDs, in the order SetItemRecorder received them.
	/// </summary>
	public List<int> iReplayItem = new List<int>();

	#endregion


	/// <summary>
	/// Action script that ToStory passes to ObjectAction.InitActionData; the SetAction call there
	/// refers to it by the id "story".
	/// </summary>
	public static string StoryData = "{\"data\": [{\"data\": [\"Pos True 0 0 null 0 -0.9 0\",\"Rot True 0 0 null 0 90 0/Sca True 0 0 null 0.1 0.1 0.1\",\"Animation True 0 0 Run2 0 0 0\",\"Wait True 0 0.01 null 0 0 0 linear\",\"Sca True 0 0 null 1.1 1.1 1.1\",\"Move False 0 6 null 5 -0.9 0 linear\",\"PlayAnimation False 0 1 Idle0 0 0 0\",\"Animation True 0 0 Run2 0 0 0\",\"Move False 0 18 null 25 -0.9 0 linear\"]}]}";
	
	
	/// <summary>
	/// Returns the live instance, creating a new GameObject with this component when none exists.
	/// The `!ins` test uses Unity's destroyed-object check, so an instance destroyed by a scene
	/// load also leads to a new one being created.
	/// </summary>
	public static GameController Controller()
	{
		if( !ins )
		{
			container = new GameObject();
			container.name = "GameController";
			ins = container.AddComponent(typeof(GameController)) as GameController;
		}
		return ins;    
	}
	
	private void Awark()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
		// If another object already holds the singleton, for example one made by Controller()
		// before this Start ran, that object is destroyed and this one takes its place.
		if( container != gameObject ) 
		{
			if( container == null ) 
			{
				container = gameObject;
				ins = this;
			} 
			else 
			{
				Destroy(container);
				container = gameObject;
				ins = this;
			}
		}
			
		// The tutorial always uses scenery 0. Modes 0 and 3 choose 0, 1 or 2 at random, because
		// the integer Random.Range excludes 3. Mode 1 maps challenge paths 1–9, 10–17 and 18–25 to
		// sceneries 0, 1 and 2. Mode 2, and mode-1 paths outside those ranges, keep whatever
		// SceneryID already holds.
		if( CommonData.GameTeach )
		{
			CommonData.SceneryID = 0;
		}
		else if( CommonData.cType == 0 || CommonData.cType == 3 )
		{
			CommonData.SceneryID = Random.Range( 0, 3 );
		}
		else if( CommonData.cType == 1 )
		{
			if( CommonData.GetChallengePathID() >= 1 && CommonData.GetChallengePathID() <= 9 )
			{
				CommonData.SceneryID = 0;
			}
			else if( CommonData.GetChallengePathID() >= 10 && CommonData.GetChallengePathID() <= 17 )
			{
				CommonData.SceneryID = 1;
			}
			else if( CommonData.GetChallengePathID() >= 18 && CommonData.GetChallengePathID() <= 25 )
			{
				CommonData.SceneryID = 2;
			}
		}

		// LoadRes and InitBackground both read the SceneryID chosen above. SetPlayer must create
		// iPlayer before ToStory and Update use it.
		LoadRes();
		InitSystem();
		InitBackground();
		
		SetPlayer();

		SetAudioMusic( CommonData.mSound );
		SetAudioEffect( CommonData.mSoundEffect );
		// Effect volume is applied both to every iEMAS source and to the loop source; voice
		// sources keep their own volume.
		iBMAS.volume = CommonData.mSoundVolume;
		for( int i = 0; i < iEMAS.Length; i++ )
		{
			iEMAS[i].volume = CommonData.mSoundEffectVolume;
		}
		iELoopMAS.volume = CommonData.mSoundEffectVolume;

		SetVoiceEffect( CommonData.mVoice );

		PlayMusic( CommonData.SceneryID );
		
		// Run distance starts at 0.01 before the path factory initialises; Update then overwrites
		// it with the player's x on every even frame.
		CommonData.SetRunDis( 0.01f );
		PathFactory.GetInstance().InitData();
		
		// Mode 2 counts down from the challenge time. Every other mode starts at 0, and mode 1
		// then counts up through AddChallengeTime.
		if( CommonData.cType == 2 )
		{
			iRunTime = CommonData.GetChallengeTime();
		}
		else
		{
			iRunTime = 0f;
		}
		
		// Modes 0 and 3 outside the tutorial open with the story; ToStory hides the player until
		// StoryFinished calls ToPlay.
		if( CommonData.cType == 0 || CommonData.cType == 3 )
		{
			if( !CommonData.GameTeach )
			{
				ToStory();
			}
		}

		iUI.SetNitrobatColor();

		// The tutorial hides pause, nitro, jump, rush and rush-cooldown controls; CloseTeaching
		// shows them again only after the final step.
		if( CommonData.GameTeach )
		{
			NGUITools.SetActive( iUI.iBtnPause.gameObject , false );
			NGUITools.SetActive( iUI.iNitroBar , false );
			NGUITools.SetActive( iUI.iBtnJump.gameObject , false );
			NGUITools.SetActive( iUI.iBtnRush.gameObject , false );
			NGUITools.SetActive( iUI.iRushCD.gameObject , false );
		}
		else
		{
			iBCShowDelay = 1.2f;
		}

		// The buff-choice tutorial template is assigned directly, so IsTeaching is true from the
		// start without ToTeaching pausing the game.
		if( CommonData.GameBCTeach )
		{
			Controller().iTeaching = CommonData.GetTeachingTemplate( ConstData.TeachGameBCID );
		}

		// A negative CurrDragon means no dragon is in use, and the analytics event then reports
		// "Null".
		if( CommonData.CurrDragon >= 0 )
		{
			Dragon d = CommonData.myZoo.GetDragon( CommonData.CurrDragon );
			UmengSdk.GetEvent( UmengSdk.UM_Challenge_Type[CommonData.cType] + "DINO" , d.DT.Name + "_" + d.DT.ID );
		}
		else
		{
			UmengSdk.GetEvent( UmengSdk.UM_Challenge_Type[CommonData.cType] + "DINO" , "Null" );
		}

		if( CommonData.cType != 1 )
		{
			SinaSdk.RankPreList( CommonData.cType , SinaSdk.rank_scope_all );
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		KeyUpdate();

		// CheckResume and CheckReliveTime count this delta down only while timeScale is 0. They
		// therefore depend on it advancing during a pause, when Time.deltaTime is 0.
		float curDelta = UpdateRealTimeDelta();

		CheckResume( curDelta );
		// Slow motion uses the scaled delta instead, so it advances at half speed while timeScale
		// is 0.5 and stops entirely while paused.
		CheckSlowMotion( Time.deltaTime );

		if( !iReliveIsRMBPay )
		{
			CheckReliveTime( curDelta );
		}

		// Work is split across frames: even frames refresh run distance and the background, and
		// odd frames create or recycle track.
		if( Time.frameCount % 2 == 0 )
		{
			CommonData.SetRunDis( iPlayer.transform.position.x );
			CheckBackground();
		}
		else
		{
			UpdatePath();
		}

		if( CommonData.cType == 2 )
		{
			CheckChallengeTime( curDelta );
		}

		if( CommonData.cType == 1 )
		{
			CheckChallengeDistance();
		}

		// The result panel's finish tip and over-par effect also run on the real-time delta, so
		// they keep animating when the game is paused.
		if( iUI.iResult.GetComponent<UIGameResult>().iFinishTip.gameObject.activeSelf )
		{
			iUI.iResult.GetComponent<UIGameResult>().CheckFinish( curDelta );
		}

		if( iUI.iResult.activeSelf )
		{
			iUI.iResult.GetComponent<UIGameResult>().CheckOverParEffectShowTime( curDelta );
		}

		CheckUseFH( curDelta );

		if( !IsPause() )
		{
			if( iBCShowDelay > 0f )
			{
				iBCShowDelay -= curDelta;
				if( iBCShowDelay <= 0f )
				{
					iUI.SetBuffChoice();
				}
			}
		}

		if( IsTeaching() )
		{
			if( !IsPause() )
			{
				if( iBCTeachDelay > 0f )
				{
					iBCTeachDelay -= curDelta;
					if( iBCTeachDelay <= 0f )
					{
						Pause();
					}
				}
			}

			// The buff-choice template has its own teaching panel, iTeachBC; every other template
			// uses iTeach.
			if( iTeaching.Type == TeachingTemplate.TeachingType.BuffChoice )
			{
				iUI.iTeachBC.CheckTeachTime( curDelta );
			}
			else
			{
				iUI.iTeach.CheckTeachTime( curDelta );
			}
		}
	}

	private void FixedUpdate()
	{
		// Starts from -1, so the first physics step is numbered 0; recorded inputs are stamped
		// with this count.
		iFixFrameCount ++;
	}

	private void OnApplicationPause( bool pauseStatus )
	{
		// When the app goes to the background during play, the pause UI is opened; nothing happens
		// if the game is already paused.
		if( pauseStatus )
		{
			if( !IsPause() )
			{
				iUI.GamePause();
			}
		}
	}

	private void KeyUpdate()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Checked in this order: the relive prompt goes to the result screen, the result
				// or buff-choice screen goes home, and a plain pause resumes. Resuming is not
				// allowed during teaching or while a resume countdown is running.
				if( iUI.iResult.GetComponent<UIGameResult>().IsRelive() )
				{
					iUI.iResult.GetComponent<UIGameResult>().ShowResult();
				}
				else if( iUI.iResult.GetComponent<UIGameResult>().IsOver() || iUI.iBuffChoices.activeSelf )
				{
					ToHome();
				}
				else if( IsPause() && !IsTeaching() && iResumteTime <= 0f )
				{
					iUI.iPause.GetComponent<UIGamePause>().GameResume();
				}
			}
		}
	}

	#region ALL Game Init
	
	private void LoadRes()
	{
		//引入赛道对象
		if( CommonData.SceneryID == 0 )
		{
			// gamePool receives one number per prefab. Each scenery is non-zero only on its own
			// slice of iPathPrbs (0–2, 3–5 or 6–8) and of iPathMorePrbs, while path-more entries 7
			// and 8 are non-zero for all three sceneries.
			gamePool.LoadPath( iPathPrbs , new int[]{ 5 , 50 , 5 , 0 , 0 , 0 , 0 , 0 , 0 } );
			gamePool.LoadPathMore( iPathMorePrbs , new int[]{ 30 , 10 , 10 , 10 , 10 , 10 , 10 , 5 , 5 , 
				0 , 0 , 0, 0, 0, 0, 0 } );
		}
		else if( CommonData.SceneryID == 1 )
		{
			gamePool.LoadPath( iPathPrbs , new int[]{ 0 , 0 , 0 , 5 , 50 , 5 , 0 , 0 , 0 } );
			gamePool.LoadPathMore( iPathMorePrbs , new int[]{ 0 , 0 , 0 , 0 , 0 , 0 , 0 , 5 , 5 , 
				10 , 10 , 10, 10, 0, 0 , 0 } );
		}
		else if( CommonData.SceneryID == 2 )
		{
			gamePool.LoadPath( iPathPrbs , new int[]{ 0 , 0 , 0 , 0 , 0 , 0 , 5 , 50 , 5 } );
			gamePool.LoadPathMore( iPathMorePrbs , new int[]{ 0 , 0 , 0 , 0 , 0 , 0 , 0 , 5 , 5 , 
				0 , 0 , 0, 0, 10, 10 , 10 } );
		}
		// The lists are created fresh on every Start, so objects from an earlier scene are never
		// tracked here.
		iPathList = new List<PathFactory.PathCell>();
		iPathMoreList = new List<GameObject>();
		
		gamePool.LoadBrick( iBrickPrbs , new int[]{ 6 , 6 , 6 , 6 , 6 , 6 } );
		iBrickList = new List<GameObject>();
		
		gamePool.LoadItem( iItemPrbs , new int[]{ 20 , 20 , 20 , 20 , 5 , 5 , 5 , 5 , 5 , 5 , 5 , 5 } );
		iItemList = new List<GameObject>();
	}
	
	/// <summary>
	/// 初始化系统.
	/// </summary>
	public void InitSystem()
	{
		// Copies the camera height, vertical offsets and distances from CommonData;
		// CheckSlowMotion later treats GameCameraL as the resting distance.
		iCamera.GetComponent<CameraFollow>().height = CommonData.GameCameraH;
		iCamera.GetComponent<CameraFollow>().offsetYU = CommonData.GameCameraHUpOffset;
		iCamera.GetComponent<CameraFollow>().offsetYD = CommonData.GameCameraHDownOffset;
		iCamera.GetComponent<CameraFollow>().distance = CommonData.GameCameraL;
		iCamera.GetComponent<CameraFollow>().length = CommonData.GameCameraRL;
		
		iSlowMotionTime = 0f;
		iResumteTime = 0f;
		
		// Resets timeScale together with the timers, so the scene starts neither paused nor
		// slowed.
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// 跳转剧情.
	/// </summary>
	public void ToStory()
	{
		NGUITools.SetActive( iPlayer.gameObject , false );
		NGUITools.SetActive( iUI.iBtnJump.gameObject , false );
		NGUITools.SetActive( iUI.iBtnRush.gameObject , false );
		
		// The story actor is spawned from DragonPrefab[6] and stored in iTdl; StoryFinished hides
		// it.
		iTdl = (GameObject)Instantiate( DragonPrefab[6] , new Vector3( 0 , 0 , 0 ) , Quaternion.identity );

		// The action data must be loaded before SetAction refers to the "story" entry.
		// StoryFinished is registered as the completion callback.
		ObjectAction.InitActionData( StoryData , null , null );
		ObjectAction OA = iTdl.AddComponent<ObjectAction>();
		OA.SetAction( "story" , ObjectAction.ActionType.APPEAR , string.Empty , false , false , new ObjectAction.ActionComplete( StoryFinished ) , null );
		
		Instantiate( iFightingEffect , new Vector3( 1 , 0 , 0 ) , Quaternion.identity );
		Instantiate( iStoryBackground , new Vector3( 0 , 0 , 0 ) , Quaternion.identity );
	}

	public void StoryFinished( string aID , GameObject aTargetObj , ObjectAction.ActionType aType )
	{
		// The callback's arguments are ignored: any completion hides the story actor and starts
		// play.
		NGUITools.SetActive( iTdl , false );
		ToPlay();
	}

	/// <summary>
	/// 开始游戏
	/// </summary>
	public void ToPlay()
	{
		// Restarts the recycling rotation in UpdatePath at the path list.
		iCheckCount = 0;
		
		NGUITools.SetActive( iPlayer.gameObject , true );
		NGUITools.SetActive( iUI.iBtnJump.gameObject , true );
		NGUITools.SetActive( iUI.iBtnRush.gameObject , true );
		
		iPlayer.Reset( PlayerPos );
	}
	
	/// <summary>
	/// 开启教学
	/// </summary>
	/// <param name="aID">A I.</param>
	public void ToTeaching( int aID )
	{
		// Calls made while a step is active are ignored, so only one template shows at a time. An
		// ESpeed template grants one charge when the player has none, and then the game is paused.
		if( iTeaching == null )
		{
			iTeaching = CommonData.GetTeachingTemplate( aID );

			if( iTeaching.Type == TeachingTemplate.TeachingType.ESpeed )
			{
				if( iPlayer.GetESCount() <= 0 )
				{
					iPlayer.SetESCount( 1 );
				}
			}

			Time.timeScale = 0;//暂停
			
			iUI.iTeach.ShowTeachUI( iTeaching );
		}
	}
	
	/// <summary>
	/// Must be called only while iTeaching is set, because IsFinal is read from it. The final step
	/// ends the tutorial and restores all controls, while other steps keep them hidden. Either way
	/// the game is unpaused and iTeaching is cleared.
	/// </summary>
	public void CloseTeaching()
	{
		if( iTeaching.IsFinal )
		{
			CommonData.GameTeach = false;
			NGUITools.SetActive( iUI.iBtnPause.gameObject , true );
			NGUITools.SetActive( iUI.iNitroBar , true );
			NGUITools.SetActive( iUI.iBtnJump.gameObject , true );
			NGUITools.SetActive( iUI.iBtnRush.gameObject , true );
			NGUITools.SetActive( iUI.iRushCD.gameObject , true );

			UmengSdk.GetEvent( "TRAINING_GAME_FINISH" );
		}
		else
		{
			NGUITools.SetActive( iUI.iBtnPause.gameObject , false );
			NGUITools.SetActive( iUI.iNitroBar , false );
			NGUITools.SetActive( iUI.iBtnJump.gameObject , false );
			NGUITools.SetActive( iUI.iBtnRush.gameObject , false );
		}

		iTeaching = null;
		Time.timeScale = 1;
		
		iUI.iTeach.CloseTeachUI();
	}
	
	public bool IsTeaching()
	{
		if( iTeaching != null )
		{
			return true;
		}
		return false;
	}
	
	#endregion

	#region System Time
	
	/// <summary>
	/// 慢动作.
	/// </summary>
	/// <param name="aDuring">A during.</param>
	public void SlowMotion( float aDuring )
	{
		// A non-positive duration is ignored; otherwise the game runs at half speed until
		// CheckSlowMotion winds it back.
		if( aDuring > 0 )
		{
			iSlowMotionTime = aDuring;
			Time.timeScale = 0.5f;
		}
	}
	
	/// <summary>
	/// 检查慢动作.
	/// </summary>
	/// <param name="aDelta">A delta.</param>
	private void CheckSlowMotion( float aDelta )
	{
		// While slow motion lasts, the camera moves in by 12 units per scaled second, down to 80%
		// of GameCameraL. Afterwards timeScale rises by twice the scaled delta each frame. At 60
		// fps from 0.5, each frame adds about 0.0167, so the game is back to 1 after roughly 30
		// frames. The camera then eases back out at 3 units per second.
		if( iSlowMotionTime > 0 && Time.timeScale < 1f )
		{
			iSlowMotionTime -= aDelta;
			if( iSlowMotionTime <= 0 )
			{
				iSlowMotionTime = 0;
			}

			//镜头
			if( iCamera.distance > CommonData.GameCameraL * 0.8f )
			{
				iCamera.distance -= 12f * aDelta;
			}
			else
			{
				iCamera.distance = CommonData.GameCameraL * 0.8f;
			}
		}
		else if( Time.timeScale > 0 )
		{
			//速度恢复
			if( Time.timeScale < 1f )
			{
				Time.timeScale += aDelta + aDelta;
			}
			if( Time.timeScale > 1f )
			{
				Time.timeScale = 1f;
			}

			//镜头恢复
			if( iCamera.distance < CommonData.GameCameraL )
			{
				iCamera.distance += 3f * aDelta;
			}
			else
			{
				iCamera.distance = CommonData.GameCameraL;
			}
		}
	}

	public void CameraKeepX( float aV )
	{
		// Switches the camera to the fixed-x mode with value aV; CameraSmoothFollow turns that
		// mode off again and sets the horizontal damping.
		iCamera.GetComponent<CameraFollow>().keepX = true;
		iCamera.GetComponent<CameraFollow>().keepXV = aV;
	}

	public void CameraSmoothFollow( float aTime )
	{
		iCamera.GetComponent<CameraFollow>().keepX = false;
		iCamera.GetComponent<CameraFollow>().lengthDamping = aTime;
	}

	/// <summary>
	/// 暂停
	/// </summary>
	public void Pause()
	{
		// timeScale 0 is the only pause flag, so IsPause reports slow motion (0.5) as not paused.
		Time.timeScale = 0;
	}

	public bool IsPause()
	{
		if( Time.timeScale > 0 )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 回复游戏（带时间）.
	/// </summary>
	/// <param name="aDelta">A delta.</param>
	public void Resume( float aDelta )
	{
		// This does not unpause at once; it stores a delay that CheckResume spends in real time.
		// Resume(0) never unpauses, because CheckResume acts only on positive values.
		iResumteTime = aDelta;
	}

	/// <summary>
	/// 检查回复
	/// </summary>
	/// <param name="aDelta">A delta.</param>
	private void CheckResume( float aDelta )
	{
		// Any frame with timeScale above 0 clears the countdown. Resume(3) while paused therefore
		// gives about three real seconds before timeScale returns to 1.
		if( iResumteTime > 0 && Time.timeScale == 0 )
		{
			iResumteTime -= aDelta;
			if( iResumteTime <= 0 )
			{
				Time.timeScale = 1f;
			}
		}
		else
		{
			iResumteTime = 0;
		}
	}

	public float GetResumeTime()
	{
		return iResumteTime;
	}

	#endregion

	#region Jump Control

	public void Replay()
	{
		Time.timeScale = 1;
		// Records the Over input before the scene reload, then frees unused assets and runs a
		// collection.
		SetInputRecoder( InputRecoder.InputType.Over );
		//释放资源
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Application.LoadLevel( "GameScene" );
	}

	/// <summary>
	/// 计算复活时间
	/// </summary>
	/// <param name="aDelta">A delta.</param>
	private void CheckReliveTime( float aDelta )
	{
		// Runs only while paused. When the value drops below 0, the result screen is shown once:
		// on the next frame the value is no longer positive, so the else branch zeroes it.
		if( iReliveTime > 0 && Time.timeScale == 0 )
		{
			iReliveTime -= aDelta;
			if( iReliveTime < 0 )
			{
				iUI.iResult.GetComponent<UIGameResult>().ShowResult();
			}
		}
		else
		{
			iReliveTime = 0;
		}
	}

	#endregion

	#region Player
	
	/// <summary>
	/// 玩家死亡
	/// </summary>
	public void Death()
	{
		// Mode 1 goes straight to the result screen. Other modes offer a relive while the round's
		// Rebirth count is below 3 and show the result after that.
		if( CommonData.cType == 1 )
		{
			iUI.iResult.GetComponent<UIGameResult>().ShowResult();
		}
		else
		{
			if( Controller().GetPlayer().RoundStatistics.Rebirth < 3 )
			{
				iUI.iResult.GetComponent<UIGameResult>().Relive();
			}
			else
			{
				iUI.iResult.GetComponent<UIGameResult>().ShowResult();
			}
		}
		
		// Closes the pause panel if it is open, so it cannot sit on top of the relive or result
		// screen.
		if( iUI.iPause.GetComponent<UIGamePause>().iPause.activeSelf )
		{
			NGUITools.SetActive( iUI.iPause.GetComponent<UIGamePause>().iPause , false );
		}

		StopEffectLoop();
	}
	
	/// <summary>
	/// 完成挑战
	/// </summary>
	public void Finish()
	{
		// The round is marked as counted before the result panel's Finish runs.
		Controller().GetPlayer().RoundStatistics.Count = 1;
		iUI.iResult.GetComponent<UIGameResult>().Finish();
	}
	
	/// <summary>
	/// 完成挑战，继续游戏
	/// </summary>
	public void ToRebirth()
	{
		// Unpauses before the runner respawns, and records the Rebirth input so a replay can
		// repeat it.
		Time.timeScale = 1;

		iPlayer.ToRebirth();

		SetInputRecoder( InputRecoder.InputType.Rebirth );
	}
	
	#endregion

	#region GameAction
	
	/// <summary>
	/// 回家
	/// </summary>
	public void ToHome()
	{
		// timeScale is global and persists across scene loads, so it is reset before leaving; the
		// string saved under "StartScene" selects what the start scene opens.
		Time.timeScale = 1;
		PlayerPrefs.SetString( "StartScene" , "challenge" );
		Application.LoadLevel("StartScene");
	}

	/// <summary>
	/// 到骑乘
	/// </summary>
	public void ToStartRide()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetString( "StartScene" , "ride" );
		Application.LoadLevel("StartScene");
	}
	/// <summary>
	/// 读技能
	/// </summary>
	public void ToStartSkill()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetString( "StartScene" , "skill" );
		Application.LoadLevel("StartScene");
	}
	/// <summary>
	/// 抽奖
	/// </summary>
	public void ToStartLuckDraw()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetString( "StartScene" , "luckDraw" );
		Application.LoadLevel("StartScene");
	}

	/// <summary>
	/// 播放场景音乐
	/// </summary>
	/// <param name="aIndex">A index.</param>
	public void PlayMusic( int aIndex )
	{
		// Out-of-range indices are ignored, and a clip that is already playing is not restarted.
		if( aIndex < 0 || aIndex >= iBMAC.Length )
		{
			return;
		}
		
		if( iBMAS.isPlaying )
		{
			if( iBMAS.clip == iBMAC[aIndex] )
			{
				return;
			}
			iBMAS.Stop();
		}
		iBMAS.clip = iBMAC[aIndex];
		iBMAS.loop = true;
		iBMAS.Play();
	}

	/// <summary>
	/// Routes effect clips through the voice sources, so the voice mute setting, not the effect
	/// mute, silences them.
	/// </summary>
	public void PlayEffect( int aIndex )
	{
		if( aIndex < 0 || aIndex >= iEMAC.Length )
		{
			return;
		}
		
		PlayeVoice( iEMAC[aIndex] );
	}
	
	/// <summary>
	/// 播放特效音效
	/// </summary>
	/// <param name="aAC">A a.</param>
	public void PlayeEffect( AudioClip aAC )
	{
		for( int i = 0; i < iEMAS.Length; i++ )
		{
			if( !iEMAS[i].isPlaying )
			{
				iEMAS[i].clip = aAC;
				iEMAS[i].loop = false;
				iEMAS[i].Play();
				break;
			}
		}
	}

	public void PlayeVoice( AudioClip aAC )
	{
		for( int i = 0; i < iVoiceMAS.Length; i++ )
		{
			if( !iVoiceMAS[i].isPlaying )
			{
				iVoiceMAS[i].clip = aAC;
				iVoiceMAS[i].loop = false;
				iVoiceMAS[i].Play();
				break;
			}
		}
	}

	public void PlayeEffectLoop( AudioClip aAC )
	{
		iELoopMAS.clip = aAC;
		iELoopMAS.loop = true;
		iELoopMAS.Play();
	}

	public void StopEffectLoop()
	{
		iELoopMAS.Stop();
	}
	
	/// <summary>
	/// 切换音效模式
	/// </summary>
	/// <param name="aOn">If set to <c>true</c> a on.</param>
	public void SetAudio( bool aOn )
	{
		// Mutes or unmutes music and the one-shot effect sources, but not the loop or voice
		// sources, and saves the choice as SettingSound 1 or 0.
		CommonData.mSound = aOn;
		if( aOn )
		{
			iBMAS.mute = false;
			for( int i = 0; i < iEMAS.Length; i++ )
			{
				iEMAS[i].mute = false;
			}
		}
		else
		{
			iBMAS.mute = true;
			for( int i = 0; i < iEMAS.Length; i++ )
			{
				iEMAS[i].mute = true;
			}
		}
		if( CommonData.mSound )
		{
			PlayerPrefs.SetInt("SettingSound",1);
		}
		else
		{
			PlayerPrefs.SetInt("SettingSound",0);
		}
	}

	
	public void SetAudioMusic( bool aOn )
	{
		// Updates the same CommonData.mSound flag as SetAudio but only mutes music, and does not
		// write PlayerPrefs.
		CommonData.mSound = aOn;
		if( aOn )
		{
			iBMAS.mute = false;
		}
		else
		{
			iBMAS.mute = true;
		}
	}
	
	public void SetAudioEffect( bool aOn )
	{
		CommonData.mSoundEffect = aOn;
		if( aOn )
		{
			for( int i = 0; i < iEMAS.Length; i++ )
			{
				iEMAS[i].mute = false;
			}
			iELoopMAS.mute = false;
		}
		else
		{
			for( int i = 0; i < iEMAS.Length; i++ )
			{
				iEMAS[i].mute = true;
			}
			iELoopMAS.mute = true;
		}
	}

	public void SetVoiceEffect( bool aOn )
	{
		CommonData.mVoice = aOn;
		if( aOn )
		{
			for( int i = 0; i < iVoiceMAS.Length; i++ )
			{
				iVoiceMAS[i].mute = false;
			}
		}
		else
		{
			for( int i = 0; i < iVoiceMAS.Length; i++ )
			{
				iVoiceMAS[i].mute = true;
			}
		}
	}
	
	public bool GetAudio()
	{
		return CommonData.mSound;
	}
	
	#endregion
	
	#region Runner

	/// <summary>
	/// 创建Player
	/// </summary>
	public void SetPlayer()
	{
		// The player is spawned at (0,2,0) and then initialised at PlayerPos. Its attributes are
		// summed with BaseAttribute's + operator from the human template, the current dragon if
		// any, each skill's entry for its current level, and every Forever goods item.
		GameObject p = (GameObject)Instantiate( Controller().PlayerPrefab , new Vector3( 0 , 2 , 0 ) , Quaternion.identity);
		iPlayer = p.GetComponent<Runner>();
		iPlayer.UpMax = CommonData.GameUpLine;
		iPlayer.DownMax = CommonData.GameDownLine;
		
		BaseAttribute ba = new BaseAttribute();
		HumanTemplate ht = CommonData.GetHumanTemplate( CommonData.CurrHuman );
		ba = ba + ht.BA;
		
		if( CommonData.CurrDragon >= 0 )
		{
			Dragon d = CommonData.myZoo.GetDragon( CommonData.CurrDragon );
			ba = ba + d.BA;
		}

		//Skill
		for( int i = 0; i < ht.SkillTID.Length; i++ )
		{
			Skill s = CommonData.GetSkillByTemplate( ht.SkillTID[i] );
			// Skills that are missing or have a negative level are skipped, which also keeps the
			// BA[s.Level] index from going negative.
			if( s != null && s.Level >= 0 )
			{
				ba = ba + s.ST.BA[s.Level];
			}
		}

		//Common Gift
		Goods[] mGifts = CommonData.GetMyPacket().GetGoodsByType( (int)GoodsTemplate.GoodsType.Forever );
		if( mGifts.Length > 0 )
		{
			for( int i = 0; i < mGifts.Length; i++ )
			{
				ba = ba + mGifts[i].TT.BA;
			}
		}

		iPlayer.SetAttribute( ba );
		iPlayer.Init( PlayerPos );
		
		// The camera target is set last, after Init has positioned the player.
		iCamera.target = iPlayer.transform;
	}
	
	public Runner GetPlayer()
	{
		return iPlayer;
	}
	
	#endregion

	#region Background

	/// <summary>
	/// 创建背景
	/// </summary>
	private void InitBackground()
	{
		//创建背景
		if( iBgList == null || iBgList.Count == 0 )
		{
			iBgList = new List<GameObject>();
			iBackgroundPrbsUse = new GameObject[ 4 ];

			if( CommonData.SceneryID == 0 )
			{
				for( int i = 0; i < 4; i++ )
				{
					iBackgroundPrbsUse[i] = iBackgroundNewPrbs[i];
				}
			}
			else if( CommonData.SceneryID == 1 )
			{
				for( int i = 0; i < 4; i++ )
				{
					iBackgroundPrbsUse[i] = iBackgroundNewPrbs[i + 4];
				}
			}
			else if( CommonData.SceneryID == 2 )
			{
				for( int i = 0; i < 4; i++ )
				{
					iBackgroundPrbsUse[i] = iBackgroundNewPrbs[i + 8];
				}
			}
			for( int i = 0; i < iBackgroundPrbsUse.Length; i++ )
			{
				GameObject prev = null;
				int bgCount = iBackgroundPrbsUse[i].GetComponent<Background>().Count;
				for( int j = 0; j < bgCount; j++ )
				{
					prev = CreatBackground( iBackgroundPrbsUse[i] , prev );
				}
			}
		}
		else
		{
			//还原背景
			for( int i = 0; i < iBgList.Count; i++ )
			{
				Background b = iBgList[i].GetComponent<Background>();
				if( b.BGPrev == null )
				{
					RestBackground( iBgList[i] , new Vector3( -b.Range.x / 2 , b.Height , b.Deep ) );
				}
			}
		}
	}
	
	/// <summary>
	/// A head is placed at -Range.x/2. Each later instance is linked as BGNext of aPrev and placed
	/// one Range.x beyond aPrev's x, at the prefab's Height and Deep. The camera and target
	/// position go to SetTarget.
	/// </summary>
	private GameObject CreatBackground( GameObject aPrefab , GameObject aPrev )
	{
		//创建背景
		GameObject o = (GameObject)Instantiate( aPrefab , new Vector3( 0 , 0 , 0 ) , Quaternion.identity);
		Background s = o.GetComponent<Background>();
		s.BGPrev = aPrev;
		if( aPrev != null )
		{
			//有上一个背景
			Background p = aPrev.GetComponent<Background>();
			p.BGNext = o;
			s.BGNext = null;
			s.SetTarget( iCamera.gameObject , new Vector3( aPrev.transform.position.x + s.Range.x , s.Height , s.Deep ) );
		}
		else
		{
			//没有上一个背景
			s.BGPrev = null;
			s.BGNext = null;
			s.SetTarget( iCamera.gameObject , new Vector3( -s.Range.x / 2 , s.Height , s.Deep ) );
		}
		
		iBgList.Add( o );
		
		return o;
	}

	/// <summary>
	/// Walks the chain through BGNext, placing each instance one Range.x after the one just moved.
	/// </summary>
	private void RestBackground( GameObject aBGO , Vector3 aPos )
	{
		Background bck = aBGO.GetComponent<Background>();
		if( aBGO != null && bck != null )
		{
			aBGO.transform.position = aPos;
			if( bck.BGNext != null )
			{
				RestBackground( bck.BGNext , new Vector3( bck.transform.position.x + bck.Range.x , bck.Height , bck.Deep ) );
			}
		}
	}
	
	/// <summary>
	/// 检查背景对象
	/// </summary>
	private void CheckBackground()
	{
		for( int i = 0; i < iBgList.Count; i++ )
		{
			GameObject bgo = iBgList[i];
			Background bd = bgo.GetComponent<Background>();
			// Only chain heads are checked. When the camera is more than InvalidDis past a head,
			// RefreshPos is called on that head.
			if( bd.BGPrev == null )
			{
				//背景第一个对象检查
				if( iCamera.transform.position.x - bd.transform.position.x > bd.InvalidDis )
				{
					//重新开始
					bd.RefreshPos();
				}
			}
		}
	}

	#endregion

	#region Path
	
	/// <summary>
	/// 赛道列表
	/// </summary>
	/// <param name="aPC">A P.</param>
	public void AddShowPath( PathFactory.PathCell aPC , bool aNew )
	{
		if( aNew )
		{
			// When a new cell changes Depth, the last model of the previous cell gets its switch
			// collider enabled, aimed at the new cell's start z. For example, a change from depth
			// 0 to depth 1 starting at z=2 gives that collider a PosZ of 2.
			if( iPathList.Count > 0 &&
				aPC.Depth != iPathList[iPathList.Count-1].Depth )
			{
				PathFactory.PathCell cell = aPC;
				PathFactory.PathCell pCell = iPathList[iPathList.Count-1];
				GameObject path = pCell.ModelObj[pCell.ModelObj.Count-1];
				path.GetComponent<Path>().switchCollider.SetActive( true );
				path.GetComponent<Path>().switchCollider.GetComponent<PathSwitchDirect>().PosZ = cell.StartPos.z;
			}
		}
		iPathList.Add( aPC );
	}
	
	/// <summary>
	/// 赛道附加
	/// </summary>
	/// <param name="aPMC">A P.</param>
	public void AddShowPathMores( PathFactory.PathMoreCell aPMC )
	{
		if( aPMC.decObj != null )
		{
			iPathMoreList.Add( aPMC.decObj );
		}
	}
	
	/// <summary>
	/// 砖块对象
	/// </summary>
	/// <param name="aBC">A BC.</param>
	public void AddShowBricks( PathFactory.BrickCell aBC )
	{
		if( aBC.brickObj != null )
		{
			iBrickList.Add( aBC.brickObj );
		}
	}
	
	/// <summary>
	/// 物品对象
	/// </summary>
	/// <param name="aIC">A I.</param>
	public void AddShowItem( PathFactory.ItemCell aIC )
	{
		if( aIC.itemObj != null )
		{
			// One item cell may carry several objects; null entries are skipped.
			for( int i = 0; i < aIC.itemObj.Count; i++ )
			{
				if( aIC.itemObj[i] != null )
				{
					iItemList.Add( aIC.itemObj[i] );
				}
			}
		}
	}
	
	/// <summary>
	/// 检查路径对象
	/// </summary>
	private void UpdatePath()
	{
		PathFactory.GetInstance().UpdateRndX();

		// When less than 40 units of track remain ahead of the player, the factory extends it, but
		// only if at least one cell is already tracked. Otherwise one list is swept per call,
		// chosen by iCheckCount % 4.
		if( PathFactory.GetInstance().maxPosX - iPlayer.transform.position.x < 40 )
		{
			if( iPathList.Count > 0 )
			{
				PathFactory.GetInstance().CreatePath();
			}
		}
		else
		{
			// This runs on odd frames only, so each of the four lists is swept about once every
			// eight frames.
			int index = (int)( iCheckCount % 4 );
			float lastX = 0;
			if( index == 0 )
			{
				for( int i = 0; i < iPathList.Count; i++ )
				{
					// A cell ends at StartPos.x + RealLength + Spaces * OFFSET_PRE_SPACES, and all
					// of its models are returned once the player is 25 units past that end.
					lastX = iPathList[i].StartPos.x + iPathList[i].RealLength + iPathList[i].Spaces * PathFactory.OFFSET_PRE_SPACES;
					if( iPlayer.transform.position.x > lastX + 25 )
					{
						GameObject[] goA = iPathList[i].ModelObj.ToArray();
						for( int j = 0; j < goA.Length; j++ )
						{
							gamePool.UnspawnmyPath( goA[j].GetComponent<Path>().iPathType , goA[j] );
						}
						iPathList.RemoveAt( i );
					}
				}
			}
			else if( index == 1 )
			{
				for( int i = 0; i < iPathMoreList.Count; i++ )
				{
					lastX = iPathMoreList[i].transform.position.x;
					if( iPlayer.transform.position.x > lastX + 15 )
					{
						int typeIndex = (int)iPathMoreList[i].GetComponent<PathMore>().iType;
						// The pool index is the type value minus 1; the same offset is used for
						// bricks and items.
						gamePool.UnspawnmyPathMore( typeIndex-1 , iPathMoreList[i] );
						iPathMoreList.RemoveAt( i );
					}
				}
			}
			else if( index == 2 )
			{
				for( int i = 0; i < iBrickList.Count; i++ )
				{
					lastX = iBrickList[i].transform.position.x;
					if( iPlayer.transform.position.x > lastX + 15 )
					{
						// Inactive bricks leave the list without being returned to the pool.
						if( iBrickList[i].activeSelf )
						{
							int typeIndex = (int)iBrickList[i].GetComponent<Brick>().brickType;
							gamePool.UnspawnmyBrick( typeIndex-1 , iBrickList[i] );
						}
						iBrickList.RemoveAt( i );
					}
				}
			}
			else if( index == 3 )
			{
				for( int i = 0; i < iItemList.Count; i++ )
				{
					lastX = iItemList[i].transform.position.x;
					if( iPlayer.transform.position.x > lastX + 15 )
					{
						Item it = iItemList[i].GetComponent<Item>();
						gamePool.UnspawnmyItem( (int)it.itemType-1 , iItemList[i] );
						iItemList.RemoveAt( i );
					}
				}
			}
			iCheckCount ++;
		}
	}
	
	/// <summary>
	/// 梦幻赛道
	/// </summary>
	public void ToDreamPath()
	{
		// The cell containing the player's x is passed on, or a new empty cell if none contains
		// it. All tracked objects are released first. The dream path length is DreamSpeed *
		// (DreamTime + 1); for example, speed 20 and time 5 give 120 units.
		PathFactory.PathCell pCell = new PathFactory.PathCell();
		float px = iPlayer.transform.position.x;
		for( int i = 0; i < iPathList.Count; i++ )
		{
			if( px >= iPathList[i].StartPos.x && px <= iPathList[i].StartPos.x + iPathList[i].RealLength + iPathList[i].Spaces * PathFactory.OFFSET_PRE_SPACES )
			{
				pCell = iPathList[i];
				break;
			}
		}

		ReleaseAllRes();//释放所有资源

		float dis = iPlayer.DreamSpeed * ( iPlayer.DreamTime + 1 );//距离计算
		PathFactory.GetInstance().CreateDreamPath( dis , pCell , iPlayer.transform.position.z , px );

		Controller().PlayEffect( 4 );
		Controller().PlayeEffect( Controller().iMusicEMAC[7] );
		// The integer Random.Range picks one of messages 29 to 32.
		iUI.iMessage.ShowMessage( ConstData.Message[Random.Range( 29 , 33 )] );
	}

	/// <summary>
	/// 拯救赛道
	/// </summary>
	/// <param name="distance">Distance.</param>
	/// <param name="posZ">Position Z.</param>
	public void ToFlyPath( float distance , float posZ )
	{
		// Releases all tracked objects, then builds a fly path of the given length at posZ,
		// starting from the player's x.
		ReleaseAllRes();//释放所有资源
		PathFactory.GetInstance().CreateFlyPath( distance , posZ , iPlayer.transform.position.x );
		Controller().PlayEffect( 8 );
	}

	#endregion

	#region Game Action
	
	/// <summary>
	/// 设置奖励信息
	/// </summary>
	/// <param name="isFinish">If set to <c>true</c> a finish.</param>
	public void SetRoundInfo( bool isFinish )
	{
		//Money
		int mMoney = CommonData.Money() + ( int )( ( GetPlayer().Money + GetRewardMoney() ) * ( 1 + GetPlayer().MoneyPer ) );
		CommonData.SetMoney( mMoney );
		GetPlayer().RoundStatistics.Count = 1;
		if( CommonData.CurrDragon < 0 )
		{
			// Barefoot is 1 while the round is added to the totals. After that it is replaced with
			// -2 or the dragon ID in the copy handed to the missions.
			GetPlayer().RoundStatistics.Barefoot = 1;
		}
		
		if( CommonData.cType == 0 || CommonData.cType == 3 )
		{
			GetPlayer().RoundStatistics.Length = (int)Controller().GetPlayer().transform.position.x;
			GetPlayer().RoundStatistics.MaxLength = (int)Controller().GetPlayer().RoundStatistics.Length;
		}
		else if( CommonData.cType == 2 )
		{
			GetPlayer().RoundStatistics.Length = (int)Controller().GetPlayer().transform.position.x;
			GetPlayer().RoundStatistics.MaxLength = (int)Controller().GetPlayer().RoundStatistics.Length;
		}
		else if( CommonData.cType == 1 )
		{
			if( isFinish )
			{
				GetPlayer().RoundStatistics.Length = (int)Controller().GetPlayer().transform.position.x;
				// Mode 1 stores the best time only on a finish, in seconds, because
				// GetChallengeTime returns milliseconds.
				GetPlayer().RoundStatistics.MaxTime[CommonData.GetChallengePathID()] = Controller().GetChallengeTime() / 1000f;
			}
		}
		
		CommonData.GameStatistics[CommonData.cType] = CommonData.CurrSta() + GetPlayer().RoundStatistics;
		if( CommonData.CurrDragon < 0 )
		{
			GetPlayer().RoundStatistics.Barefoot = -2;
		}
		else
		{
			GetPlayer().RoundStatistics.Barefoot = CommonData.CurrDragon;
		}
		//egg fragments
		CommonData.SetEggFragments( CommonData.EggFragments() + GetPlayer().RoundStatistics.Item[(int)Item.ITEM_TYPE.DRAGON_FRAGMENT] );
		// Only the mode's own slot and slot 4 are filled, both with the same round statistics; the
		// other slots stay null.
		Statistics[] mSta = new Statistics[5];
		mSta[CommonData.cType] = GetPlayer().RoundStatistics;
		mSta[4] = GetPlayer().RoundStatistics;
		int[] mis = CommonData.GetMyMissionManager().RefreshMission( CommonData.GameStatistics , mSta );
		int[] ach = CommonData.GetMyMissionManager().RefreshAchievement( CommonData.GameStatistics , mSta );

		if( mis != null && mis.Length > 0 )
		{
			for( int i = 0; i < mis.Length; i++ )
			{
				UmengSdk.GetEvent( "QUEST_CLEAR" , CommonData.GetMyMissionManager().GetMission( mis[i] ).Name + "_" + mis[i] );
			}
		}
		if( ach != null && ach.Length > 0 )
		{
			for( int i = 0; i < ach.Length; i++ )
			{
				UmengSdk.GetEvent( "ACHIVE_CLEAR" , CommonData.GetMyMissionManager().GetAchievement( ach[i] ).Name + "_" + ach[i] );
			}
		}

		// An unfinished mode-1 round shows no completed missions or achievements, although both
		// refresh calls above have already run.
		if( CommonData.cType == 1 && !isFinish )
		{
			Controller().iUI.iResult.GetComponent<UIGameResult>().GetFinishMission( new int[0] , new int[0] );
		}
		else
		{
			Controller().iUI.iResult.GetComponent<UIGameResult>().GetFinishMission( mis , ach );
		}
		
		CommonData.Save( true );
	}

	/// <summary>
	/// 麦克风检查
	/// </summary>
	private void CheckMic()
	{
		// Acts only while unpaused and under the brick-burn buff. Once the hold time is reached,
		// ToBlow is called on every frame that loudness stays at or above MicLV.
		if( iMic != null && !IsPause() )
		{
			if( iPlayer.IsItemBuffer( Item.ITEM_TYPE.BRICK_BURN_BUFF ) )
			{
				//粉碎buffer
				if( iMic.loudness >= MicLV )
				{
					iMicLVTime += Time.deltaTime;
					if( iMicLVTime >= MicLVTime )
					{
						iPlayer.ToBlow();
					}
				}
				else
				{
					iMicLVTime = 0;
				}
			}
			else
			{
				iMicLVTime = 0;
			}
		}
	}

	private void ReleaseAllRes()
	{
		// maxPosX is reset, and every tracked object is returned or dropped. Paths and decorations
		// are returned whether or not they are active, while bricks and items are returned only if
		// active.
		PathFactory.GetInstance().maxPosX = 0;
		for( int i = 0; i < iPathList.Count; i++ )
		{
			GameObject[] goA = iPathList[i].ModelObj.ToArray();
			for( int j = 0; j < goA.Length; j++ )
			{
				gamePool.UnspawnmyPath( goA[j].GetComponent<Path>().iPathType , goA[j] );
			}
		}
		iPathList.Clear();
		for( int i = 0; i < iPathMoreList.Count; i++ )
		{
			int typeIndex = (int)iPathMoreList[i].GetComponent<PathMore>().iType;
			gamePool.UnspawnmyPathMore( typeIndex-1 , iPathMoreList[i] );
		}
		iPathMoreList.Clear();
		for( int i = 0; i < iBrickList.Count; i++ )
		{
			if( iBrickList[i].activeSelf )
			{
				int typeIndex = (int)iBrickList[i].GetComponent<Brick>().brickType;
				gamePool.UnspawnmyBrick( typeIndex-1 , iBrickList[i] );
			}
		}
		iBrickList.Clear();
		for( int i = 0; i < iItemList.Count; i++ )
		{
			if( iItemList[i].activeSelf )
			{
				Item it = iItemList[i].GetComponent<Item>();
				gamePool.UnspawnmyItem( (int)it.itemType-1 , iItemList[i] );
			}
		}
		iItemList.Clear();
	}
	
	private void CheckChallengeDistance()
	{
		// Mode 1 counts the time up using the scaled delta, so it stops while paused.
		AddChallengeTime( Time.deltaTime );

		PathData pd = CommonData.GetPathData( CommonData.GetChallengePathID() );
		// The remaining distance is Length * Loop - RunDis. For example, with Length 500 and Loop
		// 3, effect 17 fires at runs 1200–1201 and effect 18 at runs 1000–1001, the start of the
		// last lap.
		if( pd.Length * pd.Loop - CommonData.RunDis() >= 299 && pd.Length * pd.Loop - CommonData.RunDis() <= 300 )
		{
			PlayEffect( 17 );
		}
		if( pd.Loop > 1 && pd.Length * pd.Loop - CommonData.RunDis() > pd.Length-1 && pd.Length * pd.Loop - CommonData.RunDis() <= pd.Length )
		{
			PlayEffect( 18 );
		}
		// The challenge finishes once the run distance passes the end of the generated track.
		if( CommonData.RunDis() > PathFactory.GetInstance().maxPosX )
		{
			Finish();
		}
	}
	
	/// <summary>
	/// 检查挑战时间
	/// </summary>
	/// <param name="aDelta">A delta.</param>
	private void CheckChallengeTime( float aDelta )
	{
		// Counts down in real time while unpaused, announcing cues in 0.1 s windows just below 59,
		// 29, 20, 15, 10, 5 and 2 seconds. When the time drops below 0 it is clamped to 0, so
		// Finish runs only once.
		if( iRunTime > 0 && Time.timeScale != 0 )
		{
			iRunTime -= aDelta;
			if( iRunTime > 58.9 && iRunTime < 59.0 )
			{
				Controller().iUI.iMessage.ShowMessage( ConstData.Message[58] );
			}
			else if( iRunTime > 28.9 && iRunTime < 29.0 )
			{
				Controller().iUI.iMessage.ShowMessage( ConstData.Message[59] );
			}
			else if( iRunTime > 19.9 && iRunTime < 20.0 )
			{
				PlayEffect( 12 );
			}
			else if( iRunTime > 14.9 && iRunTime < 15.0 )
			{
				PlayEffect( 13 );
				Controller().iUI.iMessage.ShowMessage( ConstData.Message[60] );
			}
			else if( iRunTime > 9.9 && iRunTime < 10.0 )
			{
				PlayEffect( 14 );
				Controller().iUI.iMessage.ShowMessage( ConstData.Message[61] );
			}
			else if( iRunTime > 4.9 && iRunTime < 5.0 )
			{
				Controller().iUI.iMessage.ShowMessage( ConstData.Message[62] );
			}
			else if( iRunTime > 1.9 && iRunTime < 2.0 )
			{
				Controller().iUI.iMessage.ShowMessage( ConstData.Message[63] );
			}

			if( iRunTime < 0 )
			{
				iRunTime = 0;
				Finish();
			}
		}
	}
	
	/// <summary>
	/// 获取挑战时间
	/// </summary>
	/// <returns>The challenge time.</returns>
	public float GetChallengeTime()
	{
		// Returns milliseconds, as SetRoundInfo divides by 1000.
		return iRunTime * 1000f;
	}

	public void AddChallengeTime( float adTime )
	{
		iRunTime += adTime;
	}

	/// <summary>
	/// 检查使用复活和护盾
	/// </summary>
	/// <param name="aDelta">A delta.</param>
	private void CheckUseFH( float aDelta )
	{
		//复活
		if( iFutouCDTime > 0 && Time.timeScale != 0 )
		{
			iFutouCDTime -= aDelta;
			if( iFutouCDTime < 0 )
			{
				iFutouCDTime = 0;
			}
		}
		//血小于10％
		if( iUI.useFutouActive )
		{
			if( iPlayer.GetEnergy() <= iPlayer.GetEnergyMax() * 0.1f )
			{
				//可以复活
				Goods[] gts = CommonData.GetMyPacket().GetGoodsByType( ( int )GoodsTemplate.GoodsType.Launch_Futou );
				iPlayer.AddAttribute( gts[0].TT.BA , true );
				CommonData.GetMyPacket().AddGoods( gts[0].TID , -1 );
				PlayParticle( iPlayer.iUIHealEffect );
				
				iUI.useFutouActive = false;
				iFutouCDTime = gts[0].TT.CDTime;

				UmengSdk.GetEvent( UmengSdk.UM_Challenge_Type[CommonData.cType] + "CONSUME" , gts[0].TT.Name + "_" + gts[0].TT.ID );
			}
		}

		//护盾
		if( iHudunCDTime > 0 && Time.timeScale != 0 )
		{
			iHudunCDTime -= aDelta;
			if( iHudunCDTime < 0 )
			{
				iHudunCDTime = 0;
			}
		}
	}

	public bool IsCanUseShield()
	{
		if( iUI.useShieldActive )
		{
			return true;
		}
		return false;
	}

	public void UseShield()
	{
		// Spends one Launch_Shield item, starts its cooldown and clears the ready flag; at least
		// one such item must exist.
		Goods[] gts = CommonData.GetMyPacket().GetGoodsByType( ( int )GoodsTemplate.GoodsType.Launch_Shield );
		CommonData.GetMyPacket().AddGoods( gts[0].TID , -1 );

		iHudunCDTime = gts[0].TT.CDTime;
		iUI.useShieldActive = false;

		UmengSdk.GetEvent( UmengSdk.UM_Challenge_Type[CommonData.cType] + "CONSUME" , gts[0].TT.Name + "_" + gts[0].TT.ID );
	}

	/// <summary>
	/// 计算奖励金币数额
	/// </summary>
	/// <returns>The reward money.</returns>
	public int GetRewardMoney()
	{
		// Below 3000 units the reward is 500x/(6000-x), so 1000 units give 100. Above that it is
		// 500 + 1000(x-3000)/x, so 6000 units give 1000. Both formulas give 500 at 3000, and the
		// reward approaches 1500 for long runs.
		float mMoney = 0;
		float mDist = GetPlayer().transform.position.x;
		
		if( mDist <= 3000 )
		{
			mMoney = 500 * mDist / ( 6000 - mDist );
		}
		else
		{
			mMoney = 500 + 1000 * ( mDist - 3000 ) / mDist;
		}
		
		return ( int )mMoney;
	}
	
	#endregion

	#region Replay
	
	public void SetInputRecoder( InputRecoder.InputType aType )
	{
		if( !iIsReplay )
		{
			InputRecoder i = new InputRecoder();
			// Stamps the input with the current FixedUpdate count.
			i.iFrameCount = iFixFrameCount;
			i.iType = aType;
			iReplayInput.Add( i );
		}
	}

	public void SetItemRecorder( int aID )
	{
		if( !iIsReplay )
		{
			iReplayItem.Add( aID );
		}
	}

	#endregion

	#region Particle

	public static void PlayParticle( GameObject aPO , Vector3 aPos )
	{
		if( aPO == null )
		{
			return;
		}
		// Moves the object, then plays it and its children without forcing a restart.
		aPO.transform.position = aPos;
		PlayParticle( aPO );
	}

	/// <summary>
	/// Activates the object and plays its system. aImme stops a running system first so it starts
	/// over. When called during a pause, an UnpauseParticleSystem is added once. All children are
	/// handled recursively with the same aImme.
	/// </summary>
	public static void PlayParticle( GameObject aPO , bool aImme = false )
	{
		if( aPO == null )
		{
			return;
		}
		if( !aPO.activeSelf )
		{
			aPO.SetActive( true );
		}
		if( aPO.particleSystem != null )
		{
			if( !aPO.particleSystem.isPlaying || aImme )
			{
				if( aPO.particleSystem.isPlaying )
				{
					aPO.particleSystem.Stop();
				}
				aPO.particleSystem.Play();
			}
			else
			{
				aPO.particleSystem.Play();
			}

			if( Time.timeScale == 0 )
			{
				if( aPO.GetComponent<UnpauseParticleSystem>() == null )
				{
					aPO.AddComponent<UnpauseParticleSystem>();
				}
			}
		}

		for( int i = 0; i < aPO.transform.childCount; i++ )
		{
			PlayParticle( aPO.transform.GetChild( i ).gameObject , aImme );
		}
	}

	public static void PauseParticle( GameObject aPO , bool aSetUnActive = false )
	{
		if( aPO == null )
		{
			return;
		}
		if( aPO.particleSystem != null )
		{
			if( aPO.particleSystem.isPlaying )
			{
				aPO.particleSystem.Pause();
			}
		}

		for( int i = 0; i < aPO.transform.childCount; i++ )
		{
			// Children are paused but never deactivated; only the root honours aSetUnActive.
			PauseParticle( aPO.transform.GetChild( i ).gameObject );
		}
		
		if( aSetUnActive )
		{
			aPO.SetActive( false );
		}
	}

	public static void StopParticle( GameObject aPO , bool aSetUnActive = false )
	{
		if( aPO == null )
		{
			return;
		}
		if( aPO.particleSystem != null )
		{
			aPO.particleSystem.Stop();
		}
		
		for( int i = 0; i < aPO.transform.childCount; i++ )
		{
			// Unlike PauseParticle, this passes aSetUnActive to every child.
			StopParticle( aPO.transform.GetChild( i ).gameObject , aSetUnActive );
		}

		if( aSetUnActive )
		{
			aPO.SetActive( false );
		}
	}

	#endregion

	#region All Animation

	/// <summary>
	/// Must be started as a coroutine. With ignoreTimeScale, it advances normalizedTime from
	/// realtimeSinceStartup and samples at the end of each frame, so it plays during a pause. For a
	/// 2 s clip, 1 s of real time gives 0.5.
	/// </summary>
	public IEnumerator PlayAnimation( Animation animation , string clipName , bool ignoreTimeScale , System.Action onComplete )
	{
		if( ignoreTimeScale )
		{
			//节点参数
			AnimationState _currState = animation[clipName];
			bool isPlaying = true;
			float _progressTime = 0.0f;
			float _timeAtLastFrame = 0.0f;
			float _timeAtCurrentFrame = 0.0f;
			bool _inReversePlaying = false;
			float _deltaTime = 0.0f;
			
			animation.Play( clipName );	
			_timeAtLastFrame = Time.realtimeSinceStartup;
			while( isPlaying )
			{
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				_deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;
				_progressTime += _deltaTime;

				_currState.normalizedTime = _inReversePlaying ? 1.0f - _progressTime / _currState.length : _progressTime / _currState.length;
				animation.Sample();
				
				if( _progressTime >= _currState.length )
				{
					// Loop restarts the progress and PingPong also flips direction. ClampForever
					// never ends the loop, so onComplete is not reached. Default and any other
					// wrap mode end playback.
					switch( _currState.wrapMode )
					{
					case WrapMode.Loop:
						_progressTime = 0.0f;
						break;
					case WrapMode.PingPong:
						_progressTime = 0.0f;
						_inReversePlaying = !_inReversePlaying;
						break;
					case WrapMode.ClampForever:
						/* do nothing */
						break;
					case WrapMode.Default:
						Debug.LogWarning("A Default Anim Finished. Animation should be played with wrap mode specified.");
						isPlaying = false;
						break;
					default:
						isPlaying = false;
						break;
					}
				}
				yield return new WaitForEndOfFrame();
			}
			
			// One more frame passes before onComplete is invoked.
			yield return null;

			if( onComplete != null )
			{
				onComplete();
			}
		}
		else if( onComplete != null )
		{
			// This branch leaves timing to Unity and does not call onComplete.
			Debug.LogWarning("onComplete will not be called when you set \"ignoreTimeScale\" to true. Use Unity's animation handler instead!)");
			animation.Play( clipName );
		}
	}

	#endregion
}
