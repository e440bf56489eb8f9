/*
 * Help screen on the list-view base. Both Init overloads and Recovery call Refresh, which empties
 * the list container. CreatHelpItem instantiates an entry, links its drag components to the list
 * camera and picks its picture by id, and Close hides this screen and opens settings.
 */
using UnityEngine;

public class UIStartHelp : AbsListViewUI {
	public GameObject listItemHelpPrefab;
	public UILabel Title;			//标题
	public UILabel Info;			//说明文字
	public UIDraggablePanel Dragpanel;	//拖拽区域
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
		foreach (Transform aT in iList.transform) {
			UnityEngine.Object.Destroy(aT.gameObject);
		}
	}
	public override void Recovery()
	{
		Refresh ();
		ResetListPos ();
	}
	GameObject CreatHelpItem(int id)
	{
		//创建
		GameObject tlistItemObject = (GameObject)UnityEngine.Object.Instantiate(listItemHelpPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		//为拖拽UI
		UIDraggableCamera dra = this.iListCamera.GetComponent<UIDraggableCamera> ();
		tlistItemObject.GetComponent<UIDragCamera> ().draggableCamera = dra;
		UIDragCamera[] uidras = tlistItemObject.GetComponentsInChildren<UIDragCamera> ();
		for (int i = 0; i < uidras.Length; i++) {
			uidras[i].draggableCamera=dra;
		}
		ListItemHelp tlistItem = tlistItemObject.GetComponent<ListItemHelp>();
		// The sprite name is the id appended to a fixed prefix, so id 2 selects help_content_2.
		tlistItem.contentIcon.spriteName="help_content_"+id;
		return tlistItemObject;
	}
	public void Close()
	{
		NGUITools.SetActive (this.gameObject, false);
		StartController.Controller().iUI.ToSetting ();
	}
}
