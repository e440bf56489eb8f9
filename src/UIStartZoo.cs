/*
 * Runs the zoo screen: each frame it refreshes the food timer and fragment count, and it opens and
 * closes the feed, dragon list, dragon info and dragon operation panels. Panels slide along x
 * through AddTweenPosition, and closing slides name a method here as the tween's finish callback
 * to hide the panel. Update, Generate or Sell is stored in iDOpearte before the operation panel
 * opens; OperateDragon then asks for confirmation or calls OperateDragonSure, which changes money
 * and the zoo and saves. During a Feed-type tutorial, button states and tips change as the player
 * buys food and exchanges fragments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIStartZoo : MonoBehaviour
{
    /// <summary>
    /// Mode of the operation panel, set by the three *Show methods and read through GetDOType and
    /// by OperateDragonSure.
    /// </summary>
    public enum DragonOperate
    {
        Update,
        Generate,
        Sell,
    }

    public UISlider iFoodSlider;
    public UIButton BtnFeed;
    public UIButton BtnMore;
    public UIButton BtnExchange;
    public UILabel Fragment;
    public UILabel FoodTime;

    public GameObject iUIFeed;
    public GameObject iUIDragonList;
    public GameObject iUIDListPB;
    public GameObject iUIDragonInfo;
    public GameObject iUIDragonOperate;
    public GameObject iUIExchange;
    public GameObject iUIUpdateResult;

    /// <summary>
    /// UUID of the dragon whose info is shown; -1 means none, which makes ShowDragonInfo() skip the
    /// info panel. Upgrade and breed act on this dragon.
    /// </summary>
    public int curDragonUUID;

    DragonOperate iDOpearte;

    void Start()
    {
    }

    void Update()
    {
        // The check guards against a zero maximum; otherwise the slider shows the fraction left,
        // e.g. 30 of 120 gives 0.25.
        if (CommonData.myZoo.FoodTimeMax > 0)
        {
            iFoodSlider.sliderValue = (float)CommonData.myZoo.CurrFoodTime() / CommonData.myZoo.FoodTimeMax;
        }
        else
        {
            iFoodSlider.sliderValue = 0;
        }

        if (CommonData.myZoo.CurrFoodTime() > 0)
        {
            // Activating only when inactive avoids setting the same state every frame.
            if (!NGUITools.GetActive(FoodTime.gameObject))
                NGUITools.SetActive(FoodTime.gameObject, true);

            // The remaining time is multiplied by 1000 before formatting, and the result is split
            // on ':'. Only the first two parts are shown, each followed by a localized string, so
            // the formatted text must contain at least two parts.
            string[] timeParts = CommonData.GetFormatTime(CommonData.myZoo.CurrFoodTime() * 1000).Split(':');
            FoodTime.text = ConstData.GetLocalString(55) + timeParts[0] + ConstData.GetLocalString(56)
                + timeParts[1] + ConstData.GetLocalString(57);
        }
        else
        {
            NGUITools.SetActive(FoodTime.gameObject, false);
        }
        // Refreshed every frame, so fragment changes show without any other call.
        Fragment.text = CommonData.GetFormatNum(CommonData.EggFragments());
    }

    public DragonOperate GetDOType()
    {
        return iDOpearte;
    }

    /// <summary>
    /// Puts the screen in its closed state: hides the feed, list, info and operation panels,
    /// re-enables Feed and More, and sets the three button labels.
    /// </summary>
    public void InitUI()
    {
        NGUITools.SetActive(iUIFeed, false);
        NGUITools.SetActive(iUIDragonList, false);
        NGUITools.SetActive(iUIDListPB, false);
        NGUITools.SetActive(iUIDragonInfo, false);
        NGUITools.SetActive(iUIDragonOperate, false);

        BtnFeed.isEnabled = true;
        BtnFeed.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(2);
        BtnMore.isEnabled = true;
        BtnMore.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(4);
        // Exchange is enabled only when the fragments reach ExchangeCount, e.g. 10 with 12
        // fragments enables it, 10 with 9 does not.
        if (CommonData.myZoo.ExchangeCount() <= CommonData.EggFragments())
        {
            BtnExchange.isEnabled = true;
        }
        else
        {
            BtnExchange.isEnabled = false;
        }
        BtnExchange.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(3);

        // teaching
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Feed)
        {
            // In a Feed tutorial an affordable exchange shows the exchange tip and locks Feed and
            // More, so exchanging is the only move; otherwise the feed tip shows and Feed stays
            // enabled.
            if (CommonData.myZoo.ExchangeCount() <= CommonData.EggFragments())
            {
                StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.ZooExchange);
                BtnFeed.isEnabled = false;
                BtnMore.isEnabled = false;
            }
            else
            {
                StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.ZooFeed);
                BtnFeed.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Slides the feed list in from x = -200 to 260 and sets it up, with SetParent and SetList
    /// before Init. Feed is disabled so the list cannot be opened twice; CloseFeedAuto, a purchase
    /// that returns 1, or CloseDragon enables it again.
    /// </summary>
    public void OpenFeed()
    {
        NGUITools.SetActive(iUIFeed, true);
        AddTweenPosition(iUIFeed, -200, 260);

        UIStartZooFeed aFeed = iUIFeed.GetComponent<UIStartZooFeed>();
        aFeed.SetParent(this);
        aFeed.SetList(1, UIGrid.Arrangement.Vertical);
        aFeed.Init(iUIFeed, null);

        BtnFeed.isEnabled = false;

        StartController.Controller().PlayEffect(11);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Feed)
        {
            StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.ZooFeedBuy);
        }
    }

    /// <summary>
    /// During a Feed tutorial nothing happens and the feed panel stays open; otherwise it slides
    /// back from 260 to -200 in 0.3 s and CloseFeedAuto hides it.
    /// </summary>
    public void CloseFeed()
    {
        if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Feed)
        {

        }
        else
        {
            // AddTweenPosition clears the old callback, so the one set here runs when this slide ends.
            TweenPosition pTween = AddTweenPosition(iUIFeed, 260, -200);
            pTween.duration = 0.3f;
            pTween.eventReceiver = gameObject;
            pTween.callWhenFinished = "CloseFeedAuto";

            StartController.Controller().PlayEffect(17);
        }
    }

    void CloseFeedAuto()
    {
        NGUITools.SetActive(iUIFeed, false);
        BtnFeed.isEnabled = true;
    }

    /// <summary>
    /// The item ID comes from the clicked list entry. IsFeed on the shop item decides whether it
    /// can be used at all; if not, string 111 pops and nothing is bought. BuyItems' result picks
    /// the outcome: -1 and 1 are handled below, and any other value does nothing more.
    /// </summary>
    public void BuyFood(GameObject aUI)
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

        int id = aUI.GetComponent<ListItemZooFood>().ID;

        if (CommonData.myZoo.IsFeed(CommonData.myShop.GetItems(id)))
        {
            int buyType = CommonData.myShop.BuyItems(id);

            // For -1 a tutorial moves to ZooFinish and unlocks More; outside a tutorial a popup
            // with string 58 appears.
            if (buyType == -1)
            {
                if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Feed)
                {
                    StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.ZooFinish);
                    BtnMore.isEnabled = true;
                }
                else
                {
                    StartController.Controller().Pop.PopWait(string.Empty, ConstData.GetLocalString(58), 2f, false, false);
                    StartController.Controller().PlayEffect(18);
                }
            }
            else if (buyType == 1)
            {
                // For 1 the feed panel is hidden at once, without its slide, and Feed is enabled
                // again. The game is saved only outside the tutorial; inside it, the ZooFinish tip
                // shows and More unlocks instead.
                NGUITools.SetActive(iUIFeed, false);
                BtnFeed.isEnabled = true;

                StartController.Controller().Pop.PopWait(string.Empty, ConstData.GetLocalString(59), 2f, false, false);
                StartController.Controller().PlayEffect(18);

                if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Feed)
                {
                    StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.ZooFinish);
                    BtnMore.isEnabled = true;
                }
                else
                {
                    CommonData.Save(true, false, null);
                }

                ShopItem si = CommonData.myShop.GetItems(id);
                // The analytics event carries the item name and ID joined by an underscore.
                UmengSdk.GetEvent("FEED_FEED", si.Name + "_" + id);
            }
        }
        else
        {
            StartController.Controller().Pop.PopWait(string.Empty, ConstData.GetLocalString(111), 2f, false, false);
            StartController.Controller().PlayEffect(18);
        }
    }

    /// <summary>
    /// A new dragon is allowed only while the zoo holds fewer dragons than LevelMax at the zoo's
    /// level, e.g. LevelMax[2] = 6 with 5 dragons passes, while 6 dragons pops string 97. A dragon
    /// returned by Exchange is added to the zoo view, shown in the exchange panel and saved.
    /// </summary>
    public void ExchangeDragon()
    {
        if (CommonData.myZoo.iDragonH.Count < CommonData.GetZooTemplate().LevelMax[CommonData.myZoo.Level])
        {
            Dragon d = CommonData.myZoo.Exchange();
            if (d != null)
            {
                StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
                StartController.Controller().iUI.iUIZoo.AddDragon(d);

                NGUITools.SetActive(iUIExchange, true);
                iUIExchange.GetComponent<UIStartZooExchange>().SetDragon(d);

                CommonData.Save(true, false, null);

                UmengSdk.GetEvent("FEED_EXCHANGE");
            }
            // teaching
            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Feed)
            {
                StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.ZooFeed);
                BtnFeed.isEnabled = true;
            }
        }
        else
        {
            StartController.Controller().Pop.PopWait(string.Empty, ConstData.GetLocalString(97), 2f, false, false);
            StartController.Controller().PlayEffect(18);
        }
    }

    /// <summary>
    /// Closes the feed panel instantly, locks all three buttons until CloseDragon, and slides the
    /// dragon list in from x = -200 to 0. curDragonUUID is cleared first, so the closing
    /// ShowDragonInfo() call shows no info, and with an empty zoo it closes the list again at once.
    /// </summary>
    public void OpenMore()
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

        if (iUIFeed.activeSelf)
        {
            NGUITools.SetActive(iUIFeed, false);
        }

        BtnFeed.isEnabled = false;
        BtnMore.isEnabled = false;
        BtnExchange.isEnabled = false;

        curDragonUUID = -1;
        NGUITools.SetActive(iUIDragonList, true);
        AddTweenPosition(iUIDragonList, -200, 0);

        UIStartZooDragon aUIDragon = iUIDragonList.GetComponent<UIStartZooDragon>();
        aUIDragon.SetParent(this);
        aUIDragon.SetList(1, UIGrid.Arrangement.Vertical);
        aUIDragon.Init(iUIDragonList, null);

        ShowDragonInfo();
    }

    /// <summary>
    /// Selects the clicked dragon and slides its info in from x = 250 to -420, passing the prefab
    /// indexed by the dragon's template ID. The list is then refreshed and its table told to
    /// reposition.
    /// </summary>
    public void ShowDragonInfo(GameObject aUI)
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        curDragonUUID = aUI.GetComponent<ListItemZooDragon>().UUID;
        Dragon d = CommonData.myZoo.GetDragon(curDragonUUID);
        NGUITools.SetActive(iUIDragonInfo, true);

        AddTweenPosition(iUIDragonInfo, 250, -420);

        UIStartZooDragonInfo aInfo = iUIDragonInfo.GetComponent<UIStartZooDragonInfo>();
        aInfo.SetValue(d, StartController.Controller().DragonPrefab[d.DT.ID]);

        // 刷新
        iUIDragonList.GetComponent<UIStartZooDragon>().Refresh();
        iUIDragonList.GetComponent<UIStartZooDragon>().iList.GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// Refreshes the list and reopens the info for curDragonUUID only if that dragon still exists.
    /// When no dragons remain, the whole dragon view closes.
    /// </summary>
    public void ShowDragonInfo()
    {
        iUIDragonList.GetComponent<UIStartZooDragon>().Recovery();
        if (curDragonUUID >= 0)
        {
            Dragon d = CommonData.myZoo.GetDragon(curDragonUUID);
            if (d != null)
            {
                NGUITools.SetActive(iUIDragonInfo, true);

                AddTweenPosition(iUIDragonInfo, 250, -420);

                UIStartZooDragonInfo aInfo = iUIDragonInfo.GetComponent<UIStartZooDragonInfo>();
                aInfo.SetValue(d, StartController.Controller().DragonPrefab[d.DT.ID]);
            }
        }

        if (CommonData.myZoo.iDragonH.Count <= 0)
        {
            CloseDragon();
        }
    }

    /// <summary>
    /// Unlocks Feed and More, and Exchange only when affordable; an unaffordable Exchange stays
    /// disabled from OpenMore. The three dragon panels are hidden at once, with no slide.
    /// </summary>
    public void CloseDragon()
    {
        StartController.Controller().PlayEffect(14);

        BtnFeed.isEnabled = true;
        BtnMore.isEnabled = true;
        if (CommonData.myZoo.ExchangeCount() <= CommonData.EggFragments())
        {
            BtnExchange.isEnabled = true;
        }

        NGUITools.SetActive(iUIDragonList, false);
        NGUITools.SetActive(iUIDragonInfo, false);
        NGUITools.SetActive(iUIDragonOperate, false);
    }

    /// <summary>
    /// Reverses the info slide-in, from -420 to 250, ending in CloseDragonInfoAuto.
    /// </summary>
    void CloseDragonInfo()
    {
        TweenPosition pTween = AddTweenPosition(iUIDragonInfo, -420, 250);
        pTween.duration = 0.3f;
        pTween.eventReceiver = gameObject;
        pTween.callWhenFinished = "CloseDragonInfoAuto";

        StartController.Controller().PlayEffect(17);
    }

    void CloseDragonInfoAuto()
    {
        NGUITools.SetActive(iUIDragonInfo, false);
    }

    void DragonUpdateShow()
    {
        // Set before DragonOperateShow, so GetDOType already returns the new mode while the
        // operation panel is set up.
        iDOpearte = DragonOperate.Update;
        DragonOperateShow();

        StartController.Controller().PlayEffect(10);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    void DragonGenerateShow()
    {
        iDOpearte = DragonOperate.Generate;
        DragonOperateShow();

        StartController.Controller().PlayEffect(8);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    void DragonSellShow()
    {
        iDOpearte = DragonOperate.Sell;
        DragonOperateShow();

        StartController.Controller().PlayEffect(9);
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
    }

    /// <summary>
    /// Hides the info panel, shows iUIDListPB and slides the operation panel in from x = 250 to
    /// -370, calling SetList(2, ...) before Init.
    /// </summary>
    void DragonOperateShow()
    {
        NGUITools.SetActive(iUIDListPB, true);
        NGUITools.SetActive(iUIDragonInfo, false);
        NGUITools.SetActive(iUIDragonOperate, true);
        AddTweenPosition(iUIDragonOperate, 250, -370);

        UIStartZooDragonOperate aOperate = iUIDragonOperate.GetComponent<UIStartZooDragonOperate>();
        aOperate.SetParent(this);
        aOperate.SetList(2, UIGrid.Arrangement.Vertical);
        aOperate.Init(iUIDragonOperate, null);
    }

    /// <summary>
    /// Slides the operation panel out to x = 250. Its finish callback hides it and iUIDListPB, then
    /// calls ShowDragonInfo() to bring back the current dragon's info.
    /// </summary>
    public void CloseDragonOperate()
    {
        TweenPosition pTween = AddTweenPosition(iUIDragonOperate, -340, 250);
        pTween.duration = 0.3f;
        pTween.eventReceiver = gameObject;
        pTween.callWhenFinished = "CloseDragonOperateAuto";

        StartController.Controller().PlayEffect(14);
        StartController.Controller().PlayEffect(17);
    }

    void CloseDragonOperateAuto()
    {
        NGUITools.SetActive(iUIDragonOperate, false);
        NGUITools.SetActive(iUIDListPB, false);
        ShowDragonInfo();
    }

    /// <summary>
    /// Looks at each selected dragon's rate ID. At the first one above 1, it pops a confirmation
    /// with that rate's info, naming OperateDragonSure and Close as callbacks on this object, and
    /// returns. For example, rate IDs 0, 2, 1 stop at the second dragon. With none above 1, or
    /// nothing selected, it proceeds at once.
    /// </summary>
    void OperateDragon()
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);

        UIStartZooDragonOperate dod = iUIDragonOperate.GetComponent<UIStartZooDragonOperate>();
        List<int> uuids = dod.GetDragonList();

        bool isAsked = false;
        for (int i = 0; i < uuids.Count; i++)
        {
            int iRateID = CommonData.myZoo.GetDragon(uuids[i]).DT.GetRateID(CommonData.myZoo.GetDragon(uuids[i]).Rate);
            string sRate = CommonData.myZoo.GetDragon(uuids[i]).DT.GetRateInfo(CommonData.myZoo.GetDragon(uuids[i]).Rate);
            if (iRateID > 1)
            {
                StartController.Controller().Pop.Pop(string.Empty, ConstData.GetLocalString(60) + sRate + ConstData.GetLocalString(61), "OperateDragonSure", "Close", gameObject, false);
                StartController.Controller().PlayEffect(19);

                isAsked = true;
                return;
            }
        }
        if (!isAsked)
        {
            OperateDragonSure();
        }
    }

    /// <summary>
    /// Uses the price and selection from the operation panel and saves at the end in every case,
    /// even when a check below blocks the operation.
    /// </summary>
    void OperateDragonSure()
    {
        UIStartZooDragonOperate dod = iUIDragonOperate.GetComponent<UIStartZooDragonOperate>();
        int price = dod.GetPrice();
        List<int> uuids = dod.GetDragonList();

        if (iDOpearte == DragonOperate.Update)
        {
            // Upgrade and breed need enough money and at least one selected dragon; selling needs
            // only a selection.
            if (CommonData.Money() >= price && uuids.Count > 0)
            {
                CommonData.SetMoney(CommonData.Money() - price);

                // The level and BaseAttribute are read before LevelUp so the result panel can set
                // them against the upgraded dragon; d is a fresh Dragon that holds only that
                // level.
                Dragon d = new Dragon();
                d.Level = CommonData.myZoo.GetDragon(curDragonUUID).Level;
                BaseAttribute uba = CommonData.myZoo.GetDragon(curDragonUUID).BA.CopyBA();

                CommonData.myZoo.GetDragon(curDragonUUID).LevelUp(uuids.ToArray());

                Dragon uaf = CommonData.myZoo.GetDragon(curDragonUUID);

                NGUITools.SetActive(iUIUpdateResult, true);
                iUIUpdateResult.GetComponent<UIStartZooUpdateResult>().SetValue(d, uba, uaf);

                dod.Recovery();
                iUIDragonList.GetComponent<UIStartZooDragon>().Recovery();

                UmengSdk.GetEvent("FEED_UPGRADE");
            }
        }
        else if (iDOpearte == DragonOperate.Generate)
        {
            if (CommonData.Money() >= price && uuids.Count > 0)
            {
                CommonData.SetMoney(CommonData.Money() - price);
                // Only the first selected dragon is bred with the current one; the gain popup
                // names GenerateOK as its callback.
                Dragon d = CommonData.myZoo.Breed(curDragonUUID, uuids[0]);
                StartController.Controller().PopGain[0].Pop(ConstData.GetLocalString(112), d, "GenerateOK", gameObject, false);
                StartController.Controller().iUI.iUIZoo.AddDragon(d);

                if (CommonData.myZoo.iDragonH.Count > 0)
                {
                    // Each entry is assigned in turn, so curDragonUUID ends on the last dragon the
                    // enumeration yields; an empty zoo sets -1.
                    foreach (DictionaryEntry de in CommonData.myZoo.iDragonH)
                    {
                        Dragon ud = (Dragon)de.Value;
                        curDragonUUID = ud.UUID;
                    }
                }
                else
                {
                    curDragonUUID = -1;
                }

                iUIDragonList.GetComponent<UIStartZooDragon>().Recovery();

                UmengSdk.GetEvent("FEED_REPRODUCT");
            }
        }
        else if (iDOpearte == DragonOperate.Sell)
        {
            // Selling adds the price with no money check. If the current dragon was sold,
            // curDragonUUID is cleared so ShowDragonInfo() will not look it up.
            if (uuids.Count > 0)
            {
                CommonData.SetMoney(CommonData.Money() + price);
                CommonData.myZoo.SellDragon(uuids.ToArray());
                for (int i = 0; i < uuids.Count; i++)
                {
                    if (uuids[i] == curDragonUUID)
                    {
                        curDragonUUID = -1;
                    }
                }

                dod.Recovery();
                iUIDragonList.GetComponent<UIStartZooDragon>().Recovery();

                UmengSdk.GetEvent("FEED_SELL");
            }
        }

        CommonData.Save(true, false, null);
    }

    /// <summary>
    /// Named as the breed popup's callback: closes the operation panel, which then restores the
    /// info view, and closes the popup.
    /// </summary>
    public void GenerateOK()
    {
        CloseDragonOperate();
        StartController.Controller().PopGain[0].Close();
    }

    /// <summary>
    /// Restarts the panel's one TweenPosition with no finish callback, keeping the current y and z.
    /// Only x moves, over 0.3s unless the caller changes it.
    /// </summary>
    TweenPosition AddTweenPosition(GameObject aUI, float fromPosX, float toPosX)
    {
        // Every slide, in or out, plays effect 16 here.
        StartController.Controller().PlayEffect(16);

        TweenPosition pTween = UITweener.Begin<TweenPosition>(aUI, 0.3f);
        pTween.from = new Vector3(fromPosX, aUI.transform.localPosition.y, aUI.transform.localPosition.z);
        pTween.to = new Vector3(toPosX, aUI.transform.localPosition.y, aUI.transform.localPosition.z);
        pTween.duration = 0.3f;

        return pTween;
    }
}
