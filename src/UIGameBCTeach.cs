/*
 * Runs a step-by-step tutorial overlay. ShowTeachUI pauses the game, fades in the background,
 * slides in the text for a step and starts a four-second timer. Closing the overlay, by a click or
 * by CheckTeachTime when the timer runs out, slides the text out and calls ShowAnima, which shows
 * that step's hint marker or moves on to the next message. ShowAnima runs a second time through
 * CloseContentAuto when the slide-out ends, so each step branch must cope with running twice.
 */
using UnityEngine;

public class UIGameBCTeach : MonoBehaviour
{
	public GameObject UIBG;
	public GameObject UIContent;
	public GameObject UIAnima;
	public GameObject UIAnimaB;
	
	/// <summary>
	/// Seconds left before the shown message closes by itself; ShowTeachUI sets it to 4 and
	/// CheckTeachTime counts it down with the elapsed time it is given.
	/// </summary>
	private float time;
	private string[] content;
	private int step;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	
	}
	
	public void CheckTeachTime(float delat)
	{
		// The auto-close fires only once time has gone below zero, e.g. 0.01 minus a 0.02 tick
		// gives -0.01; landing exactly on zero leaves it idle, and resetting to 0 before closing
		// stops a repeat close.
		if(time > 0) time -= delat;
		else if(time < 0)
		{
			if(GameController.Controller().iTeaching != null)
			{
				time = 0;
				CloseContentClick();
			}
		}
	}
	
	public void ShowTeachUI(int step)
	{
		this.step = step;
		if(!GameController.Controller().IsPause())
		{
			GameController.Controller().Pause ();
		}
		
		NGUITools.SetActive(UIAnima, false);
		NGUITools.SetActive(UIAnimaB, false);
		
		// 背景变大效果.
		NGUITools.SetActive(UIBG, true);
		TweenAlpha ta = UIBG.GetComponent<TweenAlpha>();
		ta.from = 0.1f;
		ta.to = 1.0f;
		ta.Reset();
		ta.Toggle();
		
		// 内容变大效果.
		NGUITools.SetActive(UIContent, true);
		UIContent.GetComponent<UILabel>().text = GameController.Controller().iTeaching.Content[step];
		TweenPosition tp = UIContent.GetComponent<TweenPosition>();
		tp.from = new Vector3(800, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
		tp.to = new Vector3(0, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
		tp.duration = 0.6f;
		// Clearing the finish callback also drops a CloseContentAuto still pending from
		// CloseContent; this matters when step 3 opens step 4 while the old slide-out is still
		// running.
		tp.eventReceiver = null;
		tp.callWhenFinished = string.Empty;
		tp.Reset();
        tp.Toggle();
		
		time = 4;
		
	}
	
	public void CloseTeachUI()
	{
		NGUITools.SetActive(UIBG, false);
		CloseContent();
		NGUITools.SetActive(UIAnima, false);
		NGUITools.SetActive(UIAnimaB, false);
	}
	
	
	private void CloseContent()
	{
		// 背景变小效果.
		TweenAlpha ta = UIBG.GetComponent<TweenAlpha>();
		ta.from = 0.9f;
		ta.to = 0.1f;
		ta.Reset();
		ta.Toggle();
		
		// 内容变小效果.
		TweenPosition tp = UIContent.GetComponent<TweenPosition>();
		tp.from = new Vector3(0, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
		tp.to = new Vector3(-800, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
		tp.duration = 0.5f;
		tp.eventReceiver = this.gameObject;
		tp.callWhenFinished = "CloseContentAuto";
		tp.Reset();
        tp.Toggle();
	}
	
	private void CloseContentAuto()
	{
		NGUITools.SetActive(UIContent, false);	
		ShowAnima();
	}// CloseContentAuto.
	
	// 点击时.
	public void CloseContentClick()
	{
		NGUITools.SetActive(UIBG, false);
		CloseContent();
		ShowAnima();
	}// CloseContentClick ()
	
	private void ShowAnima()
	{
		if(step == 0)
		{
			NGUITools.SetActive(UIAnima, true);
			UIAnima.transform.localPosition = new Vector3(-100, -500, 0);
		}
		else if(step == 1)
		{
			NGUITools.SetActive(UIAnima, true);
			UIAnima.transform.localPosition = new Vector3(0, -590, 0);
		}
		else if(step == 2)
		{
			NGUITools.SetActive(UIAnimaB, true);
			UIAnimaB.transform.localPosition = new Vector3(70, 70, 0);
		}
		else if(step == 3)
		{
			// Step 3 has no marker of its own; closing it goes straight into the step 4 message.
			ShowTeachUI(4);
		}
		else if(step == 4 && CommonData.GameBCTeach)
		{
			CloseTeachUI();
					
			// Clears the flag, resumes play and drops iTeaching before saving, so the choice
			// screen stops taking the tutorial branch and the second ShowAnima from
			// CloseContentAuto does not finish it again.
			CommonData.GameBCTeach = false;
			GameController.Controller().Resume(0.1f);
			GameController.Controller().iTeaching = null;
			CommonData.Save(true, false, null);
			UmengSdk.GetEvent("TRAINING_BC_FINISH");
		}
	}
	
}
