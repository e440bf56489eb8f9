/*
 * Lists the dragons eligible for the operation reported by the parent's GetDOType, records which
 * rows the player checks, and keeps a running price in UIPrice. SetParent sets the titles, button
 * text and the unit price ratePrice. Refresh rebuilds the rows and resets the selection and price.
 * CheckDragon, sent by each row's Select toggle, updates the selection and the price. Callers read
 * the outcome through GetPrice and GetDragonList; the latter returns the live list itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Picker for upgrade, breed or sell. SetParent must run before Init, because Refresh and
/// CreatDragonItem read the operation type from parent.
/// </summary>
public class UIStartZooDragonOperate : AbsListViewUI 
{
	public GameObject listItemPrefab;

	public UILabel  UITitle;
	public UILabel  UIPriceTitle;
	public UILabel	UIPrice;
	public UIButton UIButtonOperate;
	public UILabel  UITextTip;
	
	private UIStartZoo parent;

	/// <summary>
	/// ratePrice is the cost per rate step: a dragon of rate id r costs (r + 1) * ratePrice.
	/// </summary>
	private int ratePrice;
	private int price;
	
	/// <summary>
	/// Holds the UUIDs of the checked dragons, in the order they were checked.
	/// </summary>
	private List<int> SelectedDragon = new List<int>();
	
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
		
		// The selection and price are reset together with the rows, because the destroyed rows are
		// the only way to toggle their entries off.
		SelectedDragon.Clear();
		
		price = 0;
		UIPrice.text = CommonData.GetFormatNum(price);
		
		bool isCreated = false;
		
		// Upgrade excludes the selected dragon, dead-from-hunger dragons and the current dragon.
		if(parent.GetDOType() == UIStartZoo.DragonOperate.Update)
		{
			foreach(DictionaryEntry item in CommonData.myZoo.iDragonH)
			{
				Dragon aDragon = (Dragon)item.Value;
				if(aDragon.UUID != parent.curDragonUUID && aDragon.IsHungerToDeath == false && aDragon.UUID != CommonData.CurrDragon)
				{
					GameObject aItem = CreatDragonItem(aDragon);
					aItem.transform.parent = iList.transform;
					aItem.transform.localPosition = new Vector3(0, 0 , 0);
					aItem.transform.localScale = new Vector3(1,1,1);
					isCreated = true;
				}
			}
			
			// When no dragon qualifies, the method returns and UITextTip's visibility is left as
			// it was.
			if(!isCreated)
			{
				return;
			}
			else
			{
				NGUITools.SetActive(UITextTip.gameObject,false);
			}
		}
		else if(parent.GetDOType() == UIStartZoo.DragonOperate.Generate)
		{
			// A breeding partner must be a different dragon that is mature and non-variant, has
			// the same template ID and generation as the chosen dragon and the opposite sex, and
			// is not the current dragon.
			Dragon aOldDragon = CommonData.myZoo.GetDragon(parent.curDragonUUID);
			
			foreach(DictionaryEntry item in CommonData.myZoo.iDragonH)
			{
				Dragon aDragon = (Dragon)item.Value;
				if(aDragon.UUID != parent.curDragonUUID && aDragon.IsMature() && aDragon.IsVariation == false
					&& aDragon.DT.ID == aOldDragon.DT.ID && aDragon.Generation == aOldDragon.Generation
					&& aDragon.Sex != aOldDragon.Sex && aDragon.UUID != CommonData.CurrDragon)
				{
					GameObject aItem = CreatDragonItem(aDragon);
					aItem.transform.parent = iList.transform;
					aItem.transform.localPosition = new Vector3(0, 0 , 0);
					aItem.transform.localScale = new Vector3(1,1,1);	
					isCreated = true;
				}
			}
			
			if(!isCreated)
			{
				// The tip reads localized string 74, then the chosen dragon's name tinted by its
				// rate, its sex text, then string 75.
				int rateId = aOldDragon.DT.GetRateID(aOldDragon.Rate);
				
				string aStrName = "[" + ConstData.RateColor[rateId] + "]" + aOldDragon.DT.Name + "[-]";
				string aStrSex = ConstData.GetLocalString(ConstData.DragonSex[aOldDragon.Sex]);
				
				NGUITools.SetActive(UITextTip.gameObject,true);
				UITextTip.text = ConstData.GetLocalString(74) + aStrName + aStrSex + ConstData.GetLocalString(75);
				return;
			}
			else
			{
				NGUITools.SetActive(UITextTip.gameObject,false);
			}
		}
		else if(parent.GetDOType() == UIStartZoo.DragonOperate.Sell)
		{
			foreach(DictionaryEntry item in CommonData.myZoo.iDragonH)
			{
				Dragon aDragon = (Dragon)item.Value;
				// Selling lists every dragon except the current one, including starved dragons.
				if(aDragon.UUID != CommonData.CurrDragon)
				{
					GameObject aItem = CreatDragonItem(aDragon);
					aItem.transform.parent = iList.transform;
					aItem.transform.localPosition = new Vector3(0, 0 , 0);
					aItem.transform.localScale = new Vector3(1,1,1);
					isCreated = true;
				}
			}
			
			if(!isCreated)
			{
				return;
			}
			else
			{
				NGUITools.SetActive(UITextTip.gameObject,false);
			}
		}
	}

	public override void Recovery()
	{
		Refresh();
		ResetListPos();
	}

	
	private GameObject CreatDragonItem(Dragon aDragon)
	{
		GameObject aItem = (GameObject)Instantiate(listItemPrefab,new Vector3 (0, 0, 0), UnityEngine.Quaternion.identity);
		UIDraggableCamera aCameraZoo = iListCamera.GetComponent<UIDraggableCamera>();
		aItem.GetComponent<UIDragCamera>().draggableCamera = aCameraZoo;
		UIDragCamera[] aDrags = aItem.GetComponentsInChildren<UIDragCamera>();
		for(int i=0;i<aDrags.Length;i++)
		{
			aDrags[i].draggableCamera = aCameraZoo;
		}	
		ListItemZooDragonOperate aDragonItem = aItem.GetComponent<ListItemZooDragonOperate>();
		aDragonItem.SetValue(aDragon);
		
		UIItemMessage aMItem = aDragonItem.Select.GetComponent<UIItemMessage>();
		aMItem.target = this.gameObject;
		aMItem.functionName = "CheckDragon";
		aMItem.messageContent = aItem;
		
		// In breed mode all Select toggles share iList as their radio root, so only one partner
		// can be checked at a time. In other modes each toggle acts as an independent checkbox.
		if(parent.GetDOType() == UIStartZoo.DragonOperate.Generate)
		{
			aDragonItem.Select.radioButtonRoot = iList.transform;
		}
		else{
			aDragonItem.Select.radioButtonRoot = null;
		}
		return aItem;
	}
	
	private void CheckDragon(GameObject aUID)
	{
		ListItemZooDragonOperate aItem = aUID.GetComponent<ListItemZooDragonOperate>();
		// Checkbox mode adds the dragon's cost when it is checked and subtracts it when it is
		// unchecked. A starved dragon counts a flat 100. Any other dragon counts (rateId + 1) *
		// ratePrice; for example, rateId 2 with ratePrice 500 changes the price by 1500.
		if(aItem.Select.radioButtonRoot == null)
		{
			if(aItem.Select.isChecked == true)
			{
				SelectedDragon.Add(aItem.UUID);
				Dragon aDragon = CommonData.myZoo.GetDragon(aItem.UUID);
				if(aDragon.IsHungerToDeath)
				{
					price += 100;
				}
				else{
					int rateId = aDragon.DT.GetRateID(aDragon.Rate);
					price += (rateId + 1) * ratePrice;
				}
			}
			else{
				SelectedDragon.Remove(aItem.UUID);
				Dragon aDragon = CommonData.myZoo.GetDragon(aItem.UUID);
				if(aDragon.IsHungerToDeath)
				{
					price -= 100;
				}
				else{
					int rateId = aDragon.DT.GetRateID(aDragon.Rate);
					price -= (rateId + 1) * ratePrice;
				}
			}
			
		}
		else{
			// Radio mode replaces the selection and sets the price outright on every call instead
			// of accumulating it.
			SelectedDragon.Clear();
			SelectedDragon.Add(aItem.UUID);
			Dragon aDragon = CommonData.myZoo.GetDragon(aItem.UUID);
				int rateId = aDragon.DT.GetRateID(aDragon.Rate);
				price = (rateId + 1) * ratePrice;
		}
		UIPrice.text = CommonData.GetFormatNum(price);
	}
	
	/// <summary>
	/// This reads GetDOType, so the parent's operation type must already be set. Upgrade takes its
	/// unit price from IntensifyPrice, breed from BreedPrice and sell from SellPrice.
	/// </summary>
	public void SetParent(UIStartZoo zoo)
	{
		parent = zoo;
		price = 0;
		if(parent.GetDOType() == UIStartZoo.DragonOperate.Update)
		{
			UITitle.text = ConstData.GetLocalString(66);
			UIPriceTitle.text = ConstData.GetLocalString(67) + ConstData.GetLocalString(68);
			ratePrice = CommonData.GetZooTemplate().IntensifyPrice;
			UIButtonOperate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(67);
		}
		else if(parent.GetDOType() == UIStartZoo.DragonOperate.Generate)
		{
			UITitle.text = ConstData.GetLocalString(69);
			UIPriceTitle.text = ConstData.GetLocalString(70) + ConstData.GetLocalString(68);
			ratePrice = CommonData.GetZooTemplate().BreedPrice;
			UIButtonOperate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(70);
		}
		else if(parent.GetDOType() == UIStartZoo.DragonOperate.Sell)
		{
			UITitle.text = ConstData.GetLocalString(71);
			UIPriceTitle.text = ConstData.GetLocalString(72) + ConstData.GetLocalString(73);
			ratePrice = CommonData.GetZooTemplate().SellPrice;
			UIButtonOperate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(72);
		}
		UIPrice.text = CommonData.GetFormatNum(price);
	}
	
	public int GetPrice()
	{
		return price;
	}
	
	/// <summary>
	/// Callers get the live list, so a later Refresh empties what they hold.
	/// </summary>
	public List<int> GetDragonList()
	{
		return SelectedDragon;
	}
}
