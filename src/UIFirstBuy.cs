using UnityEngine;

/// <summary>
/// The first-purchase pack panel: shows the pack (shop item ConstData.FBShopID) and pays for it
/// with real money through AliPay; AliPay calls StartUI.FirstBuySucess, which hides the panel.
/// </summary>
public class UIFirstBuy : MonoBehaviour
{
    public UILabel iName;
    public UILabel iInfo;
    public UILabel iPrice;

    public void SetUI()
    {
        ShopItem tItem = CommonData.myShop.GetItems(ConstData.FBShopID);
        iName.text = tItem.Name;
        iInfo.text = tItem.Info;
        iPrice.text = "￥" + CommonData.GetFormatNum(tItem.Price);
    }

    public void Buy()
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        AliPay.Pay(AliPay.PAY_TYPE.Shop, ConstData.FBShopID);
    }

    public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
