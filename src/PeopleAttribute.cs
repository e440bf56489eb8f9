/*
 * Defines two JSON-loaded companions of BaseAttribute. BaseAttributeGrow carries the same stats
 * without LoosenTime, and its fields act as the multipliers and signs in
 * BaseAttribute.GetBADesShow. Its Grow method scales a BaseAttribute's nonzero stats by a rate and
 * a level factor into a new BaseAttribute. BaseAttributeName maps each displayed stat's field name
 * to a string read from JSON, keyed exactly like the row names that GetBADesShow produces.
 */
using System.Collections;
using LitJson;

public class BaseAttributeGrow : AbsJsonObject
{
	public float Speed;                // 默认奔跑速度
	public float SpeedMax;             // 最大奔跑速度
	public float Acceleration;         // 加速度
	public float AD;                   // 左右移动速度
	public float Energy;               // 默认体力
	public float EnergyMax;            // 最大体力
	public float EnergyRecover;        // 蓝条回复速度
	public float Jump;                 // 跳跃力
	public float JumpConsume;          // 跳跃消耗蓝量
	public float Rush;                 // 冲刺速度
	public float RushTime;             // 冲刺时长
	public float RushCD;               // 冲刺CD
	public float RushConsuem;          // 冲慈耗蓝量
	public float ESpeed;               // e技能速度系数
	public float ES;                   // e技能最小单体基础时间
	public float ESMax;                // e技能最大基础时间
	public float ESCount;              // e技能最小计数
	public float ESCountMax;           // e技能最大计数
	public float ESTime;               // e技能个数
	public float Fly;                  // e技能炸弹丢出速度
	public float FlyTime;              // e技能炸弹丢出足够炸到人的时间
	public float Dream;                // e技能梦幻系数
	public float DreamSpeed;           // e技能梦幻速度
	public float DreamMax;             // e技能梦幻最大值
	public float DreamTime;            // e技能梦幻时间

	public float BindTime;             // 抱住需要时间（数）

	/// <summary>
	/// Money is a float here, unlike the integer Money in BaseAttribute, so Grow truncates when it
	/// writes back.
	/// </summary>
	public float Money;                  // 金钱加成
	public float MoneyPer;             // 金钱掉落比例

	/// <summary>
	/// Reads the same JSON keys as BaseAttribute.ReadJson, without loosenTime, and reads money with
	/// ReadFloat.
	/// </summary>
	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);

		Speed = ReadFloat("speed", aData, -1);
		SpeedMax = ReadFloat("speedMax", aData, -1);
		Acceleration = ReadFloat("acceleration", aData, -1);
		AD = ReadFloat("ad", aData, -1);
		Energy = ReadFloat("energy", aData, -1);
		EnergyMax = ReadFloat("energyMax", aData, -1);
		EnergyRecover = ReadFloat("energyRecover", aData, -1);
		Jump = ReadFloat("jump", aData, -1);
		JumpConsume = ReadFloat("jumpConsume", aData, -1);
		Rush = ReadFloat("rush", aData, -1);
		RushTime = ReadFloat("rushTime", aData, -1);
		RushCD = ReadFloat("rushCD", aData, -1);
		RushConsuem = ReadFloat("rushConsuem", aData, -1);
		ESpeed = ReadFloat("esSpeed", aData, -1);
		ES = ReadFloat("es", aData, -1);
		ESMax = ReadFloat("esMax", aData, -1);
		ESCount = ReadFloat("esCount", aData, -1);
		ESCountMax = ReadFloat("esCountMax", aData, -1);
		ESTime = ReadFloat("esTime", aData, -1);
		Fly = ReadFloat("flySpeed", aData, -1);
		FlyTime = ReadFloat("flyTime", aData, -1);
		Dream = ReadFloat("dream", aData, -1);
		DreamSpeed = ReadFloat("dreamSpeed", aData, -1);
		DreamMax = ReadFloat("dreamMax", aData, -1);
		DreamTime = ReadFloat("dreamTime", aData, -1);
		BindTime = ReadFloat("bindTime", aData, 0);

		Money = ReadFloat("money", aData, -1);
		MoneyPer = ReadFloat("moneyPer", aData, -1);
	}

	/// <summary>
	/// Returns a new BaseAttribute in which each nonzero stat of aBA becomes stat * aRate * (1 +
	/// aGrow * aLevel). This instance's own fields are not read. Example: Speed 10, aRate 1.2,
	/// aGrow 0.1 and aLevel 3 give 10 * 1.2 * 1.3 = 15.6. aBA must be non-null, and it is not
	/// modified.
	/// </summary>
	public BaseAttribute Grow(BaseAttribute aBA, float aRate, float aGrow, int aLevel)
	{
		BaseAttribute BA = new BaseAttribute();
		// Zero stats are skipped and stay at the new object's default of 0, so a stat that aBA
		// lacks stays absent.
		if (aBA.Speed != 0)
		{
			BA.Speed = aBA.Speed * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.SpeedMax != 0)
		{
			BA.SpeedMax = aBA.SpeedMax * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.Acceleration != 0)
		{
			BA.Acceleration = aBA.Acceleration * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.AD != 0)
		{
			BA.AD = aBA.AD * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.Energy != 0)
		{
			BA.Energy = aBA.Energy * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.EnergyMax != 0)
		{
			BA.EnergyMax = aBA.EnergyMax * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.EnergyRecover != 0)
		{
			BA.EnergyRecover = aBA.EnergyRecover * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.Jump != 0)
		{
			BA.Jump = aBA.Jump * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.JumpConsume != 0)
		{
			BA.JumpConsume = aBA.JumpConsume * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.Rush != 0)
		{
			BA.Rush = aBA.Rush * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.RushTime != 0)
		{
			BA.RushTime = aBA.RushTime * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.RushCD != 0)
		{
			BA.RushCD = aBA.RushCD * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.RushConsuem != 0)
		{
			BA.RushConsuem = aBA.RushConsuem * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.ESpeed != 0)
		{
			BA.ESpeed = aBA.ESpeed * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.ES != 0)
		{
			BA.ES = aBA.ES * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.ESMax != 0)
		{
			BA.ESMax = aBA.ESMax * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.ESCount != 0)
		{
			BA.ESCount = aBA.ESCount * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.ESCountMax != 0)
		{
			BA.ESCountMax = aBA.ESCountMax * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.ESTime != 0)
		{
			BA.ESTime = aBA.ESTime * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.Fly != 0)
		{
			BA.Fly = aBA.Fly * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.FlyTime != 0)
		{
			BA.FlyTime = aBA.FlyTime * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.Dream != 0)
		{
			BA.Dream = aBA.Dream * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.DreamSpeed != 0)
		{
			BA.DreamSpeed = aBA.DreamSpeed * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.DreamMax != 0)
		{
			BA.DreamMax = aBA.DreamMax * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.DreamTime != 0)
		{
			BA.DreamTime = aBA.DreamTime * aRate * (1 + aGrow * aLevel);
		}
		if (aBA.BindTime != 0)
		{
			BA.BindTime = aBA.BindTime * aRate * (1 + aGrow * aLevel);
		}
		// The cast truncates toward zero. For example, Money 7 with aRate 1.5 and aGrow 0 gives
		// 10.5, which becomes 10.
		if (aBA.Money != 0)
		{
			BA.Money = (int)(aBA.Money * aRate * (1 + aGrow * aLevel));
		}
		if (aBA.MoneyPer != 0)
		{
			BA.MoneyPer = aBA.MoneyPer * aRate * (1 + aGrow * aLevel);
		}
		// LoosenTime has no block, so it is always 0 in the result.
		return BA;
	}
}

public class BaseAttributeName : AbsJsonObject
{
	/// <summary>
	/// Maps field-name strings such as "Speed" to the strings read from JSON under the matching
	/// keys.
	/// </summary>
	Hashtable iBANameH = new Hashtable();
	/// <summary>
	/// Hashtable.Add throws when a key already exists, so a second call on the same instance fails
	/// at the first entry. Read each instance once.
	/// </summary>
	virtual public void ReadJson (JsonData aData)
	{
		base.ReadJson (aData);

		iBANameH.Add("Speed", ReadString ("speed", aData, null));
		iBANameH.Add("SpeedMax", ReadString ("speedMax", aData, null));
		iBANameH.Add("Acceleration", ReadString ("acceleration", aData, null));
		iBANameH.Add("AD", ReadString ("ad", aData, null));
		iBANameH.Add("Energy", ReadString ("energy", aData, null));
		iBANameH.Add("EnergyMax", ReadString ("energyMax", aData, null));
		iBANameH.Add("EnergyRecover", ReadString ("energyRecover", aData, null));
		iBANameH.Add("Jump", ReadString ("jump", aData, null));
		iBANameH.Add("JumpConsume", ReadString ("jumpConsume", aData, null));
		iBANameH.Add("Rush", ReadString ("rush", aData, null));
		iBANameH.Add("RushTime", ReadString ("rushTime", aData, null));
		iBANameH.Add("RushCD", ReadString ("rushCD", aData, null));
		iBANameH.Add("RushConsuem", ReadString ("rushConsuem", aData, null));
		iBANameH.Add("ESpeed", ReadString ("esSpeed", aData, null));
		iBANameH.Add("ES", ReadString ("es", aData, null));
		iBANameH.Add("ESMax", ReadString ("esMax", aData, null));
		iBANameH.Add("ESCount", ReadString ("esCount", aData, null));
		iBANameH.Add("ESCountMax", ReadString ("esCountMax", aData, null));
		iBANameH.Add("ESTime", ReadString ("esTime", aData, null));
		iBANameH.Add("Fly", ReadString ("flySpeed", aData, null));
		iBANameH.Add("FlyTime", ReadString ("flyTime", aData, null));
		iBANameH.Add("Dream", ReadString ("dream", aData, null));
		iBANameH.Add("DreamSpeed", ReadString ("dreamSpeed", aData, null));
		iBANameH.Add("DreamMax", ReadString ("dreamMax", aData, null));
		iBANameH.Add("DreamTime", ReadString ("dreamTime", aData, null));
		// Money and LoosenTime get no entry, which matches the rows that GetBADesShow produces.
		iBANameH.Add("BindTime", ReadString ("bindTime", aData, null));
		iBANameH.Add("MoneyPer", ReadString ("moneyPer", aData, null));
	}

	/// <summary>
	/// The Hashtable indexer returns null for a key that was never added, so an unknown name yields
	/// null rather than throwing.
	/// </summary>
	public string GetBAName(string name)
	{
		return (string)iBANameH [name];
	}
}
