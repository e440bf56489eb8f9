/*
 * Lists shop entries for one of four tabs. SetShopType picks the matching CommonData.myShop array,
 * Refresh rebuilds the rows from it, and each row's buy button sends BuyItem back to this object
 * with the row as its argument. A purchase goes through CommonData.myShop.BuyItems. A result of 1
 * rebuilds the list and refreshes player info, while -1 opens a popup whose callback name is
 * ShowCharge, which switches to the Charge tab. During the shop tutorial, the Charge and Pack tab
 * buttons stay disabled from Init until the first successful purchase outside the Egg tab.
 */
using UnityEngine;


public class UIStartShop : AbsListViewUI {
		public GameObject listItemShopPrefab;
		public GameObject BtnItem;
		public GameObject BtnEgg;
		public GameObject BtnPack;
		public GameObject BtnCharge;
		private ShopType aShopType;
		private ShopItem[] shopList;

		// Use this for initialization
		void Start () {

		}
	
		// Update is called once per frame
		void Update () {
	
		}

		public enum ShopType{Item,Egg,Pack,Charge};

		public override void Init (GameObject aControll,GameObject aPrev){
				base.Init (aControll, aPrev);
				// Charge is the opening tab. SetList is sized from the full array length, before
				// Refresh drops hidden entries.
				SetShopType(ShopType.Charge);
				SetList(shopList.Length, UIGrid.Arrangement.Horizontal);

				Refresh();

				if(StartController.Controller().IsTeaching()){
						if(StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Shop){
								StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeach.TeachUI.ShopBuy);

								BtnCharge.GetComponent<UIButton>().isEnabled = false;
								BtnPack.GetComponent<UIButton>().isEnabled = false;
						}
				}
		}
		/// <summary>
		/// shopList is assigned only by SetShopType, so the other overload or a Show method must
		/// have run first, or Refresh reads a null array.
		/// </summary>
		public override void Init (GameObject aControll){
				base.Init (aControll);
				Refresh();
		}
		
		public override void Refresh(){

				foreach (Transform child in iList.transform) {
						GameObject.Destroy(child.gameObject);
				}

				// An entry is hidden when its ID is already owned (count above 0) and IsBuyShow is
				// false, or when its LinkID is 0 or more and the linked item is not owned. For
				// example, LinkID 3 with ShopItem[3] == 0 hides the entry, while LinkID -1 skips
				// the second check.
				for(int i=0;i<shopList.Length;i++){
						if(CommonData.AllSta().ShopItem[shopList[i].ID] > 0 && !shopList[i].IsBuyShow){
								continue;
						}
						if(shopList[i].LinkID >=0 && CommonData.AllSta().ShopItem[shopList[i].LinkID] <= 0){
								continue;
						}
						
						GameObject creatItemShop = CreatShopItem(shopList[i]);
						creatItemShop.transform.parent = iList.transform;
						creatItemShop.transform.localPosition = new Vector3(0,0,0);
						creatItemShop.transform.localScale = new Vector3(1,1,1);
				}
		}

		public override void Recovery(){
				Refresh();
				ResetListPos();
		}
		
		private GameObject CreatShopItem(ShopItem aItem){
				GameObject newlistItemShop = (GameObject)Instantiate(listItemShopPrefab, new Vector3(0,0,0), Quaternion.identity);
				// Every UIDragCamera on the row, root and children, points at the list camera, so
				// dragging anywhere on a row scrolls the list.
				UIDraggableCamera dragCamera = iListCamera.GetComponent<UIDraggableCamera>();
				newlistItemShop.GetComponent<UIDragCamera>().draggableCamera = dragCamera;
				UIDragCamera [] dcArray = newlistItemShop.GetComponentsInChildren<UIDragCamera>();
				for(int i=0;i<dcArray.Length;i++){
						dcArray[i].draggableCamera = dragCamera;
				}
				ListItemShop newItem = newlistItemShop.GetComponent<ListItemShop>();
				newItem.aType = aShopType;
				newItem.SetItem(aItem);

				// The buy button forwards a click as a "BuyItem" message to this object, passing
				// the row's root object, from which BuyItem reads ListItemShop.
				UIItemMessage iMes = newItem.iButtonBuy.GetComponent<UIItemMessage>();
				iMes.target = this.gameObject;
				iMes.functionName = "BuyItem";
				iMes.messageContent = newlistItemShop;
				return newlistItemShop;
		}

		private void BuyItem(GameObject aUIS){

				StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);


				ListItemShop aShop = aUIS.GetComponent<ListItemShop>();
				if(aShopType == ShopType.Egg){
						// An egg can be bought only while iDragonH holds fewer entries than
						// LevelMax allows at the current zoo level. With LevelMax[2] = 5 at level
						// 2, a purchase goes through at 4 held and is refused at 5 with a short
						// popup and sound 18.
						if(CommonData.myZoo.iDragonH.Count < CommonData.GetZooTemplate().LevelMax[CommonData.myZoo.Level]){
								int buyResult = CommonData.myShop.BuyItems(aShop.ID);
								ShopItem aItme  = CommonData.myShop.GetItems(aShop.ID);
								if(buyResult == 1){
										StartController.Controller().iUI.RefreshInfo();
										Refresh();
										// repositionNow makes the UITable lay out the rebuilt rows
										// on its next update.
										iList.GetComponent<UITable>().repositionNow = true;
										UmengSdk.GetEvent ("SHOP_EGG",aItme.Name + "_" + aItme.ID);
								}
								else if(buyResult == -1){
										StartController.Controller().Pop.Pop(string.Empty,ConstData.GetLocalString(114),"ShowCharge","cancel",gameObject,false);		
								}
						}
						else{
								StartController.Controller().Pop.PopWait(string.Empty,ConstData.GetLocalString(97),2f,false, false);
								StartController.Controller().PlayEffect(18);
						}
				}
				else{
						int buyResult = CommonData.myShop.BuyItems(aShop.ID);
						ShopItem aItme  = CommonData.myShop.GetItems(aShop.ID);
						if(buyResult == 1){
								Refresh();
								iList.GetComponent<UITable>().repositionNow = true;
								StartController.Controller().Pop.PopWait(string.Empty,ConstData.GetLocalString(52),2f,false, false);
								StartController.Controller().iUI.RefreshInfo();
								StartController.Controller().PlayEffect(18);

								// In the shop tutorial, a successful purchase advances the
								// tutorial to ShopFinish and re-enables the tabs that Init
								// disabled.
								if(StartController.Controller().IsTeaching()){
										if(StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Shop){
												StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching,UIStartTeach.TeachUI.ShopFinish);

												BtnCharge.GetComponent<UIButton>().isEnabled = true;
												BtnPack.GetComponent<UIButton>().isEnabled = true;
										}
								}

								// Each tab reports its own event name, built from the item name
								// and ID.
								if(aShopType == ShopType.Item){	
										UmengSdk.GetEvent ("SHOP_ITEM",aItme.Name + "_" + aItme.ID);
								}
								else if(aShopType == ShopType.Pack){
										UmengSdk.GetEvent ("SHOP_PACK",aItme.Name + "_" + aItme.ID);
								}
								else if(aShopType == ShopType.Charge){
										UmengSdk.GetEvent ("SHOP_CHARGE",aItme.Name + "_" + aItme.ID);
								}
						}
						else if(buyResult == -1){
								StartController.Controller().Pop.Pop(string.Empty,ConstData.GetLocalString(114),"ShowCharge","cancel",gameObject,false);		
						}
				}
		}

		private void SetShopType(ShopType aType){
				aShopType = aType;
				if(aShopType == ShopType.Item){
						shopList = CommonData.myShop.Items;
				}
				else if(aShopType == ShopType.Egg){
						shopList = CommonData.myShop.Egg;
				}
				else if(aShopType == ShopType.Pack){
						shopList = CommonData.myShop.Pack;		
				}
				else if(aShopType == ShopType.Charge){
						shopList = CommonData.myShop.Charge;	
				}
				
		}


		public void ShowItem(){
				SetShopType(ShopType.Item);
				Recovery();
		}


		public void ShowEgg(){
				SetShopType(ShopType.Egg);			
				Recovery();
		}

		public void ShowPack(){
				SetShopType(ShopType.Pack);		
				Recovery();
		}

		public void ShowCharge(){
				SetShopType(ShopType.Charge);	
				Recovery();
		}


		private void ToBack(){
				StartController.Controller().iUI.ToChallenge();
		}
}
