/*
 * Shows one skill row for the template ID held in TID. SetByLevel looks up the player's skill,
 * registering it first at level -1 if it is missing. It then writes the name, icon, info with a
 * per-level percentage, a "Lv." label and a progress bar, all based on the next level (Level + 1).
 */
using UnityEngine;

public class ListItemSkill : MonoBehaviour
{
    public int TID;
    public UILabel iName;
    public UILabel iInfo;
    public UISprite[] iLevel;
    public GameObject iPrice;
    public UISprite iButtonBg;
    public GameObject iButtnBuy;
    public UILabel iLevelMax;
    public UISlider LevelProgress;
    public UISprite iIcon;
    private int iLvPrice;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetByLevel()
    {
        Skill aSkill = CommonData.GetSkillByTemplate(TID);
        if (aSkill == null)
        {
            // A missing skill is added at level -1, so the row below shows it as "Lv.0" with an
            // info percentage of Info_more times 0.
            CommonData.AddSkill(TID, -1);
            aSkill = CommonData.GetSkillByTemplate(TID);
        }
        iName.text = aSkill.ST.Name;        
        iIcon.spriteName = aSkill.ST.icon;
        iInfo.text = aSkill.ST.Info + aSkill.ST.Info_more*(aSkill.Level+1) + "%";
        iLevelMax.text = "Lv." + (aSkill.Level + 1);
        // Progress is (Level + 1) over the number of level prices, e.g. level 1 with 5 prices
        // gives 2 / 5 = 0.4. The float cast keeps the division from truncating to 0.
        LevelProgress.sliderValue = (float)(aSkill.Level + 1) / aSkill.ST.LevelPrice.Length;
    }
    public int GetLvPrice() { return iLvPrice; }
}
