/*
 * Rebuilds a scrolling list of the zoo's dragons from CommonData.myZoo.iDragonH whenever Init,
 * Refresh or Recovery runs, destroying the old rows first. Each row is an instantiated prefab
 * whose drag components all point at the list's draggable camera, so dragging anywhere on a row
 * scrolls the list. If parentNew has no selection yet (curDragonUUID of -1), Refresh makes the
 * first enumerated dragon the selection. The row whose UUID matches the parent's curDragonUUID
 * gets the highlighted background.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// List of the player's dragons; each row routes clicks to the parent given by SetParent (UIStartZooNew
/// or the older UIStartZoo), so SetParent must run before Init.
/// </summary>
public class UIStartZooDragon : AbsListViewUI 
{
	public GameObject listItemDragonPrefab;

	/// <summary>
	/// When parentNew is non-null it takes precedence over parent for both the highlight check and
	/// click routing.
	/// </summary>
	private	UIStartZoo     parent;
	private UIStartZooNew  parentNew;
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	public override void Init(GameObject aControll,GameObject aPrev)
	{
		base.Init(aControll,aPrev);
		Refresh();
	}
	
	public override void Init(GameObject aControll)
	{
		base.Init(aControll);
		Refresh();
	}
	
	public override void Refresh()
	{
		foreach(Transform child in iList.transform)
		{
			// Unity's Destroy is deferred to the end of the frame, so old rows are still children
			// while the new ones are added below.
			Destroy(child.gameObject);
		}
		int i = 0;
		// Hashtable enumeration order is unspecified, so the dragon treated as first at i == 0 is
		// whichever entry the table yields first.
		foreach(DictionaryEntry item in CommonData.myZoo.iDragonH)
		{
			Dragon aDragon = (Dragon)item.Value;

			// The default selection must be set before CreatDragonItem runs so that the first row
			// is already drawn highlighted.
			if(i == 0 && parentNew != null && parentNew.curDragonUUID == -1)
			{		
				parentNew.curDragonUUID = aDragon.UUID;
			}
			
			GameObject aItem = CreatDragonItem(aDragon);
			aItem.transform.parent = iList.transform;
			aItem.transform.localPosition = new Vector3(0, 0 , 0);
			aItem.transform.localScale = new Vector3(1,1,1);	
			
			i++;
		}
	}

	public override void Recovery()
	{
		Refresh();
		ResetListPos();
	}
	
	private GameObject CreatDragonItem(Dragon aDragon)
	{
		GameObject aItem = (GameObject)Instantiate(listItemDragonPrefab,new Vector3 (0, 0, 0), UnityEngine.Quaternion.identity);
		UIDraggableCamera aCameraZoo = iListCamera.GetComponent<UIDraggableCamera>();
		aItem.GetComponent<UIDragCamera>().draggableCamera = aCameraZoo;
		UIDragCamera[] aDrags = aItem.GetComponentsInChildren<UIDragCamera>();
		for(int i=0;i<aDrags.Length;i++)
		{
			aDrags[i].draggableCamera = aCameraZoo;
		}		
		ListItemZooDragon aDragonItem = aItem.GetComponent<ListItemZooDragon>();
		aDragonItem.SetValue(aDragon);
		// The selected dragon gets bg1 and every other row gets bg0. The icon background is the
		// same in both cases.
		if((parentNew != null ? parentNew.curDragonUUID : parent.curDragonUUID) == aDragon.UUID)
		{
			aDragonItem.BG.spriteName = "ui_form_bg1";
			aDragonItem.IconBG.spriteName = "ui_head_bg";
		}
		else
		{
			aDragonItem.BG.spriteName = "ui_form_bg0";
			aDragonItem.IconBG.spriteName = "ui_head_bg";
		}

		// Both the icon button and the whole row send ShowDragonInfo with the row GameObject as
		// content. The receiver reads ListItemZooDragon.UUID from that object.
		UIItemMessage aMItemButton = aDragonItem.IconButton.GetComponent<UIItemMessage>();
		aMItemButton.target = parentNew != null ? parentNew.gameObject : parent.gameObject;
		aMItemButton.functionName = "ShowDragonInfo";
		aMItemButton.messageContent = aItem;

		// The icon button's own drag component is wired again so that pressing on the icon still
		// scrolls the list.
		aMItemButton.GetComponent<UIDragCamera>().draggableCamera = aCameraZoo;
		UIItemMessage aMItem = aItem.GetComponent<UIItemMessage>();
		aMItem.target = parentNew != null ? parentNew.gameObject : parent.gameObject;
		aMItem.functionName = "ShowDragonInfo";
		aMItem.messageContent = aItem;
		
		aMItem.GetComponent<UIDragCamera>().draggableCamera = aCameraZoo;
		return aItem;
	}
	
	public void SetParent(UIStartZoo zoo)
	{
		parent = zoo;
	}

	public void SetParent(UIStartZooNew zoo)
	{
		parentNew = zoo;
	}
}
