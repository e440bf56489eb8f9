/*
 * Lists three riders, templates 0 to 2, all built with the first HumanPrefab. Taps on a row go to
 * the ride selector, and taps on its button go to the skill view. While a Human-type tutorial
 * runs, Refresh shows the tutorial step and disables the close button, and ToBack ends that
 * tutorial before leaving.
 */
using UnityEngine;

public class UIStartPlayer : AbsListViewUI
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
	public GameObject listItemRidePrefab;
	public UIButton BtnClose;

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
	/// Chooses where ToBack goes, the challenge screen when true and the rank view otherwise, and
	/// is passed on to the skill view.
	/// </summary>
	public bool toMain = false;

	public override void Refresh()
	{
		foreach (Transform child in iList.transform)
		{
			Object.Destroy(child.gameObject);
		}

		for (int i = 0; i < 3; i++)
		{
			GameObject tListItem = CreatHumanItem(CommonData.GetHumanTemplate(i), StartController.Controller().HumanPrefab[0]);
			tListItem.transform.parent = iList.transform;
			tListItem.transform.localPosition = new Vector3(0, 0, 0);
			tListItem.transform.localScale = new Vector3(1, 1, 1);
		}

		// This check runs after the rows exist, so the tutorial UI is shown over a filled list.
		if (StartController.Controller().IsTeaching()
						&& StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Human)
		{
			StartController.Controller().iUI.iUITeachNew.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeachNew.TeachUI.HumanSee);

			BtnClose.isEnabled = false;
		}
	}

	public override void Recovery()
	{
		Refresh();
		ResetListPos();
	}

	#endregion

	#region Create UI

	private GameObject CreatHumanItem(HumanTemplate aItem, GameObject aUIPrefab)
	{
		GameObject tListItem = (GameObject)GameObject.Instantiate(listItemRidePrefab, new Vector3(0, 0, 0), Quaternion.identity);

		UIDraggableCamera tUIDC = iListCamera.GetComponent<UIDraggableCamera>();
		tListItem.GetComponent<UIDragCamera>().draggableCamera = tUIDC;

		UIDragCamera[] tUIDCU = tListItem.GetComponentsInChildren<UIDragCamera>();
		for (int i = 0; i < tUIDCU.Length; i++)
		{
			tUIDCU[i].draggableCamera = tUIDC;
		}

		ListItemRideHuman tItem = tListItem.GetComponent<ListItemRideHuman>();

		// 传入 NGUI 描边字体
		tItem.SetItem(aItem, aUIPrefab, StartController.Controller().mNGUIOutLine);

		UIItemMessage tRowMessage = tItem.GetComponent<UIItemMessage>();
		tRowMessage.target = this.gameObject;
		tRowMessage.functionName = "SelectHuman";
		tRowMessage.messageContent = tListItem;

		UIItemMessage tButtonMessage = tItem.ButtonSel.GetComponent<UIItemMessage>();
		tButtonMessage.target = this.gameObject;
		tButtonMessage.functionName = "ShowUpdate";
		tButtonMessage.messageContent = tListItem;

		// During the Human tutorial, until its UI reaches the Human step, the button's function
		// name is cleared so that the message names no handler.
		if (StartController.Controller().IsTeaching()
					&& StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Human
						&& StartController.Controller().iUI.iUITeachNew.aTUI != UIStartTeachNew.TeachUI.Human)
		{
			tButtonMessage.functionName = string.Empty;
		}

		return tListItem;
	}
	#endregion

	#region Message

	void ToBack()
	{
		// The tutorial is closed before switching views, so the next screen does not see it as
		// still running.
		if (StartController.Controller().IsTeaching()
					&& StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Human)
		{
			StartController.Controller().CloseTeaching();
		}

		if (toMain)
		{
			StartController.Controller().iUI.ToChallenge();
		}
		else
		{
			StartController.Controller().iUI.ToRank();
		}
	}

	/// <summary>
	/// Opens the skill view for the tapped row's rider and passes toMain along.
	/// </summary>
	void ShowUpdate(GameObject aUIS)
	{
		ListItemRideHuman tOne = aUIS.GetComponent<ListItemRideHuman>();

		StartController.Controller().iUI.ToSkill(tOne.HumanTID, toMain);
	}

	// The rows send "SelectHuman" here; UIStartRide holds the handler that sets CurrHuman.
	void SelectHuman(GameObject aUI)
	{
		GetComponent<UIStartRide>().SelectHuman(aUI);
	}

	#endregion
}
