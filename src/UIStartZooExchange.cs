/*
 * Runs a roulette-style reveal. Each frame the timer drops by 0.1, and when it reaches 0 a random
 * dragon template and rate are shown and the timer reloads from Interval. After 35 frames Interval
 * grows by 0.01 per frame, which slows the changes. Once Interval exceeds 1, the panel hides and
 * shows the real dragon passed to SetDragon.
 */
using UnityEngine;

public class UIStartZooExchange : UnityEngine.MonoBehaviour 
{
	public UILabel Title;
	public UILabel Name;
	public UILabel Rate;
	public UISprite Icon;
	
	int pointer = 0;
	float timer = 0.0f;
	float Interval = 0.1f;
	Dragon getDragon;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		pointer ++;
		if(pointer > 35)
		{
			Interval += 0.01f;
		}
		if(Interval > 1)
		{
			Close();
		}
		if(timer > 0 )
		{
			timer -= 0.1f;
		}
		if(timer <= 0 )
		{
			timer = Interval;
			Change();
		}
	}
	
	public void SetDragon(Dragon aDragon)
	{
		getDragon = aDragon;
		pointer = 0;
		timer = 0;
		Interval = 0.1f;
	}
	
	void Change()
	{
		Title.text = ConstData.GetLocalString(122);
		// The integer Random.Range excludes its maximum, so template indices run from 0 to 6 and
		// rates from 0 to 3.
		int dragonNum = Random.Range(0,7);
		int rate = Random.Range(0,4);
		
		DragonTemplate aTemplate = CommonData.GetDragonTemplate(dragonNum);
		
		Icon.spriteName = "dragon_icon_" + aTemplate.ID;
		Name.text = "[" + ConstData.RateColor[rate] + "]" + aTemplate.Name + "[-]";
		Rate.text = "[" + ConstData.RateColor[rate] + "]" + aTemplate.Rate[rate].Info + "[-]";
	}
	
	void Close()
	{		
		NGUITools.SetActive(gameObject,false);
		StartController.Controller().PopGain[0].Pop(ConstData.GetLocalString(3),getDragon,string.Empty,null,false);	
			
		StartController.Controller().PlayEffect(16);
	}	
}
