/*
 * Fills one dragon row of the zoo list from a Dragon. Locked dragons show the plain template name
 * and a localized level text, and the info label is hidden. Unlocked dragons show the name wrapped
 * in an NGUI colour tag for their rate and a "level/max" text. They show a "currently carried"
 * label only when their UUID equals CommonData.CurrDragon.
 */
using UnityEngine;

public class ListItemZooDragon : MonoBehaviour
{
    public int UUID;
    public UISprite Sex;
    public UILabel Name;
    public UILabel Info;
    public UILabel Level;
    public UISprite BG;
    public UISprite IconBG;
    public GameObject IconButton;
    public UISprite Dead;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
    public void SetValue(Dragon aDragon)
    {
        UUID = aDragon.UUID;
        // The icon sprite name is built from the template ID, e.g. template 3 gives
        // "dragon_icon_3".
        IconButton.GetComponentInChildren<UISprite>().spriteName = "dragon_icon_" + aDragon.DT.ID;//图片
        if (aDragon.IsLock)//等级信息分
        {
            Name.text = aDragon.DT.Name;
            Level.text = ConstData.GetLocalNewString(15);          
            NGUITools.SetActive(Info.gameObject, false);
        }
        else
        {
            // "[colour]...[-]" is NGUI inline colour markup; RateColor is indexed by the dragon's
            // RateID.
            Name.text = "["+ConstData.RateColor[aDragon.RateID]+"]"+ aDragon.DT.Name +"[-]";
            // The maximum level comes from the template's rate entry at this dragon's RateID.
            Level.text = aDragon.Level + "/" + aDragon.DT.Rate[aDragon.RateID].MaxLevel + ConstData.GetLocalNewString(16);
            if (aDragon.UUID == CommonData.CurrDragon)
            {
                Info.text = ConstData.GetLocalNewString(17);//当前携带
            }
            else
            {
                NGUITools.SetActive(Info.gameObject, false);
            }
        }
    }
}
