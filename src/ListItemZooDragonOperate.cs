/*
 * Fills a selectable dragon row with its icon, rate-coloured name and rate info, generation text,
 * sex sprite, level and dead marker. The rate index is derived from the dragon's Rate through its
 * template. The generation text is built in steps: the generation name, a localized suffix for
 * variant dragons, then a mature or immature suffix.
 */
using UnityEngine;

public class ListItemZooDragonOperate : MonoBehaviour
{
    public int UUID;
    public UISprite Icon;
    public UISprite Sex;
    public UILabel Name;
    public UILabel Info;
    public UILabel Generation;
    public UISprite Dead;
    public UILabel Level;
    public UICheckbox Select;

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
        Icon.spriteName = "dragon_icon_" + aDragon.DT.ID;

        // The same index colours both the name and the rate info.
        int aRateID = aDragon.DT.GetRateID(aDragon.Rate);

        Name.text = "[" + ConstData.RateColor[aRateID] + "]" + aDragon.DT.Name + "[-]";
        Info.text = "[" + ConstData.RateColor[aRateID] + "]" + aDragon.DT.GetRateInfo(aDragon.Rate) + "[-]";
        Generation.text = string.Empty;
        if (aDragon.IsVariation)
        {
            Generation.text = ConstData.DragonGeneration[aDragon.Generation] + ConstData.GetLocalString(63);
        }
        else
        {
            Generation.text = ConstData.DragonGeneration[aDragon.Generation];
        }
        // IsMature decides this suffix and, further down, whether the level label is shown.
        if (aDragon.IsMature()) { Generation.text += ConstData.GetLocalString(64); }
        else { Generation.text += ConstData.GetLocalString(65); }
        
        // Sex 0 selects the male icon; any other value selects the female icon.
        if (aDragon.Sex == 0) { Sex.spriteName = "ui_icon_male"; }
        else { Sex.spriteName = "ui_icon_female"; }
        // Immature dragons get no level; their label object is hidden instead.
        if (aDragon.IsMature())
        {
            Level.text = "Lv." + aDragon.Level;
        }
        else
        {
            NGUITools.SetActive(Level.gameObject, false);
        }
        // The dead marker is set explicitly both ways, so a reused row never keeps an earlier
        // dragon's state.
        if (aDragon.IsHungerToDeath)
        {
            NGUITools.SetActive(Dead.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(Dead.gameObject, false);
        }
    }
}
