/*
 * Shows either current and finished missions or all achievements in one scrolling list, chosen by
 * isMission. Refresh updates the mission manager from the game statistics, clears the list and
 * creates one row per entry. ChangeMission and ChangeAchieve flip the flag and rebuild through
 * Recovery, which also resets the scroll position.
 */
using UnityEngine;

public class UIStartMission : AbsListViewUI
{
	#region Life

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	#endregion

	#region Init

	[HideInInspector]
	public GameObject listItemMissiomPrefab;
	[HideInInspector]
	public GameObject listItemAchievmentPrefab;
	[HideInInspector]
	public GameObject ButtonMission;
	[HideInInspector]
	public GameObject ButtonAchieve;
	[HideInInspector]
	public UILabel Title;

	public bool isMission = true;

	public override void Init(GameObject aControll, GameObject aPrev)
	{
		base.Init(aControll, aPrev);
		Refresh();
	}

	public override void Init(GameObject aControll)
	{
		base.Init(aControll);
		Refresh();
	}

	/// <summary>
	/// Runs after base.Init in both overloads, and also from Recovery.
	/// </summary>
	public override void Refresh()
	{
		foreach (Transform child in iList.transform)
		{
			Object.Destroy(child.gameObject);
		}

		if (isMission)
		{
			// The five-slot buffer is only passed to the manager; nothing here reads it
			// afterwards.
			Statistics[] tFinsh = new Statistics[5];
			CommonData.GetMyMissionManager().RefreshMission(CommonData.GameStatistics, tFinsh);

			// 优化为进行中在上面
			for (int i = 0; i < CommonData.GetMyMissionManager().CurrMission().Length; i++)
			{
				GameObject tListItem = CreatMissionItem(CommonData.GetMyMissionManager().GetMission(CommonData.GetMyMissionManager().CurrMission()[i]));
				tListItem.transform.parent = iList.transform;
				tListItem.transform.localPosition = new Vector3(0, 0, 0);
				tListItem.transform.localScale = new Vector3(1, 1, 1);
			}

			// Finished missions are added from the last index back, so the final entry of
			// FinishedMission appears first below the current ones.
			for (int i = CommonData.GetMyMissionManager().FinishedMission().Length - 1; i >= 0; i--)
			{
				GameObject tListItem = CreatMissionItem(CommonData.GetMyMissionManager().GetMission(CommonData.GetMyMissionManager().FinishedMission()[i]));
				tListItem.transform.parent = iList.transform;
				tListItem.transform.localPosition = new Vector3(0, 0, 0);
				tListItem.transform.localScale = new Vector3(1, 1, 1);
			}

			Title.text = ConstData.GetLocalString(10);
		}
		else
		{
			Statistics[] tFinsh = new Statistics[5];
			CommonData.GetMyMissionManager().RefreshAchievement(CommonData.GameStatistics, tFinsh);

			for (int i = 0; i < MissionManager.AchievementTL.Count; i++)
			{
				GameObject tListItem = CreatAchiveItem(MissionManager.AchievementTL[i]);
				tListItem.transform.parent = iList.transform;
				tListItem.transform.localPosition = new Vector3(0, 0, 0);
				tListItem.transform.localScale = new Vector3(1, 1, 1);
			}

			Title.text = ConstData.GetLocalString(11);
		}
	}

	public override void Recovery()
	{
		Refresh();
		ResetListPos();
	}

	#endregion

	#region Create UI

	/// <summary>
	/// Points the row and every child UIDragCamera at the list camera, so a drag that starts
	/// anywhere on the row scrolls the list. Both row kinds use ListItemMission, filled with
	/// SetMission here or SetAchive below.
	/// </summary>
	private GameObject CreatMissionItem(MissionTemplate tMission)
	{
		GameObject tListItem = (GameObject)GameObject.Instantiate(listItemMissiomPrefab, new Vector3(0, 0, 0), Quaternion.identity);

		UIDraggableCamera tUIDC = iListCamera.GetComponent<UIDraggableCamera>();
		tListItem.GetComponent<UIDragCamera>().draggableCamera = tUIDC;

		UIDragCamera[] tUIDCU = tListItem.GetComponentsInChildren<UIDragCamera>();
		for (int i = 0; i < tUIDCU.Length; i++)
		{
			tUIDCU[i].draggableCamera = tUIDC;
		}

		ListItemMission tItem = tListItem.GetComponent<ListItemMission>();
		tItem.SetMission(tMission);

		return tListItem;
	}

	private GameObject CreatAchiveItem(MissionTemplate tAchieve)
	{
		GameObject tListItem = (GameObject)GameObject.Instantiate(listItemAchievmentPrefab, new Vector3(0, 0, 0), Quaternion.identity);

		UIDraggableCamera tUIDC = iListCamera.GetComponent<UIDraggableCamera>();
		tListItem.GetComponent<UIDragCamera>().draggableCamera = tUIDC;

		UIDragCamera[] tUIDCU = tListItem.GetComponentsInChildren<UIDragCamera>();
		for (int i = 0; i < tUIDCU.Length; i++)
		{
			tUIDCU[i].draggableCamera = tUIDC;
		}

		ListItemMission tItem = tListItem.GetComponent<ListItemMission>();
		tItem.SetAchive(tAchieve);

		return tListItem;
	}
	#endregion

	#region Other Message

	public void ChangeMission()
	{
		StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

		isMission = true;

		Recovery();
	}

	/// <summary>
	/// isMission is set to false before Recovery, so the Refresh inside it builds the achievement
	/// list.
	/// </summary>
	public void ChangeAchieve()
	{
		StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

		isMission = false;

		if (!isMission)
		{
			Statistics[] tFinsh = new Statistics[5];
			CommonData.GetMyMissionManager().RefreshAchievement(CommonData.GameStatistics, tFinsh);
		}

		Recovery();
	}
	#endregion

	#region Message

	/// <summary>
	/// Handles the back message and always returns to the rank view.
	/// </summary>
	void ToBack()
	{
		StartController.Controller().iUI.ToRank();
	}

	#endregion
}
