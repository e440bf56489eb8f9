using UnityEngine;

/// <summary>
/// A pick-up on the track. When the runner touches it (Runner.OnTriggerEnter counts it in
/// RoundStatistics.Item[itemType]) Buff applies the item template of its type: the attributes
/// (money for coins, dream points, energy, ...), a timed buffer when the template has a BuffTime,
/// and extra time in the timed challenge. Coins fly to the runner while his magnet is on.
/// </summary>
public class Item : MonoBehaviour
{
    /// <summary>
    /// The value is the pool slot plus one (GameController.iItemPrbs), the item template ID
    /// (CommonData.GetItemTemplate) and the index of the item statistics. Types 1-4 are the coins
    /// laid in rows; the round's DRAGON_FRAGMENT count is added to the egg fragments; the DREAM
    /// template's Dream value tops the dream gauge.
    /// </summary>
    public enum ITEM_TYPE
    {
        EMPTY,
        COPPER,
        SILVER,
        GOLD,
        DIAMONDS,
        X2MARK,
        DRAGON_FRAGMENT,
        DREAM,
        BRICK_EN_BUFF,
        MAGNET,
        SHIELD,
        BRICK_BURN_BUFF,
        BRICK_HEAVY_BUFF
    }

    public ITEM_TYPE itemType;

    private const float MAGNET_RANGE = 8f;
    private const float MAGNET_SPEED = 20f;

    private ItemTemplate mIT;

    /// <summary>
    /// Readies an item taken from the pool with the template of its type.
    /// </summary>
    public void Set()
    {
        mIT = CommonData.GetItemTemplate((int)itemType);
    }

    /// <summary>
    /// Gives the item to the runner and takes it off the track.
    /// </summary>
    public void Buff()
    {
        Runner aRunner = GameController.Controller().GetPlayer();
        if (mIT != null && aRunner != null)
        {
            if (mIT.BA != null)
            {
                aRunner.AddAttribute(mIT.BA, true);
            }
            if (mIT.BuffTime > 0)
            {
                aRunner.AddItemBuffer(new ItemBuffer(itemType, mIT.BuffTime));
            }
            // Only the timed challenge counts down, so only there does an item add time.
            if (mIT.ChallengeTime > 0 && CommonData.cType == 2)
            {
                GameController.Controller().AddChallengeTime(mIT.ChallengeTime);
            }
        }
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (itemType < ITEM_TYPE.COPPER || itemType > ITEM_TYPE.DIAMONDS)
        {
            return;
        }
        Runner aRunner = GameController.Controller().GetPlayer();
        if (aRunner == null || !aRunner.IsItemBuffer(ITEM_TYPE.MAGNET))
        {
            return;
        }
        Vector3 aTarget = aRunner.transform.position;
        if (Vector3.Distance(transform.position, aTarget) < MAGNET_RANGE)
        {
            transform.position = Vector3.MoveTowards(transform.position, aTarget, MAGNET_SPEED * Time.deltaTime);
        }
    }
}
