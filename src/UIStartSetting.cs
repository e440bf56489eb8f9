/*
 * Runs the settings panel. Init fills the localized captions, copies the CommonData flags into the
 * checkboxes and replays the content's scale tween. Each handler writes one widget change back to
 * CommonData and, for audio, to the StartController's sources. Closing hides the panel, returns to
 * the challenge screen and saves. Logout first asks for confirmation through the controller's
 * popup, naming LogputOK as the method to call back. Feedback is sent only when logged in and the
 * input is not empty.
 */
using UnityEngine;

public class UIStartSetting : MonoBehaviour {

		public GameObject ContentObj;

		public UILabel iTitle;

		public UILabel iBackName;
		public UISlider iBackSound;
		public UICheckbox iBackS;

		public UILabel iEffectName;
		public UISlider iEffectSound;
		public UICheckbox iEffectS;

		public UILabel iMText;
		public UICheckbox iMessage;

		public UILabel iVText;
		public UICheckbox iVoice;

		public int ThumbX;
		public int ThumbY;

		public UILabel iVersion;
		public UILabel iSinaUser;
		public UILabel iBtnAbout;
		public UILabel iBtnLogout;
		public UILabel iBtnSuggest;
		public UILabel iInputText;


		// Use this for initialization
		void Start () {

		}
	
		// Update is called once per frame
		void Update () {
	
		}

		public void Init(){

				iTitle.text = ConstData.GetLocalString(78);
			
				iBackName.text = ConstData.GetLocalString(79);
				iBackS.isChecked = CommonData.mSound;

				iEffectName.text = ConstData.GetLocalString(80);
				iEffectS.isChecked = CommonData.mSoundEffect;

				iMText.text = ConstData.GetLocalString(81);
				iMessage.isChecked = CommonData.mMessage;

				iVText.text = ConstData.GetLocalString(82);
				iVoice.isChecked = CommonData.mVoice;

				// Reset comes before Toggle so the scale tween replays from its start each time
				// Init runs.
				ContentObj.GetComponent<TweenScale>().Reset();
				ContentObj.GetComponent<TweenScale>().Toggle();
			
				iBtnLogout.text = ConstData.GetLocalString(138);

				iBtnAbout.text = ConstData.GetLocalNewString(9);
				iBtnSuggest.text = ConstData.GetLocalNewString(10);
				// Clears feedback text left from the previous visit.
				iInputText.text = string.Empty;
		}



		public void SetUserUI(){

		}

		private void OnBackSliderChange(){

				CommonData.mSoundVolume = iBackSound.sliderValue;

				// The thumb grows with the slider value, which NGUI keeps in 0..1. With ThumbX 20,
				// a value of 0.5 gives a width of (1+0.5)*20 = 30, a value of 0 keeps 20, and a
				// value of 1 doubles it to 40.
				iBackSound.thumb.localScale = new Vector3((1+iBackSound.sliderValue)*ThumbX,(1+iBackSound.sliderValue)*ThumbY,1);

				StartController.Controller().iBMAS.volume = CommonData.mSoundVolume;

		}
		private void OnEffectSliderChange(){

				CommonData.mSoundEffectVolume = iEffectSound.sliderValue;

				iEffectSound.thumb.localScale = new Vector3((1+iEffectSound.sliderValue)*ThumbX,(1+iEffectSound.sliderValue)*ThumbY,1);

				// Every effect source in iEMAS gets the same volume, so all effects stay level
				// with the slider.
				for(int i=0;i<StartController.Controller().iEMAS.Length;i++){
						StartController.Controller().iEMAS[i].volume = CommonData.mSoundEffectVolume;
				}

		}

		private void SetBackSound(){
				CommonData.mSound = iBackS.isChecked;
				StartController.Controller().SetAudioMusic(CommonData.mSound);
		}
		private void SetEffectSound(){
				CommonData.mSoundEffect = iEffectS.isChecked;
				StartController.Controller().SetAudioEffect(CommonData.mSoundEffect);
		}

		private void SetMessage(){
				CommonData.mMessage = iMessage.isChecked;
		}
		private void SetVoice(){
				CommonData.mVoice = iVoice.isChecked;
		}

		private void SetEffectP(){

		}


		/// <summary>
		/// CommonData.Save runs last, after the panel is hidden, so the save includes every change
		/// made while the panel was open.
		/// </summary>
		private void CloseSetting(){
				NGUITools.SetActive(gameObject, false);
				StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
				StartController.Controller().iUI.ToChallenge();
				CommonData.Save(true,false,null);
		}


		private void Logout(){
				StartController.Controller().Pop.Pop(string.Empty, "是否注销游戏中的新浪账号?\n(注销后可以重新登录。)" , "LogputOK", string.Empty ,gameObject,false);
		}
		private void LogputOK(){
			// CloseSetting already saves and switches to the challenge screen. The login flag is
			// then cleared, and ToBegin moves on to the beginning screen with its login button
			// reset.
			SinaSdk.Logout();
				CloseSetting();
				CommonData.isLogin = false;
				StartController.Controller().iUI.ToBegin();
				StartController.Controller().iUI.SetWeiboLoginBtn();
		}

		private void Suggest(){
				if(CommonData.isLogin){
						// An empty input only shows a prompt popup. Nothing is sent.
						if(iInputText.text.Equals(string.Empty)){
								StartController.Controller().Pop.Pop(string.Empty,"请输入你要反馈的信息","",gameObject,false);
						}
						else{
					SinaSdk.Suggest(iInputText.text);
						}
				}
				else{
						StartController.Controller().Pop.Pop(string.Empty, "登录新浪账号后,才可以提交反馈信息","",gameObject,false);
				}
		}

		private void ToHelp(){
				NGUITools.SetActive(gameObject, false);
				StartController.Controller().iUI.ToHelp();
		}
}
