/*
 * Builds a scrolling list with one food row per CommonData.myShop.ZooFeed entry. Every drag
 * component on a row is wired to the list's camera, and each row sends BuyFood to the parent
 * UIStartZoo with the row GameObject as content. SetParent has to run before Init, because Init
 * refreshes immediately and every row reads parent.
 */
using UnityEngine;

public class UIStartZooFeed : AbsListViewUI 
{
	public GameObject listItemFoodPrefab;

	private	UIStartZoo     parent;
	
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
			Destroy(child.gameObject);
		}
		
		for(int i=0;i<CommonData.myShop.ZooFeed.Length;i++)
		{
			GameObject aItem = CreatFoodItem(CommonData.myShop.ZooFeed[i]);
			aItem.transform.parent = iList.transform;
			aItem.transform.localPosition = new Vector3(0, 0 , 0);
			aItem.transform.localScale = new Vector3(1,1,1);			
		}
	}

	public override void Recovery()
	{
		Refresh();
		ResetListPos();
	}

	
	private GameObject CreatFoodItem(ShopItem aItem)
	{
		GameObject aItemO = (GameObject)Instantiate(listItemFoodPrefab,new Vector3 (0, 0, 0), UnityEngine.Quaternion.identity);
		UIDraggableCamera aCameraZoo = iListCamera.GetComponent<UIDraggableCamera>();
		aItemO.GetComponent<UIDragCamera>().draggableCamera = aCameraZoo;
		UIDragCamera[] aDrags = aItemO.GetComponentsInChildren<UIDragCamera>();
		for(int i=0;i<aDrags.Length;i++)
		{
			aDrags[i].draggableCamera = aCameraZoo;
		}	
		ListItemZooFood aFoodItem = aItemO.GetComponent<ListItemZooFood>();
		aFoodItem.ID = aItem.ID;
		aFoodItem.iName.text = aItem.Name;
		aFoodItem.iInfo.text = "[ff821e]" + aItem.Info+ "[-]";
		aFoodItem.SetPrice(aItem);

		// The background tint cycles with ID mod 3; for example, ID 4 gives 1 and the tint a49223.
		// In C#, negative IDs give negative remainders, which match no branch and leave the
		// prefab's color unchanged.
		if(aItem.ID%3 == 0)
		{
			aFoodItem.iBG.color = NGUITools.ParseColor("32a132", 0);
		}
		else if(aItem.ID%3 == 1)
		{
			aFoodItem.iBG.color = NGUITools.ParseColor("a49223", 0);
		}
		else if(aItem.ID%3 == 2)
		{
			aFoodItem.iBG.color = NGUITools.ParseColor("3d7d87", 0);
		}

		UIItemMessage aMItem = aItemO.GetComponent<UIItemMessage>();
		aMItem.target = parent.gameObject;
		aMItem.functionName = "BuyFood";
		aMItem.messageContent = aItemO;
		return aItemO;
	}

	public void SetParent(UIStartZoo zoo)
	{
		parent = zoo;
	}

}
