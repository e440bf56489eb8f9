/*
 * Fills a detail panel for one dragon: the name and rate tinted with the rate's color, growth, the
 * description, generation and maturity text, the sex icon, the level bar, the attribute lines and
 * a freshly spawned 3D model. Attribute lines are compared against the player's current dragon
 * when CommonData.CurrDragon is set, and otherwise against an empty BaseAttribute. The previous
 * model is destroyed before a new one is made, so repeated SetValue calls leave one model under
 * UIDragon. The upgrade and breed buttons are enabled from maturity, the level cap, generation and
 * variation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStartZooDragonInfo : UnityEngine.MonoBehaviour
{
	public int  UUID;
	public UILabel Name;
	public UISprite Sex;
	public GameObject Level;
	public UILabel Rate;
	public UILabel Grow;
	public UILabel Age;
	public UILabel Info;

	public GameObject UIDragon;
	private GameObject iDragon;

	public UILabel[] BA;
	public UILabel NoBA;

	public UIButton ButtonUpdate;
	public UIButton ButtonGeneration;
	public UIButton ButtonSell;
	public UIButton ButtonBack;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void SetValue(Dragon aDragon, GameObject aUIPrefab)
	{
		// Labels are blanked first so nothing from the previously shown dragon survives. Age must
		// start empty because the lines below append suffixes to it.
		for(int i=0;i<BA.Length;i++)
		{
			BA[i].text = string.Empty;
		}
		Age.text = string.Empty;

		Name.text = aDragon.DT.Name;
		Rate.text = aDragon.DT.GetRateInfo(aDragon.Rate);

		int rateId = aDragon.DT.GetRateID(aDragon.Rate);

		Name.color = NGUITools.ParseColor(ConstData.RateColor[rateId], 0);
		
		Rate.color = NGUITools.ParseColor(ConstData.RateColor[rateId], 0);
		Grow.text = ConstData.GetLocalString(62) + aDragon.DT.GetGrowInfo(aDragon.AttributeGrow);
		Info.text = "[00FF00]" + aDragon.DT.Info + "[-]";
		if(aDragon.IsVariation)
	    	Age.text = ConstData.DragonGeneration[aDragon.Generation] + ConstData.GetLocalString(63);
		else {
	    	Age.text = ConstData.DragonGeneration[aDragon.Generation];
		}

		if(aDragon.IsMature())
		{
			// Appends the maturity suffix to the generation text, for example the generation name
			// followed by string 64 when the dragon is mature.
			Age.text += ConstData.GetLocalString(64);
		}
		else{
			Age.text += ConstData.GetLocalString(65);
		}

		// A Sex value of 0 shows the male icon, and any other value shows the female icon.
		if(aDragon.Sex == 0)
		{
			Sex.spriteName = "ui_icon_male";
		}else{
			Sex.spriteName = "ui_icon_female";
		}

		if(aDragon.IsMature())
		{
			NGUITools.SetActive(Level, true);
			Level.GetComponentInChildren<UILabel>().text = "Lv." + aDragon.Level;
			// DT.Exp is indexed by level and holds the experience needed at that level. For
			// example, Exp 50 at a level needing 200 gives a bar of 0.25. At or beyond the table's
			// end the bar is shown full.
			if(aDragon.Level < aDragon.DT.Exp.Length)
			{
				Level.GetComponentInChildren<UISlider>().sliderValue = (float)aDragon.Exp/(float)aDragon.DT.Exp[aDragon.Level];
			}
			else
			{
				Level.GetComponentInChildren<UISlider>().sliderValue = 1;
			}
		}
		else
		{
			NGUITools.SetActive(Level, false);
		}
		
		List<BaseAttribute.BADesShow> aListBADShow;
		
		// A negative CurrDragon means there is no current dragon, so every attribute is compared
		// against a zero BaseAttribute.
		if(CommonData.CurrDragon >= 0)
		{
			aListBADShow = aDragon.BA.GetBADesShow(CommonData.GetZooTemplate().BAG , CommonData.myZoo.GetDragon(CommonData.CurrDragon).BA);
		}
		else
		{		
			aListBADShow = aDragon.BA.GetBADesShow(CommonData.GetZooTemplate().BAG , new BaseAttribute());
		}
		
		for(int i=0; i < aListBADShow.Count ; i++)
		{
			BaseAttribute.BADesShow aBAShow = aListBADShow[i];
			string tempStr = string.Empty;
			// A positive count gets an explicit "+". A negative count carries its own minus sign
			// from ToString, and "F0" rounds to a whole number.
			if(aBAShow.count > 0)
			{	
				tempStr += ConstData.BAName.GetBAName(aBAShow.name) + " +" + aBAShow.count.ToString("F0");
			}
			else
			{
				tempStr += ConstData.BAName.GetBAName(aBAShow.name) + " " + aBAShow.count.ToString("F0");
			}
			// The difference is green (99FF66) when "compare > 0" equals the plus flag, and red
			// otherwise. For example, compare 5 with plus true gives " [99FF66](+5)[-]", and
			// compare 0 with plus true is red "(0)".
			if(aBAShow.compare > 0)
			{
				if(aBAShow.plus)
				{
					tempStr += " [99FF66](+" + aBAShow.compare.ToString("F0") + ")[-]";
				}
				else{
					tempStr += " [FF3333](+" + aBAShow.compare.ToString("F0") + ")[-]";
				}
			}
			else
			{
				if(aBAShow.plus)
				{
					tempStr += " [FF3333](" + aBAShow.compare.ToString("F0") + ")[-]";
				}
				else
				{
					tempStr += " [99FF66](" + aBAShow.compare.ToString("F0") + ")[-]";
				}
			}
			// This indexing requires that the list holds no more entries than there are BA labels.
			NGUITools.SetActive(BA[i].gameObject, true);
			BA[i].text = tempStr;
		}
		
		// Labels beyond the attribute count are hidden rather than left blank.
		for(int i= aListBADShow.Count; i < BA.Length; i++)
		{
			NGUITools.SetActive(BA[i].gameObject, false);
		}
		
		if(aListBADShow.Count <= 0)
		{
			NGUITools.SetActive(NoBA.gameObject, true);
			NoBA.text = ConstData.GetLocalString(41);
		}
		else
		{
			NGUITools.SetActive(NoBA.gameObject, false);
		}
		
		if(iDragon != null)
		{
			Destroy(iDragon);
		}
		
		iDragon = (GameObject)Instantiate(aUIPrefab,new Vector3 (0, 0, 0), UnityEngine.Quaternion.identity);
		
		SkinnedMeshRenderer[] aSkinned = iDragon.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i=0;i<aSkinned.Length;i++)
		{
			// Renderer.materials returns a copy, so the last slot is replaced with the
			// controller's outline material and the array is assigned back.
			Material[] aMaterial = aSkinned[i].GetComponentInChildren<SkinnedMeshRenderer>().materials;
			aMaterial[aMaterial.Length -1] = StartController.Controller().mNGUIOutLine;
			aSkinned[i].GetComponentInChildren<SkinnedMeshRenderer>().materials = aMaterial;			
		}
		
		// The model is parented first and then moved to UIDragon's layer so the UI camera draws
		// it. Local scale, position and rotation are reset after parenting.
		iDragon.transform.parent = this.UIDragon.transform;
		
		NGUITools.SetLayer(iDragon,this.UIDragon.layer);
		iDragon.transform.localScale = new Vector3(1,1,1);
		iDragon.transform.localPosition = new Vector3(0,0,0);
		iDragon.transform.localRotation = Quaternion.identity;	
		
		// A dragon that has starved plays "Death", and any other dragon plays "Move".
		if(aDragon.IsHungerToDeath)
		{	
			iDragon.animation.CrossFade("Death");
		}
		else
		{			
			iDragon.animation.CrossFade("Move");
		}

		// Upgrading uses the same level-cap test as the experience bar, so a dragon at the end of
		// DT.Exp cannot be upgraded.
		if(aDragon.IsMature() && aDragon.Level < aDragon.DT.Exp.Length)
		{
			ButtonUpdate.isEnabled = true;
		}
		else
		{
			ButtonUpdate.isEnabled = false;
		}
		
		// Breeding is offered only for a first-generation, non-variant, mature dragon that is not
		// the player's current dragon.
		if(aDragon.Generation == 1  && !aDragon.IsVariation && aDragon.IsMature() && aDragon.UUID != CommonData.CurrDragon)
		{
			ButtonGeneration.isEnabled = true;
		}
		else
		{
			ButtonGeneration.isEnabled = false;
		}
		
		ButtonUpdate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(5);
		ButtonGeneration.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(6);
		ButtonSell.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(7);
		ButtonBack.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(8);
	}
}
