/*
 * Drives tutorial hints. ShowTeachUI fades in a backdrop, slides a text label in from the right
 * with the step's text and optional voice, and starts a 4-second countdown. Update ticks the
 * countdown, and when it runs out CloseContent slides the text off to the left. When that tween
 * ends, CloseContentAuto hides the backdrop and text. Finish steps then end the tutorial through
 * StartController.CloseTeaching, and other steps show a bobbing pointer chosen by SetAnima. The
 * step and template are kept in fields so these delayed callbacks know which step they belong to.
 */
using UnityEngine;

public class UIStartTeach : MonoBehaviour {

		public GameObject UIBG;
		public GameObject UIContent;

		public GameObject BAnima;
		public GameObject RAnima;
		public GameObject LAnima;
		public GameObject TLAnima;
		public GameObject TRAnima;
		public GameObject CAnima;

		/// <summary>
		/// Seconds left before the hint text closes by itself. 0 means idle.
		/// </summary>
		private float contentTime;

		private TeachingTemplate teaching;

		private TeachUI aTUI;

		private GameObject aTUIObj;

		/// <summary>
		/// Guards CloseContent so the closing tween and its callback start only once per shown
		/// hint.
		/// </summary>
		private bool isCloseContent;

		/// <summary>
		/// Each tutorial has its own run of steps. Zoo steps map to Content and Sound indexes 0 to
		/// 4, Ride steps to 0 to 2, and Shop steps to 0 to 2.
		/// </summary>
		public enum TeachUI{Zoo, ZooExchange ,ZooFeed ,ZooFeedBuy, ZooFinish, Ride, RideUse, RideFinish, Shop, ShopBuy,ShopFinish};

		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {

				CheckTeachTime();
		}

		public void CheckTeachTime(){
				// After ShowTeachUI sets 4, each frame subtracts deltaTime until the value drops
				// below 0, and the next frame resets it to 0 and closes once. A value of exactly 0
				// does nothing. A negative value with no active tutorial stays pending and is
				// checked again every frame.
				if(contentTime > 0){
						contentTime -= Time.deltaTime;
				}
				else if(contentTime < 0 && StartController.Controller().iTeaching!= null){
						contentTime = 0;
						CloseContent();
				}
		}

		public void ShowTeachUI(TeachingTemplate teaching,TeachUI aTUI){
				this.teaching = teaching;
				this.aTUI = aTUI;

				// Pointers left from the previous step are hidden before the new text appears.
				CloseTeachUI();

				NGUITools.SetActive(UIBG,true);
				TweenAlpha ta = UIBG.GetComponent<TweenAlpha>();
				ta.from = 0.1f;
				ta.to = 1.0f;
				ta.Reset();
				ta.Toggle();

				NGUITools.SetActive(UIContent,true);
				isCloseContent = false;

				if(aTUI == TeachUI.Zoo){
						UIContent.GetComponent<UILabel>().text = teaching.Content[0];
						// A negative Sound entry means no voice. Otherwise it indexes the
						// controller's iTeachMAC clip array.
						if(teaching.Sound[0] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[0]]);
						}				
				}
				else if(aTUI == TeachUI.ZooExchange){
						UIContent.GetComponent<UILabel>().text = teaching.Content[1];
						if(teaching.Sound[1] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[1]]);
						}	
				}
				else if(aTUI == TeachUI.ZooFeed){
						UIContent.GetComponent<UILabel>().text = teaching.Content[2];
						if(teaching.Sound[2] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[2]]);
						}	
				}
				else if(aTUI == TeachUI.ZooFeedBuy){
						UIContent.GetComponent<UILabel>().text = teaching.Content[3];
						if(teaching.Sound[3] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[3]]);
						}	
				}
				else if(aTUI == TeachUI.ZooFinish){
						UIContent.GetComponent<UILabel>().text = teaching.Content[4];
						if(teaching.Sound[4] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[4]]);
						}	
				}
				else if(aTUI == TeachUI.Ride){
						UIContent.GetComponent<UILabel>().text = teaching.Content[0];
						if(teaching.Sound[0] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[0]]);
						}	
				}
				else if(aTUI == TeachUI.RideUse){
						UIContent.GetComponent<UILabel>().text = teaching.Content[1];
						if(teaching.Sound[1] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[1]]);
						}	
				}
				else if(aTUI == TeachUI.RideFinish){
						UIContent.GetComponent<UILabel>().text = teaching.Content[2];
						if(teaching.Sound[2] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[2]]);
						}	
				}
				else if(aTUI == TeachUI.Shop){
						UIContent.GetComponent<UILabel>().text = teaching.Content[0];
						if(teaching.Sound[0] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[0]]);
						}	
				}
				else if(aTUI == TeachUI.ShopBuy){
						UIContent.GetComponent<UILabel>().text = teaching.Content[1];
						if(teaching.Sound[1] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[1]]);
						}	
				}
				else if(aTUI == TeachUI.ShopFinish){
						UIContent.GetComponent<UILabel>().text = teaching.Content[2];
						if(teaching.Sound[2] >= 0){
								StartController.Controller().PlayeVoice(StartController.Controller().iTeachMAC[teaching.Sound[2]]);
						}	
				}
				
				
				// The label slides from x = 800 to 0 in 0.6 s, keeping its y and z. Clearing
				// eventReceiver and callWhenFinished matters because CloseContent reuses this
				// tween with a CloseContentAuto callback. Left set, that callback would hide the
				// hint as soon as it finished sliding in.
				TweenPosition tp = UIContent.GetComponent<TweenPosition>();
				tp.from = new Vector3(800,UIContent.transform.localPosition.y,UIContent.transform.localPosition.z);
				tp.to = new Vector3(0,UIContent.transform.localPosition.y,UIContent.transform.localPosition.z);
				tp.duration = 0.6f;
				tp.eventReceiver = null;
				tp.callWhenFinished = string.Empty;
				tp.Reset();
				tp.Toggle();

				//Automat Close
				contentTime = 4;
		}

		/// <summary>
		/// Runs once the text has slid away. It places one pointer at a fixed local position, with
		/// a rotated sprite and a localized caption. BAnima is shared by the Zoo, Ride and Shop
		/// steps at different x positions. Finish steps have no branch here because
		/// CloseContentAuto ends the tutorial for them instead.
		/// </summary>
		public void SetAnima(){

				if(aTUI == TeachUI.Zoo){
						NGUITools.SetActive(BAnima,true);
						BAnima.transform.localPosition = new Vector3(-180,145,0);
						BAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,-20));
						AddTween(BAnima);
						BAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(107);
				}
				else if(aTUI == TeachUI.ZooExchange){
						NGUITools.SetActive(TRAnima,true);
						TRAnima.transform.localPosition = new Vector3(-80,-380,0);
						TRAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,160));
						AddTween(TRAnima);
						TRAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(108);
				}
				else if(aTUI == TeachUI.ZooFeed){
						NGUITools.SetActive(TLAnima,true);
						TLAnima.transform.localPosition = new Vector3(100,-240,0);
						TLAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,160));
						AddTween(TLAnima);
						TLAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(108);
				}
				else if(aTUI == TeachUI.ZooFeedBuy){
						NGUITools.SetActive(LAnima,true);
						LAnima.transform.localPosition = new Vector3(400,140,0);
						LAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,-20));
						AddTween(LAnima);
						LAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(108);
				}
				else if(aTUI == TeachUI.Ride){
						NGUITools.SetActive(BAnima,true);
						BAnima.transform.localPosition = new Vector3(-60,145,0);
						BAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,-20));
						AddTween(BAnima);
						BAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(107);
				}
				else if(aTUI == TeachUI.RideUse){
						NGUITools.SetActive(RAnima,true);
						RAnima.transform.localPosition = new Vector3(-130,-20,0);
						RAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,-20));
						AddTween(RAnima);
						RAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(109);
				}
				else if(aTUI == TeachUI.Shop){
						NGUITools.SetActive(BAnima,true);
						BAnima.transform.localPosition = new Vector3(420,145,0);
						BAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,-20));
						AddTween(BAnima);
						BAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(107);
				}
				else if(aTUI == TeachUI.ShopBuy){
						NGUITools.SetActive(CAnima,true);
						CAnima.transform.localPosition = new Vector3(320,170,0);
						CAnima.GetComponentInChildren<UISprite>().transform.localRotation = Quaternion.Euler(new Vector3(0,0,-20));
						AddTween(CAnima);
						CAnima.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(108);
				}
		}

		public void AddTween(GameObject obj){
				// Bobs between 20 above and 20 below the position just set, so a pointer placed at
				// y = 145 moves between 165 and 125.
				TweenPosition tp = obj.GetComponent<TweenPosition>();
				Vector3 tPos = obj.transform.localPosition;
				tp.from = new Vector3(tPos.x,tPos.y+20,tPos.z);
				tp.to = new Vector3(tPos.x,tPos.y-20,tPos.z);
				tp.Reset();
				tp.Toggle();

				// The rotation tween restarts with whatever from and to values it already holds.
				TweenRotation tr = obj.GetComponent<TweenRotation>();
				tr.Reset();
				tr.Toggle();

				aTUIObj = obj;
		}
		public void CloseTeachUI(){
				// Hides all six pointers, so only the one SetAnima activates later is visible.
				NGUITools.SetActive(BAnima,false);
				NGUITools.SetActive(RAnima,false);
				NGUITools.SetActive(LAnima,false);
				NGUITools.SetActive(TLAnima,false);
				NGUITools.SetActive(TRAnima,false);
				NGUITools.SetActive(CAnima,false);
		}



		private void CloseContent(){
				if(!isCloseContent){
						isCloseContent = true;

						// The backdrop fades from 0.9 to 0.1 while the text slides from 0 to x =
						// -800 over 0.5 s, leaving on the side opposite to where it entered.
						TweenAlpha ta = UIBG.GetComponent<TweenAlpha>();
						ta.from = 0.9f;
						ta.to = 0.1f;
						ta.Reset();
						ta.Toggle();

						TweenPosition tp = UIContent.GetComponent<TweenPosition>();
						tp.from = new Vector3(0,UIContent.transform.localPosition.y,UIContent.transform.localPosition.z);
						tp.to = new Vector3(-800,UIContent.transform.localPosition.y,UIContent.transform.localPosition.z);
						tp.duration = 0.5f;
						// When the slide ends, the tween sends CloseContentAuto to this object,
						// which completes the close.
						tp.eventReceiver = this.gameObject;
						tp.callWhenFinished = "CloseContentAuto";
						tp.Reset();
						tp.Toggle();
				}
		}

		private void CloseContentAuto(){
				NGUITools.SetActive(UIBG,false);
				NGUITools.SetActive(UIContent,false);
				// ZooFinish, RideFinish and ShopFinish end the tutorial. Every other step goes on
				// to SetAnima for its pointer.
				if(aTUI == TeachUI.ZooFinish || aTUI == TeachUI.RideFinish || aTUI == TeachUI.ShopFinish){
						StartController.Controller().CloseTeaching();
				}
				else{
						SetAnima();
				}	
		}
}
