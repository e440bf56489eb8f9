/*
 * Fills one shop list row from a ShopItem: the buy-button price text, the name, info and icon, the
 * owned-count label and the corner mark sprite. For the Item shop type, each empty name, info or
 * icon falls back to the goods template found by the item's first template ID. Other types copy
 * the ShopItem fields as they are. aType must be set before SetItem runs, because it decides both
 * that fallback and whether the owned count may be shown.
 */
using UnityEngine;

public class ListItemShop : MonoBehaviour
{
    public int ID;
    public UILabel iName;
    public UILabel iInfo;
    public UISprite iIcon;
    public GameObject iPrice;
    public UIButton iButtonBuy;
    public UILabel iHaveCount;
    public UISprite iMark;
    /// <summary>
    /// Shop category of this row; SetItem reads it for the fallback choice and for hiding the owned
    /// count.
    /// </summary>
    public UIStartShop.ShopType aType;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void SetItem(ShopItem aItem)
    {
        // Keeps the shop item ID on the row so later handlers can tell which item it shows.
        ID = aItem.ID;
        //封装购买按钮
        iButtonBuy.GetComponentInChildren<UILabel>().text = "￥"+CommonData.GetFormatNum(aItem.Price) + ConstData.GetLocalString(9);
        //封装商品名字图标备注
        if (aType == UIStartShop.ShopType.Item)
        {
            //如果服务器上有数据，则用服务器的 没有则用本地的
            if (!string.IsNullOrEmpty(aItem.Name))
            { 
                iName.text = aItem.Name; 
            }
            else
            {
                iName.text = CommonData.GetGoodsTemplate(aItem.TemplateID[0]).Name;
            }
            if (!string.IsNullOrEmpty(aItem.Info))
            {
                iInfo.text = aItem.Info; 
            }
            else
            {
                iInfo.text = CommonData.GetGoodsTemplate(aItem.TemplateID[0]).Info;
            }
            if (!string.IsNullOrEmpty(aItem.Icon))
            { 
                iIcon.spriteName = aItem.Icon; 
            }
            else
            {
                iIcon.spriteName = CommonData.GetGoodsTemplate(aItem.TemplateID[0]).Icon;
            }

        }
        else
        {
            iName.text = aItem.Name;
            iInfo.text = aItem.Info;
            iIcon.spriteName = aItem.Icon;
        }
        // Ownership is looked up by the first template ID only, so TemplateID needs at least one
        // entry for every shop type, not just Item.
        int have=CommonData.GetMyPacket().OwnCount(aItem.TemplateID[0]);
        if (have > 0)
        {

            // Owned and re-buyable items show the localized prefix followed by the count, e.g.
            // owning 3 shows that text then "3". Owned items that can't be re-bought get a
            // disabled buy button and no count.
            if (aItem.BuyRepeate)
            {
                NGUITools.SetActive(iHaveCount.gameObject, true);
                iHaveCount.text = ConstData.GetLocalString(42) + have;

            }
            else
            {
                iButtonBuy.isEnabled = false;
                NGUITools.SetActive(iHaveCount.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(iHaveCount.gameObject, false);
        }

      

        //龙蛋 礼包 充值中都不需要已经拥有的标识
        if (aType == UIStartShop.ShopType.Egg || aType == UIStartShop.ShopType.Pack || aType == UIStartShop.ShopType.Charge)
        {
            // This runs after the ownership branch, so for Egg, Pack and Charge rows it hides any
            // count label shown above.
            NGUITools.SetActive(iHaveCount.gameObject, false);
        }
        //商品标签处理（1.原价存在则是简 2.热卖 3.推荐则是简 4.否则不显示
        if (aItem.OPrice > 0)
        {
            // An original price above zero takes priority over the hot and recommended flags. The
            // "jian" sprite is used both for a discount and for a recommendation.
            iMark.spriteName = "icon_shop_jian";
        }
        else if (aItem.HotMark)
        {
            iMark.spriteName = "icon_shop_re";
        }
        else if (aItem.RecomMark)
        {
            iMark.spriteName = "icon_shop_jian";
        }
        else
        {
            // When no tag applies, the mark object is hidden instead of getting a sprite.
            NGUITools.SetActive(iMark.gameObject, false);
        }
    }
}
