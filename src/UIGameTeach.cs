/*
 * Drives the in-game tutorial overlay. ShowTeachUI fades in a dim background, slides the step's
 * first text line in from the right, turns on the game control and marker sprite that the step
 * names, and plays its voice clips. CheckTeachTime counts down a hint timer and hands expired Show
 * steps to GameController.CloseTeaching, as background taps do through CloseContentClick.
 * CloseTeachUI hides the overlay and markers and slides the text out, and CloseContentAuto
 * deactivates the label once that tween ends.
 */
using System.IO.Ports;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using UnityEngine;
public class UIGameTeach : MonoBehaviour {
	public GameObject UIBG;
	public GameObject UIContent;
	public GameObject UIJump;
	public GameObject UIRush;
	public GameObject UISwitch;
	public GameObject UINitro;

	/// <summary>
	/// Seconds left before a Show step may close itself. It is set to 3 only when a step has text,
	/// so a step without text keeps whatever value was left.
	/// </summary>
	private float time;
	private string[] content;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Called with the frame's elapsed time. Once the 3 second hint timer set in ShowTeachUI runs
	/// out, only a Show step closes itself; other step types stay open until something else
	/// closes them.
	/// </summary>
	public void CheckTeachTime(float delat)
	{
		if (time > 0) {
			time -= delat;
		}else if (time <= 0) {
			if (GameController.Controller().iTeaching != null) {
				if(GameController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Show)
				{
					GameController.Controller().CloseTeaching();
				}
			}
		}
	}
	public void ShowTeachUI(TeachingTemplate teaching)
	{
		NGUITools.SetActive (UIBG, true);
		TweenAlpha UIA = UIBG.GetComponent<TweenAlpha> ();
		UIA.from = 0.1f;
		UIA.to = 1;
		UIA.Reset ();
		UIA.Toggle ();
		BoxCollider box = UIBG.GetComponent<BoxCollider> ();
		// Only Show steps take clicks on the background, so the player can tap anywhere to move
		// on; other steps let touches reach the controls below.
		if (teaching.Type == TeachingTemplate.TeachingType.Show) {
			box.enabled = true;
		}else{
			box.enabled = false;
		}
		 content = teaching.Content;
		if (content.Length > 0) {
			NGUITools.SetActive(UIContent,true);
			// Only the first entry of Content is shown. An empty array skips both the label and
			// the timer reset.
			UIContent.GetComponent<UILabel>().text = content[0];
			TweenPosition UITw = UIContent.GetComponent<TweenPosition>();
			UITw.from = new Vector3 (800, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
			UITw.to = new Vector3 (0, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
			UITw.duration = 0.6f;
			// The finish callback must be cleared here. CloseContent leaves CloseContentAuto as
			// this tween's callback, and without clearing it the label would be deactivated as
			// soon as the slide-in ended.
			UITw.eventReceiver = null;
			UITw.callWhenFinished = string.Empty;
			UITw.Reset ();
			UITw.Toggle ();
			time = 3.0f;
		}
		// Jump and JumpTwo both turn on the jump button, Rush turns on the rush button and ESpeed
		// the nitro bar. Other types turn nothing on, and CloseTeachUI does not turn these off
		// again.
		if (teaching.Type == TeachingTemplate.TeachingType.Jump || teaching.Type == TeachingTemplate.TeachingType.JumpTwo) {
			NGUITools.SetActive(GameController.Controller().iUI.iBtnJump.gameObject,true);
		}else if(teaching.Type == TeachingTemplate.TeachingType.Rush){
			NGUITools.SetActive(GameController.Controller().iUI.iBtnRush.gameObject,true);
		}else if(teaching.Type == TeachingTemplate.TeachingType.ESpeed){
			NGUITools.SetActive(GameController.Controller().iUI.iNitroBar,true);
		}
		if (teaching.Mark == TeachingTemplate.TeachingMarkType.Jump) {//除标示
			NGUITools.SetActive(UIJump,true);
		}else if(teaching.Mark == TeachingTemplate.TeachingMarkType.Rush){
			NGUITools.SetActive(UIRush,true);
		}else if(teaching.Mark == TeachingTemplate.TeachingMarkType.Switch){
			NGUITools.SetActive(UISwitch,true);
		}else if(teaching.Mark == TeachingTemplate.TeachingMarkType.ESpeed){
			NGUITools.SetActive(UINitro,true);
		}
		// Each Sound entry is an index into GameController's iTeachEMAC, and clips are started in
		// array order.
		for (int i = 0; i < teaching.Sound.Length; i++) {
			GameController.Controller().PlayeVoice(GameController.Controller().iTeachEMAC[teaching.Sound[i]]);
		}
	}
	public void CloseTeachUI()//关闭新手引导
	{
		NGUITools.SetActive (UIBG, false);
		CloseContent ();
		NGUITools.SetActive (UIJump, false);
		NGUITools.SetActive (UIRush, false);
		NGUITools.SetActive (UISwitch, false);
		NGUITools.SetActive (UINitro, false);
	}
	private void CloseContent()
	{
		// Fades the background from 0.9 down to 0.1 and slides the label from x 0 to -800 in 0.5
		// seconds, keeping its y and z.
		TweenAlpha UIA = UIBG.GetComponent<TweenAlpha> ();
		UIA.from = 0.9f;
		UIA.to = 0.1f;
		UIA.Reset ();
		UIA.Toggle ();
		TweenPosition UITw = UIContent.GetComponent<TweenPosition>();
		UITw.from = new Vector3 (0, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
		UITw.to = new Vector3 (-800, UIContent.transform.localPosition.y, UIContent.transform.localPosition.z);
		UITw.duration = 0.5f;
		// The receiver and callback are set before Reset and Toggle, so CloseContentAuto runs when
		// this slide-out ends.
		UITw.eventReceiver = gameObject;
		UITw.callWhenFinished = "CloseContentAuto";
		UITw.Reset ();
		UITw.Toggle ();
	}
	private void CloseContentAuto()
	{
		NGUITools.SetActive (UIContent, false);
	}
	//世界点击进入游戏
	public void CloseContentClick()
	{
		GameController.Controller().CloseTeaching ();
	}
}
