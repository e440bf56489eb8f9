using UnityEngine;

/// <summary>
/// Base of the list screens. SetList lays the rows under iList out in a grid, Init keeps the panel
/// the list controls and the panel to go back to, and the screen's own Refresh builds the rows.
/// </summary>
public class AbsListViewUI : MonoBehaviour
{
    public GameObject iList;
    public GameObject iListCamera;

    protected GameObject mControll;
    protected GameObject mPrev;
    private UIGrid mGrid;
    private int mRowCount;
    private bool mHasListPos;
    private Vector3 mListPos;

    public virtual void Init(GameObject aControll, GameObject aPrev)
    {
        mControll = aControll;
        mPrev = aPrev;
        KeepListPos();
    }

    public virtual void Init(GameObject aControll)
    {
        mControll = aControll;
        mPrev = null;
        KeepListPos();
    }

    public virtual void Refresh()
    {
    }

    public virtual void Recovery()
    {
        Refresh();
        ResetListPos();
    }

    /// <summary>
    /// Hides the panel the list controls and shows the one it was opened from, if any.
    /// </summary>
    public virtual void Close()
    {
        if (mControll != null)
        {
            NGUITools.SetActive(mControll, false);
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
        if (mPrev != null)
        {
            NGUITools.SetActive(mPrev, true);
        }
    }

    /// <summary>
    /// A horizontal list puts aCount rows side by side on one line (the callers pass the number of
    /// rows they build); a vertical list runs down one column.
    /// </summary>
    public void SetList(int aCount, UIGrid.Arrangement aArrangement)
    {
        KeepListPos();
        mGrid = iList.GetComponent<UIGrid>();
        if (mGrid == null)
        {
            mGrid = iList.AddComponent<UIGrid>();
        }
        mGrid.arrangement = aArrangement;
        if (aArrangement == UIGrid.Arrangement.Horizontal)
        {
            mGrid.maxPerLine = aCount;
        }
        else
        {
            mGrid.maxPerLine = 0;
        }
        mGrid.Reposition();
    }

    /// <summary>
    /// Scrolls the list back to where its camera stood when the list was first set, and lays the
    /// rows out again.
    /// </summary>
    public void ResetListPos()
    {
        KeepListPos();
        iListCamera.transform.localPosition = mListPos;
        if (mGrid != null)
        {
            mGrid.Reposition();
        }
    }

    /// <summary>
    /// Rows the screen has just built still carry their prefab's clone name: they are named Row0,
    /// Row1, ... in the order they were added. Whenever the rows change the grid lays them out again;
    /// rows a Refresh destroyed stay under iList until the end of that frame, so the layout is
    /// redone the frame after, when only the new rows are left. A screen that rebuilt its rows twice
    /// in one frame leaves the second set numbered after the first: the frame after, once the first
    /// set is gone, the rows are numbered again from Row0.
    /// </summary>
    void LateUpdate()
    {
        bool tChanged = iList.transform.childCount != mRowCount;
        mRowCount = iList.transform.childCount;
        int tNew = 0;
        foreach (Transform tRow in iList.transform)
        {
            if (tRow.name.EndsWith("(Clone)"))
            {
                tRow.name = "Row" + tNew;
                tNew++;
                tChanged = true;
            }
        }
        if (tChanged && tNew == 0)
        {
            int tIndex = 0;
            foreach (Transform tRow in iList.transform)
            {
                if (tRow.name.StartsWith("Row"))
                {
                    tRow.name = "Row" + tIndex;
                    tIndex++;
                }
            }
        }
        if (tChanged && mGrid != null)
        {
            mGrid.Reposition();
        }
    }

    private void KeepListPos()
    {
        if (!mHasListPos)
        {
            mListPos = iListCamera.transform.localPosition;
            mHasListPos = true;
        }
    }
}
