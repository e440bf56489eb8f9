/*
 * Pairs the dragon list with a detail panel for the dragon whose UUID is in curDragonUUID. InitUI
 * attaches the list to this screen before initializing it, and the list's Refresh fills
 * curDragonUUID with the first dragon while it is -1. A row click stores the clicked UUID, fills
 * the panel, then refreshes and repositions the list so the highlight follows.
 */
using UnityEngine;

public class UIStartZooNew : UnityEngine.MonoBehaviour 
{
	public UILabel Fragment;
	
	public GameObject iUIDragonList;
	public GameObject iUIDragonInfo;
	
	public int curDragonUUID;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The egg fragment count is re-read every frame rather than on change.
		Fragment.text = CommonData.GetFormatNum(CommonData.EggFragments());
	}

	public void InitUI()
	{
		NGUITools.SetActive(iUIDragonList,true);
		UIStartZooDragon aUIDragon = iUIDragonList.GetComponent<UIStartZooDragon>();
		aUIDragon.SetParent(this);
		aUIDragon.SetList(1, UIGrid.Arrangement.Vertical);
		aUIDragon.Init(iUIDragonList, null);
		
		ShowDragonInfo();		
	}

	public void ShowDragonInfo(GameObject aUI)
	{
		StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
		curDragonUUID = aUI.GetComponent<ListItemZooDragon>().UUID;
		
		Dragon Data = CommonData.myZoo.GetDragon(curDragonUUID);
		NGUITools.SetActive(iUIDragonInfo,true);
		UIStartZooNewDragonShow aInfo = iUIDragonInfo.GetComponent<UIStartZooNewDragonShow>();
		
		aInfo.SetValue(this, Data);
		
		iUIDragonList.GetComponent<UIStartZooDragon>().Refresh();
		iUIDragonList.GetComponent<UIStartZooDragon>().iList.GetComponent<UITable>().repositionNow = true;	
	}

	public void ShowDragonInfo()
	{
		iUIDragonList.GetComponent<UIStartZooDragon>().Recovery();
		// If the UUID is negative or the dragon is no longer in the zoo, the panel is neither
		// activated nor filled.
		if(curDragonUUID >= 0)
		{
			Dragon Data = CommonData.myZoo.GetDragon(curDragonUUID);
			if(Data != null)
			{
				NGUITools.SetActive(iUIDragonInfo,true);
				UIStartZooNewDragonShow aInfo = iUIDragonInfo.GetComponent<UIStartZooNewDragonShow>();
				aInfo.SetValue(this, Data);
			}
		}
	}
}
