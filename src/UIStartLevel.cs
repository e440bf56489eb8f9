/*
 * Builds and runs the level-select map. Init destroys the old markers and creates one map item per
 * path entry from index 1 up, marking each as open, next or locked, and collects each item's
 * portrait holder into mPicParents. SetFriendPic then fills those holders with ranked friends'
 * portraits, using each score as a path number. It also sets a flag so that Update adds the
 * player's own portrait once the SDK user exists. Tapping an item records the chosen path for
 * StartGamePath, and tapping a holder with several portraits opens a scrollable strip of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStartLevel : MonoBehaviour
{
	#region Life

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// SetFriendPic sets updateMyPic. The check repeats every frame until SinaSdk.SU is
		// non-null, then runs once and clears the flag.
		if (updateMyPic)
		{
			if (SinaSdk.SU != null)
			{
				bool isFind = false;
				// A portrait already showing the same image URL, for example one from the friend
				// ranking, is moved to z -2 instead of being duplicated.
				for (int i = 0; i < mPics.Count; i++)
				{
					if (mPics[i].GetComponentInChildren<DownloadTextureUI>().url == SinaSdk.SU.profile_image_url)
					{
						mPics[i].transform.localPosition = new Vector3(0, 0, -2);
						isFind = true;
						break;
					}
				}
				if (!isFind)
				{
					GameObject tListItem = (GameObject)GameObject.Instantiate(mPicPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					tListItem.GetComponentInChildren<DownloadTextureUI>().url = SinaSdk.SU.profile_image_url;
					// The own portrait goes to the holder of the highest open path. With 4 open
					// paths it lands in mPicParents[3], the holder created for path index 4.
					tListItem.transform.parent = mPicParents[CommonData.GetOpenPathDataCoutn() - 1].transform;
					NGUITools.SetLayer(tListItem, mPicParents[CommonData.GetOpenPathDataCoutn() - 1].layer);
					tListItem.transform.localScale = new Vector3(1, 1, 1);
					tListItem.transform.localPosition = new Vector3(0, 0, -2);
					mPics.Add(tListItem);
				}
				updateMyPic = false;
			}
		}
	}

	#endregion

	#region Init

	[HideInInspector]
	public UILabel MissionText;
	[HideInInspector]
	public UILabel BtnNormal;

	public UIDraggablePanel mMapLayer;
	public GameObject mMapItemLayer;
	public GameObject mMapItemPrefab;
	public GameObject mMapLineDotPrefab;
	public GameObject mCurrentLevel;
	public GameObject mPicPrefab;

	/// <summary>
	/// Rebuilds the map from scratch. Portraits under the old holders go with them, so SetFriendPic
	/// has to run again afterwards.
	/// </summary>
	public void Init()
	{
		BtnNormal.text = ConstData.GetLocalNewString(12);

		if (CommonData.GetMyMissionManager().CurrMission() != null && CommonData.GetMyMissionManager().CurrMission().Length > 0)
		{
			MissionText.text = ConstData.GetLocalNewString(13) + CommonData.GetMyMissionManager().GetMission(CommonData.GetMyMissionManager().CurrMission()[0]).Info;
		}
		else
		{
			MissionText.text = string.Empty;
		}

		// 先销毁自己持有的头像列表，这样可以立即释放内存
		for (int i = 0; i < mPicParents.Count; i++)
		{
			GameObject.Destroy(mPicParents[i]);
		}
		mPicParents.Clear();

		foreach (Transform child in mMapItemLayer.transform)
		{
			Object.Destroy(child.gameObject);
		}

		// Path index 0 is skipped. With 10 entries this creates 9 items for indices 1 to 9, and
		// the holder of index i ends up at mPicParents[i - 1].
		for (int i = 1; i < CommonData.GetPathDataCount(); i++)
		{
			GameObject tListItem = (GameObject)GameObject.Instantiate(mMapItemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			tListItem.transform.parent = mMapItemLayer.transform;
			tListItem.transform.localScale = new Vector3(1, 1, 1);

			PathData tPath = CommonData.GetPathData(i);
			SetItem(tListItem, tPath);
		}
	}

	/// <summary>
	/// Picks the item's state from the open count. With 3 open paths, IDs 1 to 3 get the open dot
	/// plus their line dots, ID 4 gets the open dot without a line, and IDs 5 and up get the other
	/// sprite; only IDs up to 4 receive the ShowLevelInfo tap.
	/// </summary>
	private void SetItem(GameObject tListItem, PathData pData)
	{
		tListItem.transform.localPosition = new Vector3(pData.MapPos[0], pData.MapPos[1], pData.MapPos[2]);

		ListItemLevel tUIStartLevelItemBtn = tListItem.GetComponent<ListItemLevel>();

		tUIStartLevelItemBtn.Index = pData.ID;
		tUIStartLevelItemBtn.NumberText.text = string.Empty + pData.ID;

		if (pData.ID <= CommonData.GetOpenPathDataCoutn())
		{
			tUIStartLevelItemBtn.MapDot.spriteName = "ui_map_point1";

			for (int i = 0; i < pData.LinePos.Length; i++)
			{
				GameObject tPointObj = (GameObject)GameObject.Instantiate(mMapLineDotPrefab, new Vector3(0, 0, 0), Quaternion.identity);
				tPointObj.transform.parent = tUIStartLevelItemBtn.UIline.transform;
				tPointObj.transform.localPosition = pData.LinePos[i];
				tPointObj.transform.transform.localScale = new Vector3(15, 15, 1);
			}
		}
		else if (pData.ID == CommonData.GetOpenPathDataCoutn() + 1)
		{
			tUIStartLevelItemBtn.MapDot.spriteName = "ui_map_point1";
		}
		else
		{
			tUIStartLevelItemBtn.MapDot.spriteName = "ui_map_point2";
		}

		mPicParents.Add(tUIStartLevelItemBtn.UIPic);

		if (tListItem.GetComponent<UIDragPanelContents>() == null)
		{
			tListItem.AddComponent<UIDragPanelContents>();
		}
		tListItem.GetComponent<UIDragPanelContents>().draggablePanel = mMapLayer;
		if (pData.ID <= CommonData.GetOpenPathDataCoutn() + 1)
		{
			UIItemMessage tMessage = tListItem.GetComponent<UIItemMessage>();
			tMessage.target = this.gameObject;
			tMessage.functionName = "ShowLevelInfo";
			tMessage.messageContent = tListItem;
		}
	}
	#endregion

	#region Pic

	public void SetFriendPic()
	{
		// 先销毁自己持有的头像，这样可以立即释放内存
		for (int i = 0; i < mPics.Count; i++)
		{
			GameObject.Destroy(mPics[i]);
		}
		mPics.Clear();

		if (SinaSdk.myDistanceRank != null && SinaSdk.myDistanceRank.Count > 0)
		{
			for (int i = 0; i < SinaSdk.myDistanceRank.Count; i++)
			{
				// Each score must parse as an integer from 1 to mPicParents.Count, because it
				// selects the holder at score - 1. int.Parse throws on non-numeric text.
				int tRank = int.Parse(SinaSdk.myDistanceRank[i].score);

				GameObject tListItem = (GameObject)GameObject.Instantiate(mPicPrefab, new Vector3(0, 0, 0), Quaternion.identity);

				tListItem.GetComponentInChildren<DownloadTextureUI>().url = SinaSdk.myDistanceRank[i].user.profile_image_url;
				tListItem.transform.parent = mPicParents[tRank - 1].transform;
				NGUITools.SetLayer(tListItem, mPicParents[tRank - 1].layer);
				tListItem.transform.localScale = new Vector3(1, 1, 1);

				// Growing z offsets (-0.1, -0.2, -0.3 and so on) keep portraits stacked in one
				// holder at different depths.
				tListItem.transform.localPosition = new Vector3(0, 0, -0.1f - i * 0.1f);

				mPics.Add(tListItem);

				// The check comes after adding, so the loop stops after index 51 and at most 52
				// portraits are created.
				if (i > 50)
				{
					break;
				}
			}
		}

		// 自定义头像我单独添加
		updateMyPic = true;

		for (int i = 0; i < mPicParents.Count; i++)
		{
			UIItemMessage tMessage = mPicParents[i].GetComponent<UIItemMessage>();

			tMessage.target = this.gameObject;
			tMessage.functionName = "ShowMorePic";
			tMessage.messageContent = mPicParents[i];

			// The collider, and with it the ShowMorePic tap, is enabled only when two or more
			// UITexture components are found in the holder and its active children.
			if (mPicParents[i].GetComponentsInChildren<UITexture>().Length >= 2)
			{
				mPicParents[i].GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				mPicParents[i].GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	private bool updateMyPic = false;
	private List<GameObject> mPicParents = new List<GameObject>();
	private List<GameObject> mPics = new List<GameObject>();
	#endregion

	#region Message

	#region Drag Camera Message

	public GameObject mInfoPanel;
	public UILabel mPathName;
	public UILabel mPathInfo;
	public UILabel mBtnStart;

	/// <summary>
	/// Called by name with the tapped item. It sets challenge type 1 and the path ID that
	/// StartGamePath reads later.
	/// </summary>
	void ShowLevelInfo(GameObject aUIL)
	{
		ListItemLevel tUIStartLevelItemBtn = aUIL.GetComponent<ListItemLevel>();

		CommonData.cType = 1;
		CommonData.SetChallengePathID(tUIStartLevelItemBtn.Index);

		PathData tData = CommonData.GetPathData(tUIStartLevelItemBtn.Index);

		NGUITools.SetActive(mInfoPanel, true);

		mPathName.text = tData.Name;

		// The distance shown is Length times Loop. The best time is stored in seconds and
		// converted to milliseconds, and a dashed placeholder is shown when no time above zero is
		// recorded.
		string tS = ConstData.GetLocalString(39) + CommonData.GetFormatNum(tData.Length * tData.Loop) + "m  ";

		if (CommonData.CurrSta().MaxTime[tUIStartLevelItemBtn.Index] > 0)
		{
			tS += ConstData.GetLocalString(38) + CommonData.GetFormatTime((int)(CommonData.CurrSta().MaxTime[tUIStartLevelItemBtn.Index] * 1000));
		}
		else
		{
			tS += ConstData.GetLocalString(38) + "-:--:---";
		}

		mPathInfo.text = tS;

		mBtnStart.text = ConstData.GetLocalNewString(14);
	}

	public void CloseInfoPanel()
	{
		NGUITools.SetActive(mInfoPanel, false);
	}

	#endregion

	#region Pic Message

	public GameObject mPicPanel;
	public UIDraggablePanel mPDragPanel;
	public GameObject mPicListPrefab;

	/// <summary>
	/// Copies each portrait texture into a row starting at x -280 with a spacing of 125 (-280,
	/// -155, -30 and so on). The rows are kept in mPDragContent so that ClosePicPanel can destroy
	/// them.
	/// </summary>
	public void ShowMorePic(GameObject aUIPic)
	{
		NGUITools.SetActive(mPicPanel, true);

		UITexture[] tUITs = aUIPic.GetComponentsInChildren<UITexture>();

		float tStartX = -280;
		for (int i = 0; i < tUITs.Length; i++)
		{
			GameObject tListItem = (GameObject)GameObject.Instantiate(mPicListPrefab, new Vector3(0, 0, 0), Quaternion.identity);

			tListItem.transform.parent = mPDragPanel.transform;
			tListItem.transform.localScale = new Vector3(1, 1, 1);
			tListItem.transform.localPosition = new Vector3(tStartX + i * 125, 0, -0.1f);

			tListItem.GetComponentInChildren<UITexture>().mainTexture = tUITs[i].mainTexture;

			tListItem.GetComponent<UIDragPanelContents>().draggablePanel = mPDragPanel;

			mPDragContent.Add(tListItem);
		}
	}

	public void ClosePicPanel()
	{
		for (int i = 0; i < mPDragContent.Count; i++)
		{
			GameObject.Destroy(mPDragContent[i]);
		}
		mPDragContent.Clear();

		NGUITools.SetActive(mPicPanel, false);
	}

	private List<GameObject> mPDragContent = new List<GameObject>();

	#endregion

	public void StartGamePath()
	{
		StartController.Controller().LoadGameScene();

		UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "START_COUNT");

		PathData tPD = CommonData.GetPathData(CommonData.GetChallengePathID());
		UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "PLAY", tPD.Name + "_" + tPD.ID);
	}

	/// <summary>
	/// cType is set to 3 before the scene loads and before it selects the analytics key.
	/// </summary>
	public void StartGameNormal()
	{
		CommonData.cType = 3;

		StartController.Controller().LoadGameScene();

		UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "START_COUNT");
	}

	#endregion
}
