using UnityEngine;

/// <summary>
/// A dragon walking about the zoo. UIZoo adds it with the SimpleAI agents and its own path grid
/// (iZooPath); the dragon wanders from one free cell of that grid to another, pausing at each, until
/// it is stopped or dies.
/// </summary>
public class UIDragon : MonoBehaviour
{
    public enum DragonState
    {
        Idle,
        Move,
        Death,
    }

    // Set by UIZoo when it makes the dragon, never by the scene.
    [System.NonSerialized]
    public GameObject iZooPath;
    private DragonState mState = DragonState.Idle;
    private bool mIsMove;
    private bool mHasTarget;
    private float mWait;
    // Seconds a dragon stands at a cell before it walks on.
    private const float PAUSE = 2f;

    void Update()
    {
        if (!mIsMove || mHasTarget || mState == DragonState.Death)
        {
            return;
        }
        mWait -= Time.deltaTime;
        if (mWait <= 0f)
        {
            MoveToRandom();
        }
    }

    /// <summary>
    /// Sent by the navigation agent when the dragon has reached its cell: it stands a pause there.
    /// </summary>
    void OnNavigationRequestSucceeded()
    {
        mHasTarget = false;
        mWait = PAUSE;
        SetState(DragonState.Idle);
    }

    /// <summary>
    /// Places the dragon at aPos turned to aRot. With aIsMove it wanders from there; a new dragon
    /// (aIsNew) first stands one pause to be seen, one shown again walks on at once. A dragon that
    /// starved stays where it is, dead.
    /// </summary>
    public void SetData(Dragon aD, bool aIsMove, Vector3 aPos, Vector3 aRot, bool aIsNew)
    {
        mIsMove = aIsMove;
        mHasTarget = false;
        transform.position = aPos;
        transform.eulerAngles = aRot;
        if (aD.IsHungerToDeath)
        {
            SetState(DragonState.Death);
            return;
        }
        SetState(DragonState.Idle);
        if (aIsNew)
        {
            mWait = PAUSE;
        }
        else
        {
            mWait = 0f;
        }
    }

    /// <summary>
    /// A random cell of the zoo grid that no obstacle blocks, as (column, row).
    /// </summary>
    public Vector2 RandomPos()
    {
        PathGridComponent tGrid = iZooPath.GetComponent<PathGridComponent>();
        int tColumns = tGrid.PathGrid.NumberOfColumns;
        int tRows = tGrid.PathGrid.NumberOfRows;
        int tCount = tColumns * tRows;
        int tStart = Random.Range(0, tCount);
        // Walks the cells from a random start so a free cell is found if there is one.
        for (int i = 0; i < tCount; i++)
        {
            int tCell = (tStart + i) % tCount;
            int tColumn = tCell % tColumns;
            int tRow = tCell / tColumns;
            if (!tGrid.PathGrid.IsBlocked(tColumn, tRow))
            {
                return new Vector2(tColumn, tRow);
            }
        }
        return new Vector2(tStart % tColumns, tStart / tColumns);
    }

    public void StopMove()
    {
        mHasTarget = false;
        GetComponent<NavigationAgentComponent>().CancelActiveRequest();
        if (mState == DragonState.Move)
        {
            SetState(DragonState.Idle);
        }
    }

    public void SetState(DragonState aState)
    {
        mState = aState;
        if (aState == DragonState.Death)
        {
            mIsMove = false;
            mHasTarget = false;
            GetComponent<NavigationAgentComponent>().CancelActiveRequest();
            animation.CrossFade("Death");
        }
        else if (aState == DragonState.Move)
        {
            animation.CrossFade("Move");
        }
    }

    /// <summary>
    /// Hands the centre of a random free cell to the navigation agent, which walks the dragon there.
    /// </summary>
    private void MoveToRandom()
    {
        PathGridComponent tGrid = iZooPath.GetComponent<PathGridComponent>();
        Vector2 tPos = RandomPos();
        // The cell centre, as UIZoo places the dragon.
        Vector3 tTarget = tGrid.PathGrid.GetCellPosition(tGrid.PathGrid.GetCellIndex((int)tPos.x, (int)tPos.y))
                          + new Vector3(tGrid.PathGrid.CellSize / 2, 0, tGrid.PathGrid.CellSize / 2);
        mHasTarget = true;
        GetComponent<NavigationAgentComponent>().MoveToPosition(tTarget, 0f);
        SetState(DragonState.Move);
    }
}
