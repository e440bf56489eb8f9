/*
 * Path selection list for challenges. Refresh rebuilds entries for unlocked paths, each wired
 * through UIItemMessage to GetPath, which stores the chosen path ID and rebuilds. ButtonGo loads
 * the game once a path is chosen, and ButtonBack returns to the challenge screen. Only the
 * one-argument Init also sets the localized labels of the two buttons.
 */
using UnityEngine;
public class UIStartChallengePath : AbsListViewUI {
	public GameObject listItemPathPrefab;
	public UIButton iButtonStart;
	public UIButton iButtonBack;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	public override void Init(GameObject aControll, GameObject aPrev)
	{
		base.Init (aControll, aPrev);
		this.Refresh ();
	}
	public override void Init(GameObject aControll)
	{
		base.Init(aControll);
		this.Refresh ();
		iButtonStart.GetComponentInChildren<UILabel> ().text = ConstData.GetLocalString (14);
		iButtonBack.GetComponentInChildren<UILabel> ().text = ConstData.GetLocalString (15);
	}
	public override void Refresh()
	{
		foreach (Transform aT in iList.transform) {
			UnityEngine.Object.Destroy(aT.gameObject);
		}
		// Walks from the last path down to index 1, so index 0 never gets an entry and entries are
		// added in descending order. Path 1 is always shown, and path i only if MaxTime[i-1] is
		// above zero. For example, five paths with only MaxTime[1] set give entries for paths 2
		// and 1.
		for(int i=CommonData.GetPathDataCount()-1; i>0; i--){
			//显示第一条关卡
			if(i==1||CommonData.CurrSta().MaxTime[i-1]>0){
				GameObject listItem = CreatPathItem(CommonData.GetPathData(i));
				listItem.transform.parent = iList.transform;
				listItem.transform.localPosition=new Vector3(0, 0, 0);
				listItem.transform.localScale=new Vector3(1,1,1);
			}
		}
	}
	
	public override void Recovery()
	{
		Refresh ();
		ResetListPos ();
	}
	//创建路径成绩列表元素对象
	GameObject CreatPathItem(PathData tPath)
	{
		//创建
		GameObject tlistItemObject = (GameObject)UnityEngine.Object.Instantiate(listItemPathPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		//为拖拽UI
		UIDraggableCamera dra = this.iListCamera.GetComponent<UIDraggableCamera> ();
		// The item and all its children point their UIDragCamera at the list camera, so dragging
		// on an entry scrolls the list.
		tlistItemObject.GetComponent<UIDragCamera> ().draggableCamera = dra;
		UIDragCamera[] uidras = tlistItemObject.GetComponentsInChildren<UIDragCamera> ();
		for (int i = 0; i < uidras.Length; i++) {
			uidras[i].draggableCamera=dra;
		}
		ListItemChallengePath tlistItem = tlistItemObject.GetComponent<ListItemChallengePath>();
		tlistItem.SetValue(tPath);
		//处理UIUIButtonMessage 未知类型。替代：如果要把点击和拖拽支持，需要像角色模式一样自定义Add UIItemMessage点击事件
		UIItemMessage tMe = tlistItem.GetComponent<UIItemMessage>();
		tMe.target=this.gameObject;
		tMe.functionName="GetPath";
		tMe.messageContent=tlistItemObject;
		return tlistItemObject;
	}
	void GetPath(GameObject aUIP)
	{
		ListItemChallengePath tLIC = aUIP.GetComponent<ListItemChallengePath>();
		CommonData.SetChallengePathID(tLIC.ID);
		Refresh ();
		// repositionNow makes the UITable lay out the rebuilt entries again.
		iList.GetComponent <UITable>().repositionNow =true;
	}

	public void ButtonBack()
	{
		StartController.Controller ().iUI.ToChallenge ();
		//播放音效
		StartController.Controller().PlayEffect(14);
	}
	public void ButtonGo()
	{
		//播放音效
		StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
		// A path ID of 0 or less means no path is chosen, so a popup with local string 49 is shown
		// instead.
		if (CommonData.GetChallengePathID () > 0) {
			StartController.Controller().LoadGameScene();
			// Two analytics events are sent, keyed by the challenge type prefix. The second also
			// carries the path's name and ID joined by an underscore.
			UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"START_COUNT");

			UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType]+"PLAY",
			              	CommonData.GetPathData(CommonData.GetChallengePathID()).Name+"_"+CommonData.GetPathData(CommonData.GetChallengePathID()).ID);
		} else {
			StartController.Controller().Pop.PopWait (string.Empty,ConstData.GetLocalString (49),2f,false,false);
			StartController.Controller().PlayEffect(18);
		}
	}
}
