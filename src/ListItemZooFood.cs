/*
 * Holds the widgets of one food row. SetPrice picks the shell icon for cash-priced items and the
 * coin icon otherwise, then writes the formatted price into the price object's child label.
 */
using UnityEngine;

public class ListItemZooFood : MonoBehaviour
{
    public int ID;
    public UILabel iName;
    public UILabel iInfo;
    public GameObject iPrice;
    public GameObject iButtnBuy;
    public UISprite iBG;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPrice(ShopItem aItem)
    {
        if (aItem.IsCash)
        { iPrice.GetComponentInChildren<UISprite>().spriteName = "icon_shell"; }
        else
        { iPrice.GetComponentInChildren<UISprite>().spriteName = "icon_coin"; }
        // GetComponentInChildren returns the first match, so iPrice is expected to hold one sprite
        // and one label.
        iPrice.GetComponentInChildren<UILabel>().text = CommonData.GetFormatNum(aItem.Price);
    }

}
