/*
 * Groups shop items into seven category arrays read from JSON and runs purchases against the
 * player's balances held in CommonData. BuyItems finds an item by ID across the categories, Buy
 * charges for it, and GetItem grants its contents and then saves once. GetItems runs the same ID
 * search without buying. GetItemByGoodsType looks only in Items.
 */
using LitJson;

public class Shop : AbsJsonObject
{
	public ShopItem[] Items;
	public ShopItem[] Pack;
	public ShopItem[] Egg;
	public ShopItem[] Charge;
	public ShopItem[] ZooFeed;
	public ShopItem[] Hide;
	public ShopItem[] LuckDraw;
	
	public Shop() { }
	
	public override void ReadJson(JsonData aData)
	{
		// When the input is not a JSON object, the method returns and leaves every category as it
		// was.
		if (!IsObject(aData))
		{
			return;
		}
		if (aData["items"] != null && aData["items"].Count > 0)
		{
			// Each array is sized to the JSON count, and entries that are not objects leave null
			// slots, which is why every lookup checks for null.
			Items = new ShopItem[aData["items"].Count];
			for (int i = 0; i < aData["items"].Count; i++)
			{
				if (IsObject(aData["items"][i]))
				{
					Items[i] = new ShopItem();
					Items[i].ReadJson(aData["items"][i]);
				}
			}
		}
		if (aData["pack"] != null && aData["pack"].Count > 0)
		{
			Pack = new ShopItem[aData["pack"].Count];
			for (int i = 0; i < aData["pack"].Count; i++)
			{
				if (IsObject(aData["pack"][i]))
				{
					Pack[i] = new ShopItem();
					Pack[i].ReadJson(aData["pack"][i]);
				}
			}
		}
		if (aData["egg"] != null && aData["egg"].Count > 0)
		{
			Egg = new ShopItem[aData["egg"].Count];
			for (int i = 0; i < aData["egg"].Count; i++)
			{
				if (IsObject(aData["egg"][i]))
				{
					Egg[i] = new ShopItem();
					Egg[i].ReadJson(aData["egg"][i]);
				}
			}
		}
		if (aData["charge"] != null && aData["charge"].Count > 0)
		{
			Charge = new ShopItem[aData["charge"].Count];
			for (int i = 0; i < aData["charge"].Count; i++)
			{
				if (IsObject(aData["charge"][i]))
				{
					Charge[i] = new ShopItem();
					Charge[i].ReadJson(aData["charge"][i]);
				}
			}
		}
		//喂食书
		if (aData["zooFeed"] != null && aData["zooFeed"].Count > 0)
		{
			ZooFeed = new ShopItem[aData["zooFeed"].Count];
			for (int i = 0; i < aData["zooFeed"].Count; i++)
			{
				if (IsObject(aData["zooFeed"][i]))
				{
					ZooFeed[i] = new ShopItem();
					ZooFeed[i].ReadJson(aData["zooFeed"][i]);
				}
			}
		}
		//庇护书
		if (aData["hide"] != null && aData["hide"].Count > 0)
		{
			Hide = new ShopItem[aData["hide"].Count];
			for (int i = 0; i < aData["hide"].Count; i++)
			{
				if (IsObject(aData["hide"][i]))
				{
					Hide[i] = new ShopItem();
					Hide[i].ReadJson(aData["hide"][i]);
				}
			}
		}
		//抽奖
		if (aData["luckDraw"] != null && aData["luckDraw"].Count > 0)
		{
			LuckDraw = new ShopItem[aData["luckDraw"].Count];
			for (int i = 0; i < aData["luckDraw"].Count; i++)
			{
				if (IsObject(aData["luckDraw"][i]))
				{
					LuckDraw[i] = new ShopItem();
					LuckDraw[i].ReadJson(aData["luckDraw"][i]);
				}
			}
		}
	}

	/// <summary>
	/// 购买 -2 未找到道具，0现金购买中 -1金钱不足 1成功
	/// </summary>
	/// <param name="aID">Identifier.</param>
	public int BuyItems(int aID)
	{
		// Categories are searched in a fixed order, Items first and LuckDraw last, and the first
		// ID match returns. An ID repeated across categories therefore resolves to the earliest
		// category.
		for (int i = 0; Items != null && i < Items.Length; i++)
		{
			if (Items[i] != null && Items[i].ID == aID)
			{
				return Buy(Items[i]);
			}
		}
		for (int i = 0; Pack != null && i < Pack.Length; i++)
		{
			if (Pack[i] != null && Pack[i].ID == aID)
			{
				return Buy(Pack[i]);
			}
		}
		for (int i = 0; Egg != null && i < Egg.Length; i++)
		{
			if (Egg[i] != null && Egg[i].ID == aID)
			{
				return Buy(Egg[i]);
			}
		}
		for (int i = 0; Charge != null && i < Charge.Length; i++)
		{
			if (Charge[i] != null && Charge[i].ID == aID)
			{
				return Buy(Charge[i]);
			}
		}
		for (int i = 0; ZooFeed != null && i < ZooFeed.Length; i++)
		{
			if (ZooFeed[i] != null && ZooFeed[i].ID == aID)
			{
				return Buy(ZooFeed[i]);
			}
		}
		for (int i = 0; Hide != null && i < Hide.Length; i++)
		{
			if (Hide[i] != null && Hide[i].ID == aID)
			{
				return Buy(Hide[i]);
			}
		}
		for (int i = 0; LuckDraw != null && i < LuckDraw.Length; i++)
		{
			if (LuckDraw[i] != null && LuckDraw[i].ID == aID)
			{
				return Buy(LuckDraw[i]);
			}
		}
		
		// -2 means no category holds the ID; no balance is touched.
		return -2;
	}

	/// <summary>
	/// 购买内容
	/// </summary>
	/// <param name="aItem">道具</param>
	/// <param name="aCount">数量</param>
	private int Buy(ShopItem aItem, int aCount = 1)
	{
		// Fee items only start an AliPay payment for the item ID and return 0; this method neither
		// charges nor grants anything for them.
		if(aItem.IsFee)
		{
			AliPay.Pay(AliPay.PAY_TYPE.Shop, aItem.ID);
			return 0;
		}
		else
		{
			if (aItem.IsCash)
			{
				// The cost is Price times aCount. Example: Price 30, aCount 1 and a cash balance
				// of 25 return -1 with no change to balances or stats.
				if (CommonData.Cash() < aItem.Price * aCount)
				{
					return -1;
				}
				
				// The balance is written first, then the consumption total and the per-item
				// counter, and GetItem runs only after all of these.
				CommonData.SetCash(CommonData.Cash() - aItem.Price * aCount);
                CommonData.AllSta().CashConsum += aItem.Price * aCount;
			}
			else
			{
				if (CommonData.Money() < aItem.Price * aCount)
				{
					return -1;
				}
				
				CommonData.SetMoney(CommonData.Money() - aItem.Price * aCount);
                CommonData.AllSta().MoneyConsum += aItem.Price * aCount;
			}
			// The purchase counter is indexed by the item ID itself and counts units, so buying
			// two of item 7 adds 2 at index 7.
			CommonData.AllSta().ShopItem[aItem.ID] += aCount;
			StartController.Controller().RefreshMission();

			GetItem(aItem, aCount);
			return 1;
		}
	}

	public void GetItem(ShopItem aItem, int aCount)
	{
		// Type, Count and TemplateID are parallel arrays read by the same index i, and each Count
		// entry is multiplied by aCount. Example: Type {0, 1}, Count {100, 5} and aCount 2 add 200
		// money and 10 cash.
		for (int i = 0; i < aItem.Type.Length; i++)
		{
			if (aItem.Type[i] == (int)ShopItem.ShopType.PlayerMoney)
			{
				CommonData.SetMoney(CommonData.Money() + aItem.Count[i] * aCount);
			}
			else if (aItem.Type[i] == (int)ShopItem.ShopType.PlayerCash)
			{
				CommonData.SetCash(CommonData.Cash() + aItem.Count[i] * aCount);
			}
			else if (aItem.Type[i] == (int)ShopItem.ShopType.Egg)
			{
				CommonData.SetEggFragments(CommonData.EggFragments() + aItem.Count[i] * aCount);
			}
			else if (aItem.Type[i] == (int)ShopItem.ShopType.Dragon)
			{
				// With several type entries the dragon template is TemplateID[i]; with a single
				// entry one template is picked at random from all TemplateID values. One dragon is
				// created per Dragon entry, whatever aCount is.
				int tempid;
				if (aItem.Type.Length > 1)
				{
					tempid = i;
				}
				else
				{
					tempid = UnityEngine.Random.Range(0, aItem.TemplateID.Length);
				}
				Dragon tempdragon = CommonData.myZoo.CreatDragon(CommonData.GetDragonTemplate(aItem.TemplateID[tempid]), true);
				StartController.Controller().PopGain[0].Pop(ConstData.GetLocalString(3), 
				                                            tempdragon,
				                                            string.Empty,
				                                            null, false);
				StartController.Controller ().PlayEffect (19);
			}
			else if (aItem.Type[i] == (int)ShopItem.ShopType.ZooFeed)
			{
				// Feed receives the whole shop item and is called once per unit bought.
				for (int j = 0; j < aCount; j++)
				{
					CommonData.myZoo.Feed(aItem);
				}
			}
			else if (aItem.Type[i] == (int)ShopItem.ShopType.GoodsFreeCount)
			{
				if (CommonData.GetMyPacket().OwnCount(aItem.TemplateID[i]) > 0)
				{
					CommonData.GetMyPacket().AddGoodsFreeCount(aItem.TemplateID[i], aItem.Count[i] * aCount);
				}
				else
				{
					// When nothing is owned, the goods entry is first set to zero and then the
					// free count is added.
					CommonData.GetMyPacket().SetGoods(aItem.TemplateID[i], 0);
					CommonData.GetMyPacket().AddGoodsFreeCount(aItem.TemplateID[i], aItem.Count[i] * aCount);
				}
			}
			else if (aItem.Type[i] == (int)ShopItem.ShopType.Goods)
			{
				// Owned goods get the amount added; otherwise the count is set to the amount.
				if (CommonData.GetMyPacket().OwnCount(aItem.TemplateID[i]) > 0)
				{
					CommonData.GetMyPacket().AddGoods(aItem.TemplateID[i], aItem.Count[i] * aCount);
				}
				else
				{
					CommonData.GetMyPacket().SetGoods(aItem.TemplateID[i], aItem.Count[i] * aCount);
				}
			}
		}
		// Saves once after all entries are processed; PlayerExp, PlayerEnergy and Skill entries
		// match no branch above and grant nothing.
		CommonData.Save();
	}

	/// <summary>
	/// Uses the same category order as BuyItems and returns null when no category holds the ID.
	/// </summary>
	public ShopItem GetItems(int aID)
	{
		for (int i = 0; Items != null && i < Items.Length; i++)
		{
			if (Items[i] != null && Items[i].ID == aID)
			{
				return Items[i];
			}
		}
		for (int i = 0; Pack != null && i < Pack.Length; i++)
		{
			if (Pack[i] != null && Pack[i].ID == aID)
			{
				return Pack[i];
			}
		}
		for (int i = 0; Egg != null && i < Egg.Length; i++)
		{
			if (Egg[i] != null && Egg[i].ID == aID)
			{
				return Egg[i];
			}
		}
		for (int i = 0; Charge != null && i < Charge.Length; i++)
		{
			if (Charge[i] != null && Charge[i].ID == aID)
			{
				return Charge[i];
			}
		}
		for (int i = 0; ZooFeed != null && i < ZooFeed.Length; i++)
		{
			if (ZooFeed[i] != null && ZooFeed[i].ID == aID)
			{
				return ZooFeed[i];
			}
		}
		for (int i = 0; Hide != null && i < Hide.Length; i++)
		{
			if (Hide[i] != null && Hide[i].ID == aID)
			{
				return Hide[i];
			}
		}
		for (int i = 0; LuckDraw != null && i < LuckDraw.Length; i++)
		{
			if (LuckDraw[i] != null && LuckDraw[i].ID == aID)
			{
				return LuckDraw[i];
			}
		}
		
		return null;
	}
	
	public ShopItem GetItemByGoodsType(GoodsTemplate.GoodsType aType)
	{
		for (int i = 0; Items != null && i < Items.Length; i++)
		{
			// Only the Items category is searched, and only each item's first TemplateID is
			// checked against the goods template's type.
			if (Items[i] != null && CommonData.GetGoodsTemplate(Items[i].TemplateID[0]).Type == (int)aType)
			{
				return Items[i];
			}
		}
		
		return null;
	}
}
