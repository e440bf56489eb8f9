using UnityEngine;

/// <summary>
/// An obstacle on the track. The runner reacts to it by brickType (Runner.OnTriggerEnter): a rush
/// or a shield breaks it; otherwise the man-eating flower eats the runner, the big-mouth flower
/// binds him, the totem and the stone shake and leave a buff, and the wing dragon blocks the view.
/// iBTL holds the brick's template: BA[0] is the penalty of a hit, BA[1] the bonus of breaking it.
/// </summary>
public class Brick : MonoBehaviour
{
    /// <summary>
    /// The value is the pool slot plus one (GameController.iBrickPrbs) and the index of the brick
    /// statistics. YILONG is the one brick placed over gaps (PathFactory.MakeBrickObj).
    /// </summary>
    public enum BRICK_TYPE
    {
        EMPTY,
        SHIRENHUA,
        DAZUIHUA,
        TUTENG,
        SHIKUAI,
        ZHANGAI,
        YILONG
    }

    public BRICK_TYPE brickType;

    public BrickTemplate iBTL;

    /// <summary>
    /// Readies a brick taken from the pool: its template, its colliders and its idle pose.
    /// </summary>
    public void Set()
    {
        iBTL = CommonData.GetBrickTemplate((int)brickType);
        SetCollider(true);
        PlayAnimation("Idle");
    }

    /// <summary>
    /// The big-mouth flower closes on the runner (true) or lets him go (false).
    /// </summary>
    public void Bind(bool aBind)
    {
        if (aBind)
        {
            PlayAnimation("Bind");
        }
        else
        {
            PlayAnimation("Idle");
        }
    }

    /// <summary>
    /// Broken by a rush, a shield or a crash: the runner's break effect plays where the brick
    /// stood and the brick is gone from the track (GameController drops inactive bricks).
    /// </summary>
    public void Break()
    {
        SetCollider(false);
        Runner aRunner = GameController.Controller().GetPlayer();
        if (aRunner != null)
        {
            GameController.PlayParticle(aRunner.iUIBreakEffect, transform.position);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The wing dragon leaves the track when the runner takes off on it.
    /// </summary>
    public void Disappear()
    {
        SetCollider(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The man-eating flower swallows the runner and stays where it is.
    /// </summary>
    public void Eat()
    {
        SetCollider(false);
        PlayAnimation("Eat");
    }

    /// <summary>
    /// Shakes the brick after a hit, harder the faster the runner ran into it.
    /// </summary>
    public void Shake(int aSpeed)
    {
        float aAmount = aSpeed * 0.02f;
        iTween.ShakePosition(gameObject, iTween.Hash(
            "amount", new Vector3(aAmount, aAmount, 0),
            "time", 0.5f));
    }

    /// <summary>
    /// Turns the colliders of the brick and its parts on or off; a brick that was hit once does
    /// not hit again.
    /// </summary>
    public void SetCollider(bool aEnabled)
    {
        Collider[] aColliders = GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < aColliders.Length; i++)
        {
            aColliders[i].enabled = aEnabled;
        }
    }

    private void PlayAnimation(string aName)
    {
        Animation aA = animation;
        if (aA != null && aA.GetClip(aName) != null)
        {
            aA.Play(aName);
        }
    }
}
