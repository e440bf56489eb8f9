/*
 * List view of leaderboard rows, built on AbsListViewUI. SetRankList stores an array of
 * SinaSdk.Rank entries, and either Init overload runs the base setup followed by Refresh, which
 * destroys existing rows and creates one prefab row per entry. ClearList removes rows but keeps
 * the stored array, so Recovery can rebuild them and reset the scroll position.
 */
using UnityEngine;

public class UIStartRankList : AbsListViewUI
{
    public GameObject listItemRankPrefab;
    
    public int myRank;
    private SinaSdk.Rank[] iRankList;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    //------------------------------------------------------------------------

    public override void Init(GameObject aControll, GameObject aPrev)
    {
        base.Init(aControll, aPrev);

        Refresh();
    }

    public override void Init(GameObject aControll)
    {
        base.Init(aControll);

        Refresh();
    }

    //------------------------------------------------------------------------

    public override void Refresh()
    { 
        // Rows are rebuilt from scratch, so an empty array leaves the list empty.
        foreach (Transform child in iList.transform)
        {
            Destroy(child.gameObject);
        }
  
        for (int i = 0; i < iRankList.Length; i++)
        {
            GameObject tRankRow = CreatRankItem(iRankList[i]);
            tRankRow.transform.parent = iList.transform;
            tRankRow.transform.localPosition = new Vector3(0, 0, 0);
            tRankRow.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public override void Recovery()
    {
        Refresh();
        ResetListPos();
    }

    private GameObject CreatRankItem(SinaSdk.Rank rankItem)
    {
        GameObject tRankRow = (GameObject)Instantiate(listItemRankPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        // The row and every child with UIDragCamera get the list's UIDraggableCamera, so dragging
        // on a row scrolls the list.
        UIDraggableCamera iDCamera = iListCamera.GetComponent<UIDraggableCamera>();

        tRankRow.GetComponent<UIDragCamera>().draggableCamera = iDCamera;
        UIDragCamera[] aDCList = tRankRow.GetComponentsInChildren<UIDragCamera>();
        for (int i = 0; i < aDCList.Length; i++)
        {
            aDCList[i].draggableCamera = iDCamera;
        }

        ListItemRank iItemRank = tRankRow.GetComponent<ListItemRank>();
        iItemRank.SetRank(rankItem);

        UIItemMessage iItemMessage = iItemRank.Button.GetComponent<UIItemMessage>();
        iItemMessage.target = this.gameObject;
        iItemMessage.functionName = "Guanzhu";
        // The row itself is sent as the message content, which tells the receiver whose button was
        // pressed.
        iItemMessage.messageContent = tRankRow;

        return tRankRow;
    }

    //------------------------------------------------

    public void SetRankList(SinaSdk.Rank[] rList)
    {
        iRankList = rList;
    }

    public void ClearList()
    {
        foreach (Transform child in iList.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
