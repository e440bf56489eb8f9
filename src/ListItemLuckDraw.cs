using UnityEngine;

/// <summary>
/// One cell of the luck-draw wheel: the icon and count of the shop item it holds, drawn the way the
/// wheel's prize pop-up draws it.
/// </summary>
public class ListItemLuckDraw : MonoBehaviour
{
    public int index;
    public int ShopID;
    public UISprite iIcon;
    public UILabel iCount;

    public void SetValue()
    {
        ShopItem tItem = CommonData.myShop.GetItems(ShopID);
        if (!string.IsNullOrEmpty(tItem.Icon))
        {
            iIcon.spriteName = tItem.Icon;
        }
        else
        {
            // Items without their own icon use the icon of their first goods template.
            iIcon.spriteName = CommonData.GetGoodsTemplate(tItem.TemplateID[0]).Icon;
        }
        iCount.text = string.Empty + tItem.Count[0];
    }
}
