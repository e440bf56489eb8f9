/*
 * List view of the player's mature dragons for the ride screen. Refresh destroys existing rows and
 * creates one per dragon from CommonData.myZoo.GetMatureDragon(), pairing each with the
 * DragonPrefab entry for its template ID. Each row's select button sends SelectDragon to the
 * UIStartRide set through SetParent, passing the row, so SetParent must be called before Init.
 * Close also removes the rows and resets the scroll position.
 */
using UnityEngine;

public class UIStartRideDragon : AbsListViewUI
{
    public GameObject listItemRidePrefab;
    private UIStartRide parent;

    void Start()
    {
    }

    void Update()
    {
    }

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

    //---------------------

    public override void Refresh()
    {
        foreach (Transform child in iList.transform)
        {
            Destroy(child.gameObject);
        }

        Dragon[] aList = CommonData.myZoo.GetMatureDragon();

        for (int i = 0; i < aList.Length; i++)
        {
            // The preview prefab is chosen by template ID, so dragons of the same kind share one
            // prefab.
            GameObject cItem = CreatDragonItem(aList[i], StartController.Controller().DragonPrefab[aList[i].DT.ID]);
            cItem.transform.parent = iList.transform;
            cItem.transform.localPosition = new Vector3(0, 0, 0);
            cItem.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public override void Recovery()
    {
        Refresh();
        ResetListPos();
    }

    private GameObject CreatDragonItem(Dragon aItem, GameObject aUIPrefab)
    {
        GameObject cItem = (GameObject)Instantiate(listItemRidePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        UIDraggableCamera iDCamera = iListCamera.GetComponent<UIDraggableCamera>();

        // The row and its UIDragCamera children get the list's UIDraggableCamera, so dragging on a
        // row scrolls the list.
        cItem.GetComponent<UIDragCamera>().draggableCamera = iDCamera;
        UIDragCamera[] aDCList = cItem.GetComponentsInChildren<UIDragCamera>();
        for (int i = 0; i < aDCList.Length; i++)
        {
            aDCList[i].draggableCamera = iDCamera;
        }

        ListItemRideDragon cScript = cItem.GetComponent<ListItemRideDragon>();
        cScript.SetItem(aItem, aUIPrefab, StartController.Controller().mNGUIOutLine);

        UIItemMessage iItemMessage = cScript.ButtonSel.GetComponent<UIItemMessage>();
        iItemMessage.target = parent.gameObject;
        iItemMessage.functionName = "SelectDragon";
        // UIStartRide.SelectDragon reads ListItemRideDragon.UUID from this row to know which
        // dragon was tapped.
        iItemMessage.messageContent = cItem;

        return cItem;
    }

    public void SetParent(UIStartRide ride)
    {
        parent = ride;
    }

    public override void Close()
    {
        base.Close();

        // Rows are removed and the scroll reset only when iList is assigned.
        if (iList != null)
        {
            foreach (Transform child in iList.transform)
            {
                if (child.gameObject != null)
                {
                    Destroy(child.gameObject);
                }
            }
         
            ResetListPos();
        }
    }
}
