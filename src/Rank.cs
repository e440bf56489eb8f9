/*
 * Holds world and friend leaderboards read from JSON, and can replace World with generated rows
 * for testing. TestRank derives a rank from a distance and TestTimeRank from a time. Both then
 * build the same layout: a 15-row table near the top, or the first ten ranks followed by an
 * eleven-row window centred on the player.
 */
using LitJson;

public class Rank : AbsJsonObject
{
	public RankItem[] World;
	public RankItem[] Friends;

	public Rank() { }
	
	public override void ReadJson (JsonData aData)
	{
		base.ReadJson (aData);

		World = ReadArray<RankItem[]>("world", aData);
		Friends = ReadArray<RankItem[]>("friends", aData);
	}

	/// <summary>
	/// 测试世界排行
	/// </summary>
	public void TestRank(float aLength)
	{
		// The rank is 10000 minus the length, truncated and clamped to at least 1, so a length of
		// 9995 gives rank 5 at index 4.
		int id = (int)(10000 - aLength);
		if (id <= 0)
		{
			id = 1;
		}
		// Near the top a 15-slot table is built, and the player goes in the slot whose RankID
		// equals id, so id 1 lands on index 0.
		if (id < 15)
		{
			World = new RankItem[15];
			for (int i = 0; i < 15; i++)
			{
				World[i] = new RankItem();
				World[i].RankID = i + 1;
				if (id != i + 1)
				{
					World[i].Name = "Test" + i;
					// The int difference is computed before concatenation, so row 2 shows 9998.
					World[i].Recoder = 10000 - i + string.Empty;
					World[i].IsMy = false;
				}
				else
				{
					World[i].Name = "My";
					World[i].Recoder = aLength.ToString();
					World[i].IsMy = true;
				}
			}
		}
		else
		{
			// Example: rank 1000 gives rows 0 to 9 with ranks 1 to 10, then rows 10 to 20 with
			// ranks 995 to 1005, with the player at row 15.
			World = new RankItem[21];
			for (int i = 0; i < 10; i++)
			{
				World[i] = new RankItem();
				World[i].RankID = i + 1;
				World[i].Name = "Test" + i;
				World[i].Recoder = 10000 - i + string.Empty;
				World[i].IsMy = false;
			}
			for (int i = 10; i < 21; i++)
			{
				World[i] = new RankItem();
				World[i].RankID = id + (i - 15);
				if (i != 15)
				{
					World[i].Name = "Test" + (id + (i - 15));
					World[i].Recoder = 10000 - (id + (i - 15)) + string.Empty;
					World[i].IsMy = false;
				}
				else
				{
					World[i].Name = "My";
					World[i].Recoder = aLength.ToString();
					World[i].IsMy = true;
				}
			}
		}
	}
	/// <summary>
	/// 测试排行
	/// </summary>
	public void TestTimeRank(float aTime)
	{
		// The time is truncated and used directly as the rank, so 3.7 puts the player at rank 3,
		// index 2.
		int id = (int)aTime;

		if (id <= 0)
		{
			id = 1;
		}
		
		if (id < 15)
		{
			World = new RankItem[15];
			for (int i = 0; i < 15; i++)
			{
				World[i] = new RankItem();
				World[i].RankID = i + 1;
				if (id != i + 1)
				{
					World[i].Name = "Test" + i;
					World[i].RTime = i + string.Empty;
					World[i].IsMy = false;
				}
				else
				{
					World[i].Name = "My";
					World[i].RTime = aTime.ToString();
					World[i].IsMy = true;
				}
			}
		}
		else
		{
			World = new RankItem[21];
			for (int i = 0; i < 10; i++)
			{
				World[i] = new RankItem();
				World[i].RankID = i + 1;
				World[i].Name = "Test" + i;
				World[i].RTime = i + string.Empty;
				World[i].IsMy = false;
			}
			for (int i = 10; i < 21; i++)
			{
				World[i] = new RankItem();
				World[i].RankID = id + (i - 15);
				if (i != 15)
				{
					World[i].Name = "Test" + (id + (i - 15));
					World[i].RTime = id + (i - 15) + string.Empty;
					World[i].IsMy = false;
				}
				else
				{
					World[i].Name = "My";
					World[i].RTime = aTime.ToString();
					World[i].IsMy = true;
				}
			}
		}
	}
}
