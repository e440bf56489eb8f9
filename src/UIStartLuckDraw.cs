/*
 * Runs a twelve-cell prize wheel. Init labels the draw button and lays out cells from the pool's
 * shop IDs. UpdateRefresh is called with a time step; it rebuilds the cells when the pool reports
 * a refresh and hides the prize popup after two seconds. StartDraw pays for a draw,
 * DrawHandleAmina gets the winning cell and precomputes a highlight path, Update steps along that
 * path, and FinishDraw collects the prize.
 */
using UnityEngine;

public class UIStartLuckDraw : MonoBehaviour
{
	#region Life

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// The disabled draw button serves as the animating flag. DrawHandleAmina disables it and
		// FinishDraw enables it again.
		if (!BtnDraw.GetComponent<UIImageButton>().isEnabled)
		{
			animaTime += Time.deltaTime;

			// Each step waits AnimaSpeed[animaSpeedPointer] milliseconds before the highlight
			// moves.
			if (animaTime >= CommonData.myLuckDrawPool.LDT.AnimaSpeed[animaSpeedPointer] / 1000f)
			{
				ChangePosAnima();
			}
		}
	}

	#endregion

	#region Init

	[HideInInspector]
	public GameObject GridItemPrefab;
	[HideInInspector]
	public UILabel LabelTime;
	[HideInInspector]
	public GameObject BtnDraw;
	[HideInInspector]
	public GameObject BtnClose;

	[HideInInspector]
	public GameObject GridParent;
	[HideInInspector]
	public GameObject GridSel;
	private GameObject[] myGrids;

	private bool isRefresh;


	public void Init()
	{
		myGrids = new GameObject[12];

		isRefresh = false;

		if (CommonData.myLuckDrawPool.FreeCount > 0)
		{
			BtnDraw.GetComponentInChildren<UILabel>().text = "(" + CommonData.myLuckDrawPool.FreeCount + "次)";
		}
		else if (CommonData.myLuckDrawPool.LDT.IsCash)
		{
			BtnDraw.GetComponentInChildren<UILabel>().text = string.Empty + ConstData.GetLocalNewString(6) + CommonData.myLuckDrawPool.LDT.Consume;
		}
		else
		{
			BtnDraw.GetComponentInChildren<UILabel>().text = string.Empty + ConstData.GetLocalNewString(19) + CommonData.myLuckDrawPool.LDT.Consume;
		}

		startGridIndex = 0;

		NGUITools.SetActive(GridSel, false);

		RefreshGridUI();

		getShowTime = 2f;
	}

	public void UpdateRefresh(float delta)
	{
		isRefresh = CommonData.myLuckDrawPool.CheckRefresh(delta);

		if (isRefresh)
		{
			RefreshGridUI();

			isRefresh = false;
		}

		LabelTime.text = "下次刷新 [99FF66]" + CommonData.GetFormatTime((long)(CommonData.myLuckDrawPool.TimeInteval * 1000)) + "[-]";

		if (UIGet.activeSelf)
		{
			getShowTime -= delta;

			if (getShowTime <= 0)
			{
				getShowTime = 2f;

				NGUITools.SetActive(UIGet, false);
			}
		}
	}

	/// <summary>
	/// Places up to 12 cells clockwise around a square. Cells 0-3 run along the top at x 0 to 330,
	/// 4-6 down the right at y -100 to -300, 7-9 back along the bottom, and 10-11 up the left at y
	/// -200 and -100.
	/// </summary>
	public void RefreshGridUI()
	{
		for (int i = 0; i < myGrids.Length; i++)
		{
			GameObject.Destroy(myGrids[i]);
		}

		int[] tID = CommonData.myLuckDrawPool.GetMyShopIDs();

		if (tID != null)
		{
			for (int i = 0; i < tID.Length; i++)
			{
				myGrids[i] = (GameObject)GameObject.Instantiate(GridItemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
				myGrids[i].transform.parent = GridParent.transform;
				myGrids[i].transform.localScale = new Vector3(1, 1, 1);

				if (i >= 0 && i <= 3)
				{
					myGrids[i].transform.localPosition = new Vector3(i * 110, 0);
				}
				else if (i >= 4 && i <= 6)
				{
					myGrids[i].transform.localPosition = new Vector3(330, -100 * (i - 3));
				}
				else if (i >= 7 && i <= 9)
				{
					myGrids[i].transform.localPosition = new Vector3((9 - i) * 110, -300);
				}
				else
				{
					myGrids[i].transform.localPosition = new Vector3(0, -100 * (12 - i));
				}

				ListItemLuckDraw tL = myGrids[i].GetComponent<ListItemLuckDraw>();
				tL.index = i;
				tL.ShopID = tID[i];
				tL.SetValue();
			}
		}
	}

	#endregion

	#region Start Draw

	private int startGridIndex;

	/// <summary>
	/// A free draw is used first. Otherwise the cost is paid in cash or money depending on IsCash,
	/// and the amount is added to the consumption statistics before the animation starts.
	/// </summary>
	public void StartDraw()
	{
		if (CommonData.myLuckDrawPool.FreeCount > 0)
		{
			CommonData.myLuckDrawPool.FreeCount--;
			DrawHandleAmina();

			UmengSdk.GetEvent("LUCKDRAW", "FREE");
		}
		else if (CommonData.myLuckDrawPool.LDT.IsCash && CommonData.Cash() >= CommonData.myLuckDrawPool.LDT.Consume)
		{
			CommonData.SetCash(CommonData.Cash() - CommonData.myLuckDrawPool.LDT.Consume);
			CommonData.AllSta().CashConsum += CommonData.myLuckDrawPool.LDT.Consume;
			DrawHandleAmina();

			UmengSdk.GetEvent("LUCKDRAW", "CASH");
		}
		else if (!CommonData.myLuckDrawPool.LDT.IsCash && CommonData.Money() >= CommonData.myLuckDrawPool.LDT.Consume)
		{
			CommonData.SetMoney(CommonData.Money() - CommonData.myLuckDrawPool.LDT.Consume);
			CommonData.AllSta().MoneyConsum += CommonData.myLuckDrawPool.LDT.Consume;
			DrawHandleAmina();

			UmengSdk.GetEvent("LUCKDRAW", "MONEY");
		}
		else
		{
			StartController.Controller().Pop.Pop(string.Empty, "费用不足!", string.Empty, this.gameObject, false);
		}

		StartController.Controller().iUI.RefreshInfo();

		NGUITools.SetActive(UIGet, false);
		getShowTime = 2f;
	}

	/// <summary>
	/// The highlight path is five full laps plus the distance to the result. With 12 cells, start 5
	/// and result 2 that is 60 + 7 + 3 = 70 positions, and the last one is cell (5 + 69) mod 12 =
	/// 2.
	/// </summary>
	private void DrawHandleAmina()
	{
		int result = CommonData.myLuckDrawPool.Draw();

		BtnDraw.GetComponent<UIImageButton>().isEnabled = false;
		BtnClose.GetComponent<UIImageButton>().isEnabled = false;
		NGUITools.SetActive(GridSel, true);

		int tAnimaAllCount = 0;
		if (startGridIndex == 0)
		{
			tAnimaAllCount = 5 * myGrids.Length + result + 1;
		}
		else
		{
			if (result >= startGridIndex)
			{
				tAnimaAllCount = 5 * myGrids.Length + (result - startGridIndex + 1);
			}
			else
			{
				tAnimaAllCount = 5 * myGrids.Length + (myGrids.Length - startGridIndex) + result + 1;
			}
		}

		animaPos = new Vector3[tAnimaAllCount];
		for (int i = 0; i < animaPos.Length; i++)
		{
			animaPos[i] = myGrids[startGridIndex].transform.localPosition;

			startGridIndex++;

			if (startGridIndex >= myGrids.Length)
			{
				startGridIndex = 0;
			}
		}

		animaPosPointer = 0;
		// This start makes the last wait always read entry 71 (6 × 12 - 1). For 70 positions it
		// starts at 12 - 10 = 2, so AnimaSpeed needs at least 72 entries.
		animaSpeedPointer = myGrids.Length - (tAnimaAllCount - 5 * myGrids.Length);

		animaTime = 0f;
		// The next draw starts from the cell where this one stopped.
		startGridIndex = result;
	}

	private Vector3[] animaPos;
	private int animaPosPointer;
	private int animaSpeedPointer;
	private float animaTime;

	/// <summary>
	/// Position 0 is the cell the highlight already sits on, so stepping starts at 1. The sprite is
	/// shifted 5 left and 5 up from each cell.
	/// </summary>
	private void ChangePosAnima()
	{
		animaPosPointer++;

		if (animaPosPointer < animaPos.Length)
		{
			GridSel.transform.localPosition = new Vector3(animaPos[animaPosPointer].x - 5, animaPos[animaPosPointer].y + 5, animaPos[animaPosPointer].z);

			animaSpeedPointer++;

			animaTime = 0f;
		}
		else
		{
			FinishDraw();
		}
	}

	public GameObject UIGet;
	public UISprite UIGetIcon;
	public UILabel UIGetCount;

	private float getShowTime;

	/// <summary>
	/// Uses the item's own icon when it is set, otherwise the icon of its first goods template.
	/// Only the first count is shown.
	/// </summary>
	public void FinishDraw()
	{
		ShopItem tResult = CommonData.myLuckDrawPool.FinishDraw();

		BtnDraw.GetComponent<UIImageButton>().isEnabled = true;
		BtnClose.GetComponent<UIImageButton>().isEnabled = true;

		StartController.Controller().iUI.RefreshInfo();

		NGUITools.SetActive(UIGet, true);

		UIGet.GetComponent<TweenScale>().Reset();
		UIGet.GetComponent<TweenScale>().Toggle();

		if (!string.IsNullOrEmpty(tResult.Icon))
		{
			UIGetIcon.spriteName = tResult.Icon;
		}
		else
		{
			UIGetIcon.spriteName = CommonData.GetGoodsTemplate(tResult.TemplateID[0]).Icon;
		}

		UIGetCount.text = string.Empty + tResult.Count[0];
	}

	#endregion

	#region Message

	/// <summary>
	/// The cells are destroyed before hiding, so Init has to rebuild them on the next open.
	/// </summary>
	public void Close()
	{
		for (int i = 0; i < myGrids.Length; i++)
		{
			GameObject.Destroy(myGrids[i]);
		}

		NGUITools.SetActive(this.gameObject, false);

		StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

		StartController.Controller().iUI.ToChallenge();
	}

	#endregion
}
