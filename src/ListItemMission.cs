using UnityEngine;

/// <summary>
/// One row of the mission or achievement list: name, goal, reward and how far the player is. A row
/// in the finished list is shown full and marked done.
/// </summary>
public class ListItemMission : MonoBehaviour
{
    public UILabel iName;
    public UILabel iInfo;
    public UISprite iIcon;
    public UILabel iReward;
    public UISlider iProgress;
    public UILabel iProgressText;
    public GameObject iFinish;

    public void SetMission(MissionTemplate aMission)
    {
        SetValue(aMission, System.Array.IndexOf(CommonData.GetMyMissionManager().FinishedMission(), aMission.ID) >= 0);
    }

    public void SetAchive(MissionTemplate aAchieve)
    {
        SetValue(aAchieve, System.Array.IndexOf(CommonData.GetMyMissionManager().FinishedAchievement(), aAchieve.ID) >= 0);
    }

    private void SetValue(MissionTemplate aMission, bool aIsFinished)
    {
        iName.text = aMission.Name;
        iInfo.text = aMission.Info;
        iIcon.spriteName = aMission.Icon;

        // The reward is listed as "name xcount" for each shop item, as the reward pop-up pairs them.
        string tReward = string.Empty;
        if (aMission.myReward != null)
        {
            for (int i = 0; i < aMission.myReward.SIID.Length; i++)
            {
                ShopItem tItem = CommonData.myShop.GetItems(aMission.myReward.SIID[i]);
                if (i > 0)
                {
                    tReward += " ";
                }
                string tName = tItem.Name;
                if (string.IsNullOrEmpty(tName))
                {
                    tName = CommonData.GetGoodsTemplate(tItem.TemplateID[0]).Name;
                }
                tReward += tName + " x" + aMission.myReward.Count[i];
            }
        }
        iReward.text = tReward;

        // Progress reads the main goal against the player's totals; it is not clamped there and is
        // NaN for a goal count of 0.
        float tProgress = 1f;
        if (!aIsFinished)
        {
            tProgress = aMission.GetProgress(CommonData.AllSta());
            if (!(tProgress > 0f))
            {
                tProgress = 0f;
            }
            else if (tProgress > 1f)
            {
                tProgress = 1f;
            }
        }
        iProgress.sliderValue = tProgress;
        iProgressText.text = (int)(tProgress * 100) + "%";
        NGUITools.SetActive(iFinish, aIsFinished);
    }
}
