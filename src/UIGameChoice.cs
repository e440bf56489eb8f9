/*
 * Builds the boost choice panel for the current challenge type and handles picking boosts. Init
 * adds a slide-in tween and calls SetUI, which reads the challenge's boost IDs and prices,
 * rebuilds one slot item per boost and records each slot's state and selection. Each slot's button
 * sends SelectBuff, which either charges cash or uses owned stock, then marks the slot selected.
 * If cash is too low, SelectBuff offers a paid top-up, and a successful top-up adds cash and
 * rebuilds the panel. While the boost tutorial runs, only one boost can be picked and each step
 * moves the tutorial overlay on.
 */
using UnityEngine;

public class UIGameChoice : MonoBehaviour  
{
    public UILabel iTitle;
    public UILabel iCashCount;
    public UILabel iFutouCount;
    public UILabel iHudunCount;
    public UICheckbox iCheckFH;
    public UIImageButton iBtnStart;

    public GameObject iBuffList;
    public GameObject iBuffItemPrefab;
    public GameObject iChoices;

    /// <summary>
    /// buffTID, buffCash, buffState and buffSelect are parallel arrays indexed by slot, the same
    /// index that is stored on each item's ListItemBuffChoice.
    /// </summary>
    private int[] buffTID;

    private int[] buffCash;

    /// <summary>
    /// Slot state: 1 when free copies are owned, 0 when bought copies are owned, 2 when the boost
    /// must be bought with cash.
    /// </summary>
    private int[] buffState;
    public bool[] buffSelect;


    void Start()
    {
  
    }
    void Update()
    {

    }

    public void Init()
    {
        // Slides the panel in from one screen width to the right, at y -90, over 0.8 seconds.
        TweenPosition tween = iChoices.AddComponent<TweenPosition>();
        tween.from = new Vector3(Screen.width,-90,0);
        tween.to = new Vector3(0, -90, 0);
        tween.duration = 0.8f;

        SetUI();
    }

    private void SetUI()
    {
        iTitle.text = ConstData.GetLocalNewString(11);
        iCashCount.text = CommonData.GetFormatNum(CommonData.Cash());
        buffTID = CommonData.GetChallTemplate(CommonData.cType).GoodsTID;
        buffCash = CommonData.GetChallTemplate(CommonData.cType).GoodsUsePrice;

        // A rebuild after a cash top-up keeps the boosts already chosen.
        bool[] oldSelect = buffSelect;
        buffSelect = new bool[buffTID.Length];
        for (int i = 0; i < buffSelect.Length; i++ )
        {
            // With no previous array, every slot starts unselected.
            buffSelect[i] = oldSelect != null && oldSelect[i];
        }
        buffState = new int[buffTID.Length];
        foreach (Transform old in iBuffList.transform)
        {
            // The old items are destroyed so that a rebuild does not stack a second row of slots.
            Destroy(old.gameObject);
        }
        for (int i = 0; i < buffTID.Length;i++ )
        {
            GameObject item = (GameObject)Instantiate(iBuffItemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            item.transform.parent = iBuffList.transform;
            item.transform.localScale = iBuffList.transform.localScale;
            // Slots are spaced 200 apart starting at -300, so four boosts sit at -300, -100, 100
            // and 300.
            item.transform.localPosition = new Vector3(-300 + i * 200, 0, 0);
            ListItemBuffChoice script = item.GetComponent<ListItemBuffChoice>();
            script.index = i;
            GoodsTemplate tmp = CommonData.GetGoodsTemplate(buffTID[i]);
            script.iIcon.spriteName = tmp.Icon;
            script.iName.text = tmp.Name;
            script.iInfo.text = tmp.Info;

            // Free copies take priority over bought copies for both the label and the state.
            int free = CommonData.GetMyPacket().OwnFreeCount(buffTID[i]);
            if (free > 0)
            {
                NGUITools.SetActive(script.iPrice, false);
                NGUITools.SetActive(script.iCount.gameObject, true);
                script.iCount.text =  ConstData.GetLocalString(87) + free + ConstData.GetLocalString(88);
                buffState[i] = 1;
            }
            else
            {
                int ccount = CommonData.GetMyPacket().OwnCount(buffTID[i]);
                if (ccount > 0)
                {
                    NGUITools.SetActive(script.iPrice, false);
                    NGUITools.SetActive(script.iCount.gameObject, true);
                    script.iCount.text = ConstData.GetLocalString(85) + ccount + ConstData.GetLocalString(86);
                    buffState[i] = 0;
                    // For types 0, 1 and 2 and the double-money boost, owning a copy locks the
                    // button and gives it the yellow sprite, so it cannot be picked.
                    if (tmp.Type == 0 || tmp.Type == 1 || tmp.Type == 2 || tmp.ID == ConstData.GoodsDoubleMoneyID)
                    {
                        script.iButton.GetComponent<BoxCollider>().enabled = false;
                        script.iButtonSprite.spriteName = "ui_button_yellow1";
                    }
                }
                else
                {
                    NGUITools.SetActive(script.iPrice, true);
                    NGUITools.SetActive(script.iCount.gameObject, false);
                    // When cash is short, the price turns red through NGUI colour markup, but the
                    // slot stays clickable so SelectBuff can offer a top-up.
                    if (CommonData.Cash() >= GetBuffCash(i))
                    {
                        script.iPrice.GetComponentInChildren<UILabel>().text = CommonData.GetFormatNum(buffCash[i]);
                    }
                    else
                    {
                        script.iPrice.GetComponentInChildren<UILabel>().text = "[FF3333]" + CommonData.GetFormatNum(buffCash[i]) + "[-]";
                    }
                    buffState[i] = 2;
                }
            }
            // A slot still selected from before a rebuild gets the green selected text and a
            // disabled button in place of its stock label.
            if (buffSelect[i])
            {
                NGUITools.SetActive(script.iPrice, false);
                NGUITools.SetActive(script.iCount.gameObject, true);
                script.iCount.text = "[00FF00]" + ConstData.GetLocalString(43) + "[-]";
                script.iButton.GetComponent<BoxCollider>().enabled = false;
            }

            // Clicking the slot button sends SelectBuff to this panel with the whole item, and
            // SelectBuff reads the slot index from it.
            UIItemMessage im = script.iButton.GetComponent<UIItemMessage>();
            im.target = this.gameObject;
            im.functionName = "SelectBuff";
            im.messageContent = item;

            if (CommonData.GameBCTeach && GameController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.BuffChoice)
            {
                // In the tutorial the item's own collider is disabled, and only type 1 boosts keep
                // a working button.
                script.gameObject.GetComponent<BoxCollider>().enabled = false;
                if (tmp.Type == 1)// 只有遁地可选
                {
                    script.iButton.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    script.iButton.GetComponent<BoxCollider>().enabled = false;
                }
            }

         }

        if (CommonData.GameBCTeach && GameController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.BuffChoice)
        {
            // Start stays disabled until the tutorial boost is chosen in SelectBuff.
            GameController.Controller().iUI.iTeachBC.ShowTeachUI(0);
            iBtnStart.isEnabled = false;
        }
         
    }

    public int GetBuffTID(int index)
    {
        return buffTID[index];
    }

    public int GetBuffCash(int index)
    {
        return buffCash[index];
    }

    public int GetBuffState(int index)
    {
        return buffState[index];
    }

    public void SelectBuff(GameObject aItem)
    {
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
        ListItemBuffChoice tmp = aItem.GetComponent<ListItemBuffChoice>();
        // State 2 costs cash; states 0 and 1 draw on owned stock and cost nothing here.
        if (GetBuffState(tmp.index) == 2)
        {
            if (CommonData.Cash() >= GetBuffCash(tmp.index))
            {
                // Cash is taken at once, e.g. 100 cash and a price of 30 leaves 70; only the
                // selection flag records the purchase.
                CommonData.SetCash(CommonData.Cash() - GetBuffCash(tmp.index));
                iCashCount.text = CommonData.GetFormatNum(CommonData.Cash());
                buffSelect[tmp.index] = true;
                NGUITools.SetActive(tmp.iPrice, false);
                NGUITools.SetActive(tmp.iCount.gameObject, true);
                tmp.iButton.GetComponent<BoxCollider>().enabled = false;
                GoodsTemplate goods = CommonData.GetGoodsTemplate(buffTID[tmp.index]);
                // Same type rule as in SetUI: these boosts show one owned copy with the yellow
                // sprite instead of the selected label.
                if (goods.Type == 0 || goods.Type == 1 || goods.Type == 2 || goods.ID == ConstData.GoodsDoubleMoneyID)
                {
                    tmp.iCount.text =ConstData.GetLocalString(85)+"1"+ ConstData.GetLocalString(86);
                    tmp.iButtonSprite.spriteName = "ui_button_yellow1";
                }
                else
                {

                    tmp.iCount.text = "[00FF00]" + ConstData.GetLocalString(43) + "[-]";
                }
                if (CommonData.GameBCTeach && GameController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.BuffChoice)
                {
                    GameController.Controller().iUI.iTeachBC.ShowTeachUI(1);
                    // Picking the tutorial boost moves the overlay to step 1 and unlocks Start.
                    iBtnStart.isEnabled = true;
                }
              }
            else
            {
                // If the player confirms, the popup calls BuyCashByRMB on this object by name.
                GameController.Controller().Pop.Pop(string.Empty, "是否花费￥" + AliPay.PAY_GAMEBCCASH_PRICE + "元购买20贝壳?", "BuyCashByRMB", string.Empty, this.gameObject, false);
            }
        }
        else
        {
            // Unlike the cash branch, this branch leaves the button enabled.
            buffSelect[tmp.index] = true;
            NGUITools.SetActive(tmp.iPrice, false);
            NGUITools.SetActive(tmp.iCount.gameObject, true);

            tmp.iCount.text = "[00FF00]"+ ConstData.GetLocalString(43) + "[-]";

            if (CommonData.GameBCTeach && GameController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.BuffChoice)
            {
                GameController.Controller().iUI.iTeachBC.ShowTeachUI(1);
                iBtnStart.isEnabled = true;
            }
        }
    }
    void BuyCashByRMB()
    {
        AliPay.Pay(AliPay.PAY_TYPE.GameBCCash, 0);
    }

    public void BuyCashPaySucess()
    {
        // The 20 cash is added before the rebuild, so the price colours are worked out against the
        // new total.
        CommonData.SetCash(CommonData.Cash() + 20);
        // SetUI keeps buffSelect and replaces the slot items under iBuffList.
        SetUI();
        UmengSdk.GetEvent(UmengSdk.UM_Challenge_Type[CommonData.cType] + "BUY", "Cash_RMB");
    }

    private void StartGame()
    {
        GameController.Controller().iUI.CloseBuffChoice();
        GameController.Controller().PlayEffect(0);
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
        // In the tutorial the game is not resumed here. ShowTeachUI keeps it paused for step 2,
        // and UIGameBCTeach resumes it when step 4 finishes.
        if (CommonData.GameBCTeach && GameController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.BuffChoice)
        {
            GameController.Controller().iUI.iTeachBC.ShowTeachUI(2);
        }
        else
        {
            GameController.Controller().Resume(0.1f);
        }


    }
}
