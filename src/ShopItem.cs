/*
 * Describes one shop entry read from JSON: display text, parallel arrays of reward types, counts
 * and template IDs, a price charged in cash or money, and several flags. Each property wraps a
 * private field. ReadJson fills every property, then parses an attachment object, when present,
 * into a nested ShopItem by calling itself again.
 */
using LitJson;

public class ShopItem : AbsJsonObject 
{
	/// <summary>
	/// These values are compared with the ints in the type array, so renumbering any member changes
	/// which stored type values match it.
	/// </summary>
	public enum ShopType
	{
		PlayerMoney = 0,
		PlayerCash = 1,
		PlayerExp = 2,
		PlayerEnergy = 3,
		ZooFeed = 4,
		GoodsFreeCount = 5,
		Egg = 6,
		Dragon = 1001,
		Skill = 1002,
		Goods = 1003,
	}
	
	private int id;
	private string iName;
	private string iInfo;
	private string iIcon;
	private int[] iTemplateID;
	private int[] iType; // 0: Money, 1: Cash, 2: Exp, 3: Energy, 1001: Dragon, 1002: Skill
	private int[] iCount;
	private int iPrice;
	private int iOPrice;
	private bool iIsCash;
	private bool iIsFee;
	private int iLinkID;
	private bool iIsBuyShow;
	private bool iBuyRepeate;
	private bool iHotMark;
	private bool iRecomMark;
	private ShopItem iAttachment;
	
	public ShopItem() { }
	
	public int ID { set { id = value; } get { return id; } }
	public string Name { set { iName = value; } get { return iName; } }
	public string Info { set { iInfo = value; } get { return iInfo; } }
	public string Icon { set { iIcon = value; } get { return iIcon; } }
	public int[] TemplateID { set { iTemplateID = value; } get { return iTemplateID; } }
	public int[] Count { set { iCount = value; } get { return iCount; } }
	public int[] Type { set { iType = value; } get { return iType; } }
	public int Price { set { iPrice = value; } get { return iPrice; } }
	public int OPrice { set { iOPrice = value; } get { return iOPrice; } }
	public bool IsCash { set { iIsCash = value; } get { return iIsCash;} }
	public bool IsFee {set { iIsFee = value ;} get { return iIsFee; } }
	public ShopItem Attachment { set { iAttachment = value; } get { return iAttachment; } }
	public int LinkID { set { iLinkID = value; } get { return iLinkID; } }

	public bool IsBuyShow { set { iIsBuyShow = value; } get { return iIsBuyShow; } }
	public bool BuyRepeate { set { iBuyRepeate = value; } get { return iBuyRepeate; } }

	public bool HotMark { set { iHotMark = value; } get { return iHotMark; } }
	public bool RecomMark { set { iRecomMark = value; } get { return iRecomMark; } }
	
	public override void ReadJson(JsonData aData)
	{
		// Non-object input leaves every property at its default and skips the attachment check.
		if (!IsObject(aData))
		{
			return;
		}
		base.ReadJson(aData);
		ID = ReadInt("id", aData);
		Name = ReadString("name", aData);
		Info = ReadString("info", aData);
		Icon = ReadString("icon", aData);
		TemplateID = ReadArray<int[]>("templateID", aData);
		Count = ReadArray<int[]>("count", aData);
		Type = ReadArray<int[]>("type", aData);
		Price = ReadInt("price", aData);
		OPrice = ReadInt("oPrice", aData);
		IsCash = ReadBool("isCash", aData);
		IsFee = ReadBool("isFee", aData);
		LinkID = ReadInt("linkId", aData);
		IsBuyShow = ReadBool("isBuyShow", aData);
		BuyRepeate = ReadBool("buyRepeate",aData);
		HotMark = ReadBool("hotMark", aData);
		RecomMark = ReadBool("recomMark", aData);

		// Attachments can nest to any depth, since each nested item runs this same check on its
		// own data.
		if (IsObject(aData["attachment"]))
		{
			iAttachment = new ShopItem();
			iAttachment.ReadJson(aData["attachment"]);
		}
	}
}
