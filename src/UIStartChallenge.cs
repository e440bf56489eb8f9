/*
 * Challenge mode list screen. Refresh rebuilds two entries, from challenge templates 3 and 1, and
 * sets which teachCloseBtn buttons work for the current tutorial step; both Init overloads and
 * Recovery call it. Each entry's UIItemMessage calls GetChallenge with the entry, which stores its
 * mode in CommonData.cType and moves to the rank screen.
 */
using UnityEngine;
public class UIStartChallenge : AbsListViewUI {
	public GameObject listItemChallengePrefab;
	public UIButton[] teachCloseBtn;

	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	public override void Init(GameObject aControll, GameObject aPrev)
	{
		base.Init (aControll, aPrev);
		Refresh ();
	}
	public override void Init(GameObject aControll)
	{
		base.Init(aControll);
		Refresh ();
	}
	public override void Refresh()
	{
		// Destroy takes effect at the end of the frame, so the old entries are still under the
		// list while the new ones are added.
		foreach (Transform aT in iList.transform) {
			UnityEngine.Object.Destroy(aT.gameObject);
		}

		GameObject listItem = CreatChallengeItem(CommonData.GetChallTemplate(3));
		listItem.transform.parent = iList.transform;
		listItem.transform.localPosition=new Vector3(0, 0, 0);
		listItem.transform.localScale=new Vector3(1,1,1);

		GameObject listItem2 = CreatChallengeItem(CommonData.GetChallTemplate(1));
		listItem2.transform.parent = iList.transform;
		listItem2.transform.localPosition=new Vector3(0, 0, 0);
		listItem2.transform.localScale=new Vector3(1,1,1);
		//触发未看过的新手引导
		if (StartController.Controller().IsTeaching()) {
			if(StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.Ride){
				StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeachNew.TeachUI.Ride);
				for(int i=0;i<teachCloseBtn.Length;i++){
					teachCloseBtn[i].isEnabled=false;
				}
			}else if(StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.Human){
				teachCloseBtn[0].isEnabled=true;
				StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeachNew.TeachUI.Human);
				for(int i=1;i<teachCloseBtn.Length;i++){
					teachCloseBtn[i].isEnabled=false;
				}
			}else if(StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.CType){
				StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeachNew.TeachUI.CType);
				for(int i=1;i<teachCloseBtn.Length;i++){
					teachCloseBtn[i].isEnabled=false;
				}
			}
		}else{
			for(int i=0;i<teachCloseBtn.Length;i++){
				teachCloseBtn[i].isEnabled=true;
			}
		}
	}
	public override void Recovery()
	{
		Refresh ();
		ResetListPos ();
	}
	GameObject CreatChallengeItem(ChallengeTemplate challenge)
	{
		//创建
		GameObject tlistItemObject = (GameObject)UnityEngine.Object.Instantiate(listItemChallengePrefab, new Vector3(0, 0, 0), Quaternion.identity);
		ListItemChallenge tlistItem = tlistItemObject.GetComponent<ListItemChallenge>();
		tlistItem.cID = challenge.typeID;
		tlistItem.iName.text = challenge.Name;
		tlistItem.Set (challenge);
		UIItemMessage tMe = tlistItemObject.GetComponent<UIItemMessage>();
		tMe.target = this.gameObject;
		tMe.functionName = "GetChallenge";
		tMe.messageContent = tlistItemObject;
		//如果不是竞速模式,禁用点击功能
		if (challenge.typeID != 3) {
			tMe.functionName=string.Empty;
		}
		return tlistItemObject;
	}
	public void GetChallenge(GameObject aUIC)
	{
		//播放音效
		StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
		if(StartController.Controller().IsTeaching())
		{
			// During Ride and Human steps a click only plays the sound, and the mode is not
			// changed.
			if(StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.Ride
			   ||StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.Human){
				return;
			}
		}
		ListItemChallenge tLIC = aUIC.GetComponent<ListItemChallenge>();
		//修改挑战方式
		CommonData.cType = tLIC.cID;
		//跳转页面
		StartController.Controller().iUI.ToRank();
	}
	/// <summary>
	/// 单模式新手
	/// </summary>
	private void ToPlayer()
	{
		// The overlay is closed only for a CType step, before moving to the player screen.
		if(StartController.Controller().IsTeaching())
		{
			if(StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.CType){
				StartController.Controller().iUI.iUITeachNew.CloseTeachUI();
			}
		}
		StartController.Controller().iUI.ToPlayer(true);
	}
	/// <summary>
	/// 人模式新手
	/// </summary>
	private void ToRide()
	{
		// Unlike ToPlayer, this moves screens first and closes the overlay afterwards, for Human
		// or CType steps.
		StartController.Controller().iUI.ToRide(true);
		if(StartController.Controller().IsTeaching()){
			if(StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.Human
			   || StartController.Controller().iTeaching.Type==TeachingTemplate.TeachingType.CType){
				StartController.Controller().iUI.iUITeachNew.CloseTeachUI();
			}

		}
	}
}
