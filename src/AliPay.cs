/*
 * Routes in-app purchases through static state. Pay records the purchase kind in mPayType and the
 * id in mBuyId, then looks up the price, description or product code for that kind in the tables
 * below. It passes them to whichever payment SDK mPaySDK selects. The SDK reports back through
 * OnPurchaseSuccessful, OnPurchaseFailed or OnPurchaseCancelled, which read the same mPayType and
 * mBuyId to decide which screen to notify. So only one purchase can be tracked at a time, and Pay
 * must run before its callback.
 */
using BestHTTP;
using UnityEngine;
using Google2u;
public class AliPay
{
	public enum PAY_TYPE
	{
		Shop,
		DragonUnlock,
		DragonUpdate,
		DragonRate,
		Rebirth,
		DoubleMoney,
		GameBCCash,
		GameFSBuy
	}

	public enum PAY_SDK
	{
		ZR,
		MM,
		SINA,
		SK
	}

	/// <summary>
	/// The meaning of this id depends on mPayType: a shop item id, a dragon id passed to GetDragon,
	/// or an index into the per-kind tables below.
	/// </summary>
	public static int mBuyId;

	/// <summary>
	/// Chooses the SDK branch taken in Pay; SK unless changed elsewhere.
	/// </summary>
	public static PAY_SDK mPaySDK = PAY_SDK.SK;
	
	public static AliPay.PAY_TYPE mPayType;
	
	/// <summary>
	/// Set to mBuyId on every successful purchase; -1 until the first one.
	/// </summary>
	public static int buyMoneySuccess = -1;
	
	public static bool isBuying;
	
	public static bool isBuyMoneyFailed;
	
	public static bool isBuyMoneyCancelled;
	
	/// <summary>
	/// 0 from the start of Pay, 1 after a success, or the code passed to OnPurchaseCancelled.
	/// </summary>
	public static int mBuyState;
	
	public static bool isShopTips;

	public static bool ParkAct;

	/// <summary>
	/// Holds the highest value ever passed to GetStore.
	/// </summary>
	public static long TmepStore;

	/// <summary>
	/// The unlock tables are indexed by mBuyId and line up by index across price, description and
	/// SK code. Index 0 has price -1, so Pay makes no SDK call for it.
	/// </summary>
	public static readonly int[] PAY_DRAGON_UNLOCK_PRICE = new int[]{-1,6,10};

	public static readonly string[] PAY_DRAGON_UNLOCK_DES = new string[]{string.Empty,"解锁角龙","解锁迅猛龙"};

	public static readonly string[] PAY_DRAGON_UNLOCK_SK_NUM = new string[]{string.Empty,"4","5"};

	/// <summary>
	/// Indexed by the dragon's RateID, so RateID must be 0 to 3.
	/// </summary>
	public static readonly int[] PAY_DRAGON_UPFULL_PRICE = new int[]{2,4,6,8};

	public static readonly string PAY_DRAGON_UPFULL_DES = "一键满级";

	public static readonly string[] PAY_DRAGON_UPFULL_SK_NUM = new string[]{"6","7","8","9"};

	/// <summary>
	/// Indexed [dragon UUID][RateID]. Row 0 is all -1, so a dragon with UUID 0 never triggers a
	/// payment here.
	/// </summary>
	public static readonly int[][] PAY_DRAGON_RATE_PRICE = new int[][]
	{
		new int[]
		{
			-1,
			-1,
			-1
		},
		new int[]
		{
			2,
			4,
			6
		},
		new int[]
		{
			2,
			4,
			6
		}
	};

	public static readonly string PAY_DRAGON_RATE_DES = "突破";

	public static readonly string[][] PAY_DRAGON_RATE_SK_NUM = new string[][]
	{
		new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty
		},
		new string[]
		{
			"10",
			"11",
			"12"
		},
		new string[]
		{
			"13",
			"14",
			"15"
		}
	};

	/// <summary>
	/// The Rebirth and GameFSBuy tables are indexed by mBuyId, and Pay calls the SDK for these
	/// kinds without any price check.
	/// </summary>
	public static readonly int[] PAY_REBIRTH_PRICE = new int[]{2,4,6};

	public static readonly string PAY_REBIRTH_DES = "复活";

	public static readonly string[] PAY_REBIRTH_SK_NUM = new string[]{"16","17","22"};

	public static readonly int PAY_DOUBLEMONEY_PRICE = 2;

	public static readonly string PAY_DOUBLEMONEY_DES = "金币翻倍";

	public static readonly string PAY_DOUBLEMONEY_SK_NUM = "21";

	public static readonly int PAY_GAMEBCCASH_PRICE = 2;

	public static readonly string PAY_GAMEBCCASH_DES = "购买贝壳";

	public static readonly string PAY_GAMEBCCASH_SK_NUM = "1";

	public static readonly int[] PAY_GAMEFSBUY_PRICE = new int[]{2,2};

	public static readonly string[] PAY_GAMEFSBUY_DES = new string[]{"购买火腿","购买护盾"};

	public static readonly string[] PAY_GAMEFSBUY_SK_NUM = new string[]{"18","19"};
	
	public static void Board (int store)
	{
		ADBEvent.Board (store);
	}

  	public static void GetStore (string store)
	{
		// long.Parse throws on null or non-numeric text; a smaller value than the stored one is
		// ignored.
		long newstore=long.Parse(store);
		if (newstore>TmepStore) 
		{
			TmepStore=newstore;
		}
	}

	
	public static void Pay (AliPay.PAY_TYPE payType, int id)
	{
		// Reset before dispatch so the state reads 0 until a callback changes it.
		AliPay.mBuyState = 0;
		AliPay.mPayType = payType;
		AliPay.mBuyId = id;
		if (AliPay.mPayType == AliPay.PAY_TYPE.Shop) {
			ShopItem items = CommonData.myShop.GetItems (AliPay.mBuyId);
			// Items priced 0 or less make no SDK call, so no callback follows for them.
			if (items.Price > 0) {
				if (mPaySDK == PAY_SDK.ZR) {
					// ZR and SINA receive the price multiplied by 100: a price of 6 becomes 600,
					// sent to SinaSdk as the string "600". MM is called with 0 for every purchase,
					// and SK gets a product code string.
					PancouSdk.Pay (items.Price * 100, items.Name, items.Info);
				} else if (mPaySDK == PAY_SDK.SINA) {
					SinaSdk.Pay (items.Price * 100 + "", items.Name);
				} else if (mPaySDK == PAY_SDK.MM) {
					MMSdk.Pay(0);
				} else if (mPaySDK == PAY_SDK.SK) {
					// The FBShopID item uses the fixed code "20". Other shop ids map linearly: id
					// 50 gives "1" and id 53 gives "4".
					if (AliPay.mBuyId == ConstData.FBShopID) {
						SKSdk.Pay ("20");
					} else {
						int num = AliPay.mBuyId - 50 + 1;
						SKSdk.Pay (num + "");
					}
				}
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DragonUnlock) {
			if (AliPay.PAY_DRAGON_UNLOCK_PRICE [AliPay.mBuyId] > 0) {
				if (mPaySDK == PAY_SDK.ZR) {
					PancouSdk.Pay (AliPay.PAY_DRAGON_UNLOCK_PRICE [AliPay.mBuyId] * 100, AliPay.PAY_DRAGON_UNLOCK_DES [AliPay.mBuyId], AliPay.PAY_DRAGON_UNLOCK_DES [AliPay.mBuyId]);
				} else if (mPaySDK == PAY_SDK.SINA) {
					SinaSdk.Pay (AliPay.PAY_DRAGON_UNLOCK_PRICE [AliPay.mBuyId] * 100 + "", AliPay.PAY_DRAGON_UNLOCK_DES [AliPay.mBuyId]);
				} else if (mPaySDK == PAY_SDK.MM) {
					MMSdk.Pay(0);
				} else if (mPaySDK == PAY_SDK.SK) {
					SKSdk.Pay (AliPay.PAY_DRAGON_UNLOCK_SK_NUM [AliPay.mBuyId]);
				}
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DragonUpdate) {
			Dragon dragon = CommonData.myZoo.GetDragon (AliPay.mBuyId);
			// The dragon fetched by mBuyId supplies the RateID that picks the price tier. Its name
			// prefixes the fixed description suffix.
			if (AliPay.PAY_DRAGON_UPFULL_PRICE [dragon.RateID] > 0) {
				if (mPaySDK == PAY_SDK.ZR) {
					PancouSdk.Pay (AliPay.PAY_DRAGON_UPFULL_PRICE [dragon.RateID] * 100, dragon.DT.Name + AliPay.PAY_DRAGON_UPFULL_DES, dragon.DT.Name + AliPay.PAY_DRAGON_UPFULL_DES);
				} else if (mPaySDK == PAY_SDK.SINA) {
					SinaSdk.Pay (AliPay.PAY_DRAGON_UPFULL_PRICE [dragon.RateID] * 100 + "", dragon.DT.Name + AliPay.PAY_DRAGON_UPFULL_DES);
				} else if (mPaySDK == PAY_SDK.MM) {
					MMSdk.Pay(0);
				} else if (mPaySDK == PAY_SDK.SK) {
					SKSdk.Pay (AliPay.PAY_DRAGON_UPFULL_SK_NUM [dragon.RateID]);
				}
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DragonRate) {
			Dragon dragon2 = CommonData.myZoo.GetDragon (AliPay.mBuyId);
			if (AliPay.PAY_DRAGON_RATE_PRICE [dragon2.UUID] [dragon2.RateID] > 0) {
				if (mPaySDK == PAY_SDK.ZR) {
					PancouSdk.Pay (AliPay.PAY_DRAGON_RATE_PRICE [dragon2.UUID] [dragon2.RateID] * 100, dragon2.DT.Name + AliPay.PAY_DRAGON_RATE_DES, dragon2.DT.Name + AliPay.PAY_DRAGON_RATE_DES);
				} else if (mPaySDK == PAY_SDK.SINA) {
					SinaSdk.Pay (AliPay.PAY_DRAGON_RATE_PRICE [dragon2.UUID] [dragon2.RateID] * 100 + "", dragon2.DT.Name + AliPay.PAY_DRAGON_RATE_DES);
				} else if (mPaySDK == PAY_SDK.MM) {
					MMSdk.Pay(0);
				} else if (mPaySDK == PAY_SDK.SK) {
					SKSdk.Pay (AliPay.PAY_DRAGON_RATE_SK_NUM [dragon2.UUID] [dragon2.RateID]);
				}
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.Rebirth) {
			if (mPaySDK == PAY_SDK.ZR) {
				PancouSdk.Pay (AliPay.PAY_REBIRTH_PRICE [AliPay.mBuyId] * 100, AliPay.PAY_REBIRTH_DES, AliPay.PAY_REBIRTH_DES);
			} else if (mPaySDK == PAY_SDK.SINA) {
				SinaSdk.Pay (AliPay.PAY_REBIRTH_PRICE [AliPay.mBuyId] * 100 + "", AliPay.PAY_REBIRTH_DES);
			} else if (mPaySDK == PAY_SDK.MM) {
				MMSdk.Pay(0);
			} else if (mPaySDK == PAY_SDK.SK) {
				SKSdk.Pay (AliPay.PAY_REBIRTH_SK_NUM [AliPay.mBuyId]);
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DoubleMoney) {
			if (mPaySDK == PAY_SDK.ZR) {
				PancouSdk.Pay (AliPay.PAY_DOUBLEMONEY_PRICE * 100, AliPay.PAY_DOUBLEMONEY_DES, AliPay.PAY_DOUBLEMONEY_DES);
			} else if (mPaySDK == PAY_SDK.SINA) {
				SinaSdk.Pay (AliPay.PAY_DOUBLEMONEY_PRICE * 100 + "", AliPay.PAY_DOUBLEMONEY_DES);
			} else if (mPaySDK == PAY_SDK.MM) {
				MMSdk.Pay(0);
			} else if (mPaySDK == PAY_SDK.SK) {
				SKSdk.Pay (AliPay.PAY_DOUBLEMONEY_SK_NUM);
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.GameBCCash) {
			if (mPaySDK == PAY_SDK.ZR) {
				PancouSdk.Pay (AliPay.PAY_GAMEBCCASH_PRICE * 100, AliPay.PAY_GAMEBCCASH_DES, AliPay.PAY_GAMEBCCASH_DES);
			} else if (mPaySDK == PAY_SDK.SINA) {
				SinaSdk.Pay (AliPay.PAY_GAMEBCCASH_PRICE * 100 + "", AliPay.PAY_GAMEBCCASH_DES);
			} else if (mPaySDK == PAY_SDK.MM) {
				MMSdk.Pay(0);
			} else if (mPaySDK == PAY_SDK.SK) {
				SKSdk.Pay (AliPay.PAY_GAMEBCCASH_SK_NUM);
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.GameFSBuy) {
			if (mPaySDK == PAY_SDK.ZR) {
				PancouSdk.Pay (AliPay.PAY_GAMEFSBUY_PRICE [AliPay.mBuyId] * 100, AliPay.PAY_GAMEFSBUY_DES [AliPay.mBuyId], AliPay.PAY_GAMEFSBUY_DES [AliPay.mBuyId]);
			} else if (mPaySDK == PAY_SDK.SINA) {
				SinaSdk.Pay (AliPay.PAY_GAMEFSBUY_PRICE [AliPay.mBuyId] * 100 + "", AliPay.PAY_GAMEFSBUY_DES [AliPay.mBuyId]);
			} else if (mPaySDK == PAY_SDK.MM) {
				MMSdk.Pay(0);
			} else if (mPaySDK == PAY_SDK.SK) {
				SKSdk.Pay (AliPay.PAY_GAMEFSBUY_SK_NUM [AliPay.mBuyId]);
			}
		}
	}
	
	public static void OnPurchaseSuccessful (string productIdentifier)
	{
		// Clears the buying flag, marks success, then routes by mPayType to the screen that began
		// the purchase. Shop items are granted here directly and counted in the ShopItem
		// statistics.
		AliPay.isBuying = false;
		AliPay.mBuyState = 1;
		AliPay.buyMoneySuccess = AliPay.mBuyId;
		if (AliPay.mPayType == AliPay.PAY_TYPE.Shop) {
			ShopItem items = CommonData.myShop.GetItems (AliPay.mBuyId);
			CommonData.myShop.GetItem (items, 1);
			CommonData.AllSta().ShopItem[items.ID]++;
			// A purchase of the FBShopID item also triggers the first-buy UI.
			if (AliPay.mBuyId ==ConstData.FBShopID )
			{
					StartController.Controller().iUI.FirstBuySucess();      
			}
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DragonUnlock) {
			StartController.Controller ().iUI.iUIRide.GetComponent<UIStartRideNew> ().UnLockByRMBPaySucess ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DragonUpdate) {
			StartController.Controller ().iUI.iUIRide.GetComponent<UIStartRideNew> ().DragonUpdate.UpdateFullByRMBPaySucess ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DragonRate) {
			StartController.Controller ().iUI.iUIRide.GetComponent<UIStartRideNew> ().DragonUpdate.RateByRMBPaySuccess ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.Rebirth) {
			GameController.Controller ().iUI.iResult.GetComponent<UIGameResult> ().RebirthByRMBPaySucess ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DoubleMoney) {
			GameController.Controller ().iUI.iResult.GetComponent<UIGameResult> ().DoubleByRMBPaySucess ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.GameBCCash) {
			GameController.Controller ().iUI.iBuffChoices.GetComponent<UIGameChoice> ().BuyCashPaySucess ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.GameFSBuy) {
			GameController.Controller ().iUI.GameFSByRMBSucess (AliPay.mBuyId);
		}
		// Saved after every successful purchase so the grant survives a restart.
		CommonData.Save(true, false, null);
	}

	public static void OnPurchaseFailed (string errorId)
	{
		AliPay.isBuying = false;
		AliPay.isBuyMoneyFailed = true;
		// Only the Rebirth, DoubleMoney and GameFSBuy screens are told of a failure; other kinds
		// can only see isBuyMoneyFailed.
		if (AliPay.mPayType == AliPay.PAY_TYPE.Rebirth) {
			GameController.Controller ().iUI.iResult.GetComponent<UIGameResult> ().RebirthByRMBPayFailed ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.DoubleMoney) {
			GameController.Controller ().iUI.iResult.GetComponent<UIGameResult> ().DoubleByRMBPayFailed ();
		} else if (AliPay.mPayType == AliPay.PAY_TYPE.GameFSBuy) {
			GameController.Controller ().iUI.GameFSByRMBFaild ();
		}
	}

	public static void OnPurchaseCancelled (int errorId)
	{
		AliPay.isBuying = false;
		// The cancel code replaces mBuyState and isBuyMoneyCancelled is raised; no screen is
		// notified.
		AliPay.mBuyState = errorId;
		AliPay.isBuyMoneyCancelled = true;
	}
}
