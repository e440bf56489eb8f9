/*
 * Tracks missions and achievements. Init loads both template lists from the "Mission" resource
 * into static lists that all instances share, and each instance keeps the IDs completed so far and
 * saves them under MFL and AFL. A mission is available once all its previous mission IDs are done.
 * RefreshMission and RefreshAchievement test entries against statistics, record new completions
 * and return them. Init must run before the lookup and refresh methods that read the static lists.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MissionManager : AbsJsonObject
{
	public static List<MissionTemplate> MissionTL;
	public static List<MissionTemplate> AchievementTL;

	/// <summary>
	/// 已完成任务记录，每完成一个就记录它的ID.
	/// </summary>
	public List<int> iMissionFL = new List<int>();
	/// <summary>
	/// 已完成成就记录，每完成一个就记录它的ID.
	/// </summary>
	public List<int> iAchievementFL = new List<int>();

	#region Templates:
	public static void Init()
	{
		// The resource is read as a TextAsset and parsed as JSON; list entries that are not
		// objects are skipped, and a missing section leaves an empty list.
		TextAsset ta = (TextAsset)Resources.Load("Mission");
		JsonData jd = JsonMapper.ToObject(ta.text);

		MissionTL = new List<MissionTemplate>();
		if (jd["Mission"] != null)
		{
			for (int i = 0; i < jd["Mission"].Count; i++)
			{
				if (IsObject(jd["Mission"][i]))
				{
					MissionTemplate m = new MissionTemplate();
					m.ReadJson(jd["Mission"][i]);
					MissionTL.Add(m);
				}
			}
		}

		AchievementTL = new List<MissionTemplate>();
		if (jd["Achievement"] != null)
		{
			for (int i = 0; i < jd["Achievement"].Count; i++)
			{
				if (IsObject(jd["Achievement"][i]))
				{
					MissionTemplate m = new MissionTemplate();
					m.ReadJson(jd["Achievement"][i]);
					AchievementTL.Add(m);
				}
			}
		}
	}

	/// <summary>
	/// Linear search by ID. It returns null when nothing matches and the first entry when IDs
	/// repeat.
	/// </summary>
	public MissionTemplate GetMission(int aID)
	{
		for (int i = 0; i < MissionTL.Count; i++)
		{
			if (MissionTL[i].ID == aID)
				return MissionTL[i];
		}
		return null;
	}

	public MissionTemplate GetAchievement(int aID)
	{
		for (int i = 0; i < AchievementTL.Count; i++)
		{
			if (AchievementTL[i].ID == aID)
				return AchievementTL[i];
		}
		return null;
	}
	#endregion
	#region Json:
	public override string GetJsonBody()
	{
		string json = string.Empty;
		json = AddArrayAttr(json, "MFL", iMissionFL.ToArray());
		json = AddArrayAttr(json, "AFL", iAchievementFL.ToArray());
		return AddObjMark(json);
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);
		// A missing array leaves the current list as it is; an array that is present replaces the
		// list in order, duplicates included.
		int[] mfl = ReadArray<int[]>("MFL", aData);
		if (mfl != null)
		{
			iMissionFL.Clear();
			for (int i = 0; i < mfl.Length; i++)
			{
				iMissionFL.Add(mfl[i]);
			}
		}
		int[] afl = ReadArray<int[]>("AFL", aData);
		if (afl != null)
		{
			iAchievementFL.Clear();
			for (int i = 0; i < afl.Length; i++)
			{
				iAchievementFL.Add(afl[i]);
			}
		}
	}
	#endregion
	#region Logic:
	/// <summary>
	/// 判断当前id对应的目标状况是否已经完成
	/// </summary>
	private bool IsFinishedMission(int aID)
	{
		for (int i = 0; i < iMissionFL.Count; i++)
		{
			if (iMissionFL[i] == aID) return true;
		}
		return false;
	}
	/// <summary>
	/// 判断当前Mission列表（同步至后台的所有id）是否已经完成.
	/// </summary>
	private bool IsFinishedMission(int[] aID)
	{
		// A null or empty prerequisite list counts as finished, so a mission without PrevMID is
		// available from the start.
		if (aID == null || aID.Length == 0) return true;
		for (int i = 0; i < aID.Length; i++)
		{
			if (!IsFinishedMission(aID[i])) return false;
		}
		return true;
	}
	/// <summary>
	/// 判断当前id对应的成就是否已经完成
	/// </summary>
	private bool IsFinishedAchievement(int aID)
	{
		for (int i = 0; i < iAchievementFL.Count; i++)
		{
			if (iAchievementFL[i] == aID) return true;
		}
		return false;
	}

	/// <summary>
	/// 获取已完成的Mission.
	/// 当ID=0表示无Mission
	/// </summary>
	public int[] FinishedMission()
    {
		return iMissionFL.ToArray();
	}
	/// <summary>
	/// 获取已完成的Achievement.
	/// </summary>
	public int[] FinishedAchievement()
	{
		return iAchievementFL.ToArray();
	}
	/// <summary>
	/// 获取当前可以完成的Mission.可能出现多个，则后台应该只存储最后一个，位置为last的
	/// 当ID=0表示无Mission
	/// </summary>
	public int[] CurrMission()
	{
		List<int> cf = new List<int>();
		// Walks from the last template to the first, so later templates come first in the result.
		for (int i = MissionTL.Count - 1; i >= 0; i--)
		{
			if (!IsFinishedMission(MissionTL[i].ID) && IsFinishedMission(MissionTL[i].PrevMID))
			{
				cf.Add(MissionTL[i].ID);
			}
		}
		return cf.ToArray();
	}

	/// <summary>
	/// 刷新结算完成的任务.需要保证现在传入的统计数据是准确的.
	/// </summary>
	/// <param name="aAll">上报后台的这局统计数据</param>
	/// <param name="aRound">单机刚刚完成的一局统计数据</param>
	/// <returns>刚刚完成的所有任务.</returns>
	public int[] RefreshMission(Statistics[] aAll, Statistics[] aRound)
	{
		// The last slot of the copy is replaced by the sum of all non-null entries, the original
		// last one included, so templates whose CT points there are checked against totals. Null
		// entries stay null, and the caller's array is left unchanged.
		if (aAll != null)
		{
			// 循环修正：通用部分需要是总和.
			Statistics s = new Statistics();
            Statistics[] rnSend = new Statistics[aAll.Length];
			for (int i = 0; i < aAll.Length; i++)
			{
				if (aAll[i] != null)
				{
					s += aAll[i];
                    rnSend[i]=aAll[i];
				}
			}
			rnSend[rnSend.Length - 1] = s;
		    aAll = rnSend;
		}

		List<int> pf = new List<int>();
		if (MissionTL != null)
		{
			for (int i = MissionTL.Count - 1; i >= 0; i--)
			{
				// Only missions that are unfinished and whose prerequisites were already done
				// before this call are checked. New IDs join iMissionFL after the loop, so a
				// mission unlocked in this same pass waits for the next call.
				if (!IsFinishedMission(MissionTL[i].ID) && IsFinishedMission(MissionTL[i].PrevMID))
				{
					Statistics rn;
					// Single missions read this round's statistics and others read the adjusted
					// totals, both indexed by the template's CT.
					if (MissionTL[i].Single)
					{
						rn = aRound[(int)MissionTL[i].CT];
					}
					else
					{
						rn = aAll[(int)MissionTL[i].CT];
					}
					if (MissionTL[i].IsFinished(rn))
					{
						pf.Add(MissionTL[i].ID);
					}
				}
			}
		}

		for (int i = 0; i < pf.Count; i++)
		{
			iMissionFL.Add(pf[i]);
		}

		return pf.ToArray();
	}

	/// <summary>
	/// 刷新结算完成的成就.需要保证现在传入的统计数据是准确的.
	/// </summary>
	/// <param name="aAll">上报后台的这局统计数据</param>
	/// <param name="aRound">单机刚刚完成的一局统计数据</param>
	/// <returns>刚刚完成的所有成就.</returns>
	public int[] RefreshAchievement(Statistics[] aAll, Statistics[] aRound)
	{
		if (aAll != null)
		{
			// 循环修正：通用部分需要是总和.
			Statistics s = new Statistics();
            Statistics[] rnSend = new Statistics[aAll.Length];
			for (int i = 0; i < aAll.Length; i++)
			{
				if (aAll[i] != null)
				{
					s += aAll[i];
                    rnSend[i]=aAll[i];
				}
			}
            rnSend[rnSend.Length - 1] = s;
            aAll = rnSend;
		}

		List<int> adl = new List<int>();
		if (AchievementTL != null)
		{
			// Achievements have no prerequisites and are walked forward; each unfinished one gets
			// its Progress refreshed, and finished ones are set to 1.
			for (int i = 0; i < AchievementTL.Count; i++)
			{
				if (!IsFinishedAchievement(AchievementTL[i].ID))
				{
					Statistics rn;
					if (AchievementTL[i].Single)
					{
						rn = aRound[(int)AchievementTL[i].CT];
					}
					else
					{
						rn = aAll[(int)AchievementTL[i].CT];
					}
					AchievementTL[i].Progress = AchievementTL[i].GetProgress(rn);
					if (AchievementTL[i].IsFinished(rn))
					{
						// Recorded at once and also returned so the caller can report what was
						// just earned.
						iAchievementFL.Add(AchievementTL[i].ID);
						adl.Add(AchievementTL[i].ID);
					}
				}
				else
				{
					AchievementTL[i].Progress = 1;
				}
			}
		}

		return adl.ToArray();
	}
	#endregion
}
