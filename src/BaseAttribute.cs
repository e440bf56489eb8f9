/*
 * Holds one character's movement, stamina, rush, e-skill, grab and money stats as public fields,
 * filled from a JSON object by ReadJson through the inherited ReadFloat and ReadInt helpers.
 * GetBADesShow turns the nonzero stats into display rows, scaling each by the matching field of a
 * BaseAttributeGrow and comparing it against another BaseAttribute. CopyBA and the + operator both
 * build new instances field by field, leaving their sources unchanged. A new stat has to be added
 * by hand to the reader, the display rows, the copy and the sum, and the display rows leave out
 * LoosenTime and Money.
 */
using System.Collections.Generic;
using LitJson;

public class BaseAttribute : AbsJsonObject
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
	public float LoosenTime;           // 松手多久后可再被绑
	public int Money;                  // 金钱加成
	public float MoneyPer;             // 金钱掉落几率

	/// <summary>
	/// Runs the base reader first, then reads each stat under its lower-camel-case JSON key.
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
		// The JSON keys do not always match the field names: ESpeed is read from "esSpeed" and Fly
		// from "flySpeed", and BaseAttributeGrow and BaseAttributeName use the same keys.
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
		// bindTime and loosenTime pass 0 as the third argument, while every other stat passes -1.
		BindTime = ReadFloat("bindTime", aData, 0);
		LoosenTime = ReadFloat("loosenTime", aData, 0);

		// Money is the only integer stat and is read with ReadInt, whereas BaseAttributeGrow reads
		// the same key as a float.
		Money = ReadInt("money", aData, -1);
		MoneyPer = ReadFloat("moneyPer", aData, -1);
	}

	/// <summary>
	/// One display row built by GetBADesShow, holding the stat's field name, its scaled value, its
	/// scaled difference from another stat block and a sign flag.
	/// </summary>
	public class BADesShow
	{
		/// <summary>
		/// The field name as a string, such as "Speed", which is the same key
		/// BaseAttributeName.GetBAName looks up.
		/// </summary>
		public string name;
		/// <summary>
		/// This object's stat multiplied by the absolute value of the matching BaseAttributeGrow
		/// field.
		/// </summary>
		public float count;
		/// <summary>
		/// The difference between this object's stat and the compared object's stat, scaled by the
		/// same absolute grow factor as count.
		/// </summary>
		public float compare;
		/// <summary>
		/// True when the matching BaseAttributeGrow field is zero or positive, and false when it is
		/// negative or myBAG is null.
		/// </summary>
		public bool plus;
	}

	/// <summary>
	/// Returns one row per nonzero stat, in declaration order, skipping LoosenTime and Money. Each
	/// row reads the matching fields of myBAG and currBA, so both must be non-null whenever any
	/// stat here is nonzero. If every stat is zero, the list comes back empty and neither argument
	/// is read. Each row's name is the literal field name, which keeps it in step with the keys of
	/// BaseAttributeName.
	/// </summary>
	public List<BADesShow> GetBADesShow(BaseAttributeGrow myBAG, BaseAttribute currBA)
	{
		List<BADesShow> list = new List<BADesShow>();
		// Example: this.Speed = 5, currBA.Speed = 3 and myBAG.Speed = -2 give count = 5 * 2 = 10,
		// compare = (5 - 3) * 2 = 4 and plus = false. The magnitude of the grow factor scales the
		// numbers, and only plus carries its sign.
		if (this.Speed != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Speed";
			d.count = this.Speed * UnityEngine.Mathf.Abs(myBAG.Speed);
			d.compare = (this.Speed - currBA.Speed) * UnityEngine.Mathf.Abs(myBAG.Speed);
			// The sign test treats a zero grow factor as positive, although count and compare are
			// then 0.
			if (myBAG != null && myBAG.Speed >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.SpeedMax != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "SpeedMax";
			d.count = this.SpeedMax * UnityEngine.Mathf.Abs(myBAG.SpeedMax);
			d.compare = (this.SpeedMax - currBA.SpeedMax) * UnityEngine.Mathf.Abs(myBAG.SpeedMax);
			if (myBAG != null && myBAG.SpeedMax >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.Acceleration != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Acceleration";
			d.count = this.Acceleration * UnityEngine.Mathf.Abs(myBAG.Acceleration);
			d.compare = (this.Acceleration - currBA.Acceleration) * UnityEngine.Mathf.Abs(myBAG.Acceleration);
			if (myBAG != null && myBAG.Acceleration >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.AD != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "AD";
			d.count = this.AD * UnityEngine.Mathf.Abs(myBAG.AD);
			d.compare = (this.AD - currBA.AD) * UnityEngine.Mathf.Abs(myBAG.AD);
			if (myBAG != null && myBAG.AD >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.Energy != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Energy";
			d.count = this.Energy * UnityEngine.Mathf.Abs(myBAG.Energy);
			d.compare = (this.Energy - currBA.Energy) * UnityEngine.Mathf.Abs(myBAG.Energy);
			if (myBAG != null && myBAG.Energy >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.EnergyMax != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "EnergyMax";
			d.count = this.EnergyMax * UnityEngine.Mathf.Abs(myBAG.EnergyMax);
			d.compare = (this.EnergyMax - currBA.EnergyMax) * UnityEngine.Mathf.Abs(myBAG.EnergyMax);
			if (myBAG != null && myBAG.EnergyMax >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.EnergyRecover != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "EnergyRecover";
			d.count = this.EnergyRecover * UnityEngine.Mathf.Abs(myBAG.EnergyRecover);
			d.compare = (this.EnergyRecover - currBA.EnergyRecover) * UnityEngine.Mathf.Abs(myBAG.EnergyRecover);
			if (myBAG != null && myBAG.EnergyRecover >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.Jump != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Jump";
			d.count = this.Jump * UnityEngine.Mathf.Abs(myBAG.Jump);
			d.compare = (this.Jump - currBA.Jump) * UnityEngine.Mathf.Abs(myBAG.Jump);
			if (myBAG != null && myBAG.Jump >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.JumpConsume != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "JumpConsume";
			d.count = this.JumpConsume * UnityEngine.Mathf.Abs(myBAG.JumpConsume);
			d.compare = (this.JumpConsume - currBA.JumpConsume) * UnityEngine.Mathf.Abs(myBAG.JumpConsume);
			if (myBAG != null && myBAG.JumpConsume >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.Rush != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Rush";
			d.count = this.Rush * UnityEngine.Mathf.Abs(myBAG.Rush);
			d.compare = (this.Rush - currBA.Rush) * UnityEngine.Mathf.Abs(myBAG.Rush);
			if (myBAG != null && myBAG.Rush >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.RushTime != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "RushTime";
			d.count = this.RushTime * UnityEngine.Mathf.Abs(myBAG.RushTime);
			d.compare = (this.RushTime - currBA.RushTime) * UnityEngine.Mathf.Abs(myBAG.RushTime);
			if (myBAG != null && myBAG.RushTime >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.RushCD != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "RushCD";
			d.count = this.RushCD * UnityEngine.Mathf.Abs(myBAG.RushCD);
			d.compare = (this.RushCD - currBA.RushCD) * UnityEngine.Mathf.Abs(myBAG.RushCD);
			if (myBAG != null && myBAG.RushCD >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.RushConsuem != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "RushConsuem";
			d.count = this.RushConsuem * UnityEngine.Mathf.Abs(myBAG.RushConsuem);
			d.compare = (this.RushConsuem - currBA.RushConsuem) * UnityEngine.Mathf.Abs(myBAG.RushConsuem);
			if (myBAG != null && myBAG.RushConsuem >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.ESpeed != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "ESpeed";
			d.count = this.ESpeed * UnityEngine.Mathf.Abs(myBAG.ESpeed);
			d.compare = (this.ESpeed - currBA.ESpeed) * UnityEngine.Mathf.Abs(myBAG.ESpeed);
			if (myBAG != null && myBAG.ESpeed >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.ES != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "ES";
			d.count = this.ES * UnityEngine.Mathf.Abs(myBAG.ES);
			d.compare = (this.ES - currBA.ES) * UnityEngine.Mathf.Abs(myBAG.ES);
			if (myBAG != null && myBAG.ES >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.ESMax != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "ESMax";
			d.count = this.ESMax * UnityEngine.Mathf.Abs(myBAG.ESMax);
			d.compare = (this.ESMax - currBA.ESMax) * UnityEngine.Mathf.Abs(myBAG.ESMax);
			if (myBAG != null && myBAG.ESMax >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.ESCount != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "ESCount";
			d.count = this.ESCount * UnityEngine.Mathf.Abs(myBAG.ESCount);
			d.compare = (this.ESCount - currBA.ESCount) * UnityEngine.Mathf.Abs(myBAG.ESCount);
			if (myBAG != null && myBAG.ESCount >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.ESCountMax != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "ESCountMax";
			d.count = this.ESCountMax * UnityEngine.Mathf.Abs(myBAG.ESCountMax);
			d.compare = (this.ESCountMax - currBA.ESCountMax) * UnityEngine.Mathf.Abs(myBAG.ESCountMax);
			if (myBAG != null && myBAG.ESCountMax >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.ESTime != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "ESTime";
			d.count = this.ESTime * UnityEngine.Mathf.Abs(myBAG.ESTime);
			d.compare = (this.ESTime - currBA.ESTime) * UnityEngine.Mathf.Abs(myBAG.ESTime);
			if (myBAG != null && myBAG.ESTime >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.Fly != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Fly";
			d.count = this.Fly * UnityEngine.Mathf.Abs(myBAG.Fly);
			d.compare = (this.Fly - currBA.Fly) * UnityEngine.Mathf.Abs(myBAG.Fly);
			if (myBAG != null && myBAG.Fly >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.FlyTime != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "FlyTime";
			d.count = this.FlyTime * UnityEngine.Mathf.Abs(myBAG.FlyTime);
			d.compare = (this.FlyTime - currBA.FlyTime) * UnityEngine.Mathf.Abs(myBAG.FlyTime);
			if (myBAG != null && myBAG.FlyTime >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.Dream != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "Dream";
			d.count = this.Dream * UnityEngine.Mathf.Abs(myBAG.Dream);
			d.compare = (this.Dream - currBA.Dream) * UnityEngine.Mathf.Abs(myBAG.Dream);
			if (myBAG != null && myBAG.Dream >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.DreamSpeed != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "DreamSpeed";
			d.count = this.DreamSpeed * UnityEngine.Mathf.Abs(myBAG.DreamSpeed);
			d.compare = (this.DreamSpeed - currBA.DreamSpeed) * UnityEngine.Mathf.Abs(myBAG.DreamSpeed);
			if (myBAG != null && myBAG.DreamSpeed >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.DreamMax != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "DreamMax";
			d.count = this.DreamMax * UnityEngine.Mathf.Abs(myBAG.DreamMax);
			d.compare = (this.DreamMax - currBA.DreamMax) * UnityEngine.Mathf.Abs(myBAG.DreamMax);
			if (myBAG != null && myBAG.DreamMax >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		if (this.DreamTime != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "DreamTime";
			d.count = this.DreamTime * UnityEngine.Mathf.Abs(myBAG.DreamTime);
			d.compare = (this.DreamTime - currBA.DreamTime) * UnityEngine.Mathf.Abs(myBAG.DreamTime);
			if (myBAG != null && myBAG.DreamTime >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		// BindTime gets a row, but LoosenTime has no block here even though it is read and copied.
		if (this.BindTime != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "BindTime";
			d.count = this.BindTime * UnityEngine.Mathf.Abs(myBAG.BindTime);
			d.compare = (this.BindTime - currBA.BindTime) * UnityEngine.Mathf.Abs(myBAG.BindTime);
			if (myBAG != null && myBAG.BindTime >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		// MoneyPer gets a row, but the integer Money field is not shown.
		if (this.MoneyPer != 0)
		{
			BADesShow d = new BADesShow();
			d.name = "MoneyPer";
			d.count = this.MoneyPer * UnityEngine.Mathf.Abs(myBAG.MoneyPer);
			d.compare = (this.MoneyPer - currBA.MoneyPer) * UnityEngine.Mathf.Abs(myBAG.MoneyPer);
			if (myBAG != null && myBAG.MoneyPer >= 0)
				d.plus = true;
			else
				d.plus = false;
			list.Add(d);
		}
		// Rows appear in the fixed order of the blocks above, not sorted by value.
		return list;
	}

	/// <summary>
	/// Builds a new instance with all 29 stat fields copied, so changing the copy leaves the source
	/// untouched. Only these stat fields are assigned on the new object.
	/// </summary>
	public BaseAttribute CopyBA()
	{
		return new BaseAttribute(){
			Speed = Speed,
			SpeedMax = SpeedMax,
			Acceleration = Acceleration,
			AD = AD,
			Energy = Energy,
			EnergyMax = EnergyMax,
			EnergyRecover = EnergyRecover,
			Jump = Jump,
			JumpConsume = JumpConsume,
			Rush = Rush,
			RushCD = RushCD,
			RushConsuem = RushConsuem,
			RushTime = RushTime,
			ES = ES,
			ESCount = ESCount,
			ESCountMax = ESCountMax,
			ESMax = ESMax,
			ESpeed = ESpeed,
			ESTime = ESTime,
			Fly = Fly,
			FlyTime = FlyTime,
			Dream = Dream,
			DreamMax = DreamMax,
			DreamSpeed = DreamSpeed,
			DreamTime = DreamTime,
			BindTime = BindTime,
			LoosenTime = LoosenTime,
			Money = Money,
			MoneyPer = MoneyPer
		};
	}

	/// <summary>
	/// Adds two stat blocks field by field into a new instance. Both operands must be non-null.
	/// </summary>
	public static BaseAttribute operator +(BaseAttribute c1, BaseAttribute c2)
	{
		// Every stat field is summed, including LoosenTime and the integer Money. For example,
		// Speed 5 plus Speed 2 gives 7. The result is a fresh object, so c1 and c2 are not
		// modified.
		return new BaseAttribute(){
			Speed = c1.Speed + c2.Speed,
			SpeedMax = c1.SpeedMax + c2.SpeedMax,
			Acceleration = c1.Acceleration + c2.Acceleration,
			AD = c1.AD + c2.AD,
			Energy = c1.Energy + c2.Energy,
			EnergyMax = c1.EnergyMax + c2.EnergyMax,
			EnergyRecover = c1.EnergyRecover + c2.EnergyRecover,
			Jump = c1.Jump + c2.Jump,
			JumpConsume = c1.JumpConsume + c2.JumpConsume,
			Rush = c1.Rush + c2.Rush,
			RushTime = c1.RushTime + c2.RushTime,
			RushCD = c1.RushCD + c2.RushCD,
			RushConsuem = c1.RushConsuem + c2.RushConsuem,
			ESpeed = c1.ESpeed + c2.ESpeed,
			ES = c1.ES + c2.ES,
			ESMax = c1.ESMax + c2.ESMax,
			ESCount = c1.ESCount + c2.ESCount,
			ESCountMax = c1.ESCountMax + c2.ESCountMax,
			ESTime = c1.ESTime + c2.ESTime,
			Fly = c1.Fly + c2.Fly,
			FlyTime = c1.FlyTime + c2.FlyTime,
			DreamSpeed = c1.DreamSpeed + c2.DreamSpeed,
			DreamMax = c1.DreamMax + c2.DreamMax,
			DreamTime = c1.DreamTime + c2.DreamTime,
			Dream = c1.Dream + c2.Dream,
			BindTime = c1.BindTime + c2.BindTime,
			LoosenTime = c1.LoosenTime + c2.LoosenTime,
			Money = c1.Money + c2.Money,
			MoneyPer = c1.MoneyPer + c2.MoneyPer,
		};
	}
}
