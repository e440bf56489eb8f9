/*
 * Shows the skills of one human template (humanId) as a list, plus one upgrade button for that
 * human's next skill in its SkillUpTID chain. Init rebuilds the list and calls SetUI, which
 * respawns the preview model, makes sure the Human and Skill records exist, and prices the
 * upgrade. LvUpdate levels that skill, advances SkillUpIndex, rebuilds the list and button, and
 * saves. GetUpdateLv levels the skill of a clicked list row instead. During the Human tutorial,
 * the close and upgrade buttons are switched on and off step by step.
 */
using UnityEngine;


public class UIStartSkill : AbsListViewUI {

		public GameObject listItemSkillPrefab;
		public GameObject UIHuman;

		public UIButton BtnUpdate;
		public UILabel UpdateName;

		public GameObject UpdateParEffect;

		public UIButton BtnClose;
		public UIButton BtnPlayerClose;

		public bool toMain;

		public int humanId;


		private GameObject tUI;

		private int lvUpSID;
		private int lvUpPrice;

		// Use this for initialization
		void Start () {

		}
		
		// Update is called once per frame
		void Update () {

		}
		public override void Init(GameObject aControll,GameObject aPrev){
				base.Init(aControll,aPrev);
				Refresh();
				SetUI();
		}
		public override void Init(GameObject aControll){
				base.Init(aControll);
				Refresh();
				SetUI();
		}

		public override void Refresh(){
				foreach (Transform child in iList.transform) {
						GameObject.Destroy(child.gameObject);
				}
				HumanTemplate tHuman = CommonData.GetHumanTemplate(humanId);
				// One row is created per entry in the template's SkillTID, in that order. An empty
				// array leaves the list empty.
				for(int i=0;i<tHuman.SkillTID.Length;i++){
						GameObject creatItemSkill = CreatSkillItem(CommonData.GetSkillTemplate(tHuman.SkillTID[i]));
						creatItemSkill.transform.parent = iList.transform;
						creatItemSkill.transform.localPosition = new Vector3(0,0,0);
						creatItemSkill.transform.localScale = new Vector3(1,1,1);
				}
		}
		public override void Recovery(){
				Refresh();
				ResetListPos();
		}


		private GameObject CreatSkillItem(SkillTemplate tSkill){
				GameObject newlistItemSkill = (GameObject)Instantiate(listItemSkillPrefab, new Vector3(0,0,0), Quaternion.identity);
				UIDraggableCamera dragCamera = iListCamera.GetComponent<UIDraggableCamera>();
				newlistItemSkill.GetComponent<UIDragCamera>().draggableCamera = dragCamera;
				UIDragCamera [] dcArray = newlistItemSkill.GetComponentsInChildren<UIDragCamera>();
				for(int i=0;i<dcArray.Length;i++){
						dcArray[i].draggableCamera = dragCamera;
				}
				ListItemSkill newItem = newlistItemSkill.GetComponent<ListItemSkill>();
				newItem.TID = tSkill.ID;
				newItem.SetByLevel();
				
				if(newlistItemSkill.GetComponent<UIPanel>() != null){
						DestroyObject(newlistItemSkill.GetComponent<UIPanel>());
				}
				
				return newlistItemSkill;
		}
		
		private void GetUpdateLv(GameObject aUIS){
			StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
				ListItemSkill aItem = aUIS.GetComponent<ListItemSkill>();
				Skill aSkill = CommonData.GetSkillByTemplate(aItem.TID);
				// A skill with no record yet is created through AddSkill with -1 and fetched again
				// before LevelUp is called on it.
				if(aSkill == null){
						CommonData.AddSkill(aItem.TID,-1);
						aSkill = CommonData.GetSkillByTemplate(aItem.TID);
				}
				int updateResult = aSkill.LevelUp();
				// A negative LevelUp result leaves the row, info and save unchanged. On success
				// the popup shows Level + 1, so Level 2 displays 3.
				if(updateResult >= 0){
						aItem.SetByLevel();
						StartController.Controller().iUI.RefreshInfo();
						
						CommonData.Save(true,false,null);
						string strWait = ConstData.GetLocalString(53) + aSkill.ST.Name +" "+ (aSkill.Level +1) + ConstData.GetLocalString(54);
						StartController.Controller().Pop.PopWait(string.Empty,strWait,1f,false, false);
						StartController.Controller().PlayEffect(18);

						UmengSdk.GetEvent ("SKILL_UPGRADE",aSkill.ST.Name + "_" + aSkill.ST.ID);
				}
		}

		private void SetUI(){
				// Destroying the previous instance keeps a single preview model under UIHuman
				// across repeated SetUI calls.
				if(tUI != null){
						Destroy(tUI);
				}
				tUI = (GameObject)Instantiate(StartController.Controller().HumanPrefab[0],new Vector3(0,0,0),Quaternion.identity);

				tUI.transform.parent = UIHuman.transform;

				// The instance and its children take UIHuman's layer, matching the UI it is
				// parented to.
				NGUITools.SetLayer(tUI,UIHuman.layer);
				tUI.transform.localScale = new Vector3(1,1,1);
				tUI.transform.localPosition = new Vector3(0,0,0);
				tUI.transform.localRotation = new Quaternion(0,0,0,0);

				HumanTemplate tHuman = CommonData.GetHumanTemplate(humanId);

				Human aHuman = CommonData.GetHumanByTemplate(humanId);
				if(aHuman == null){
						CommonData.AddHuman(humanId,0);
						aHuman = CommonData.GetHumanByTemplate(humanId);
				}
				// SkillUpIndex walks SkillUpTID. With 3 entries, indexes 0 to 2 name the next
				// skill to upgrade, and 3 ends the chain, marked by lvUpSID -1 and an empty name.
				// The price is the LevelPrice entry one above the current level, so Level 1 costs
				// LevelPrice[2].
				if(aHuman.SkillUpIndex < tHuman.SkillUpTID.Length){
						lvUpSID = aHuman.HT.SkillUpTID[aHuman.SkillUpIndex];
						Skill aSkill = CommonData.GetSkillByTemplate(lvUpSID);
						if(aSkill == null){
								CommonData.AddSkill(lvUpSID,-1);
								aSkill =  CommonData.GetSkillByTemplate(lvUpSID);
						}
						lvUpPrice = aSkill.ST.LevelPrice[aSkill.Level + 1];

						UpdateName.text = aSkill.ST.Name;
				}
				else{
						lvUpSID = -1;

						UpdateName.text = string.Empty;
				}

				if(lvUpSID == -1){
						BtnUpdate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(44);
				}
				else{
						BtnUpdate.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(19) + lvUpPrice +"升级";
				}
				// lvUpPrice keeps its old value once the chain ends, but the lvUpSID check keeps
				// the button off in that case.
				if((CommonData.Money() >= lvUpPrice) && lvUpSID != -1){
						BtnUpdate.isEnabled = true;
				}
				else{
						BtnUpdate.isEnabled = false;
				}

				// In the Human tutorial, closing stays disabled until LvUpdate turns it back on.
				if(StartController.Controller().IsTeaching()){
						if(StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Human){
								StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeachNew.TeachUI.HumanUpdate);
								BtnClose.isEnabled = false;
						}
				}
		}

		private void ToBack(){
				// In the Human tutorial, going back reaches the finish step and restores the
				// player screen's close button with its return sprite.
				StartController.Controller().iUI.ToPlayer(toMain);

				if(StartController.Controller().IsTeaching()){
						if(StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Human){
								StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeachNew.TeachUI.HumanFinish);
								BtnPlayerClose.isEnabled = true;	
								BtnPlayerClose.GetComponentInChildren<UISprite>().spriteName = "ui_title_return";
						}
				}
		}

		private void LvUpdate(){

				StartController.Controller().PlayEffect(15);

				StartController.PlayParticle(UpdateParEffect, false);

				Skill tSkill = CommonData.GetSkillByTemplate(lvUpSID);
				tSkill.LevelUp();
				// The index moves on after LevelUp, so the SetUI call below picks the next skill
				// in the chain and its price.
				CommonData.GetHumanByTemplate(humanId).SkillUpIndex++;

				UmengSdk.GetEvent ("PLAYER_SKILL_UPDATE",tSkill.ST.Name + "_" + tSkill.Level);
				
				Recovery();
				SetUI();
				CommonData.Save(true,false,null);

				if(StartController.Controller().IsTeaching()){
						if(StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Human){
								// SetUI may have re-enabled the upgrade button. The tutorial turns
								// it off again and unlocks closing.
								StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeachNew.TeachUI.HumanUpdateBack);
								BtnClose.isEnabled = true;

								BtnUpdate.isEnabled = false;
						}
				}
		}
}
