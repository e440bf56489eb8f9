/*
 * List view of every human template for the ride screen, working like the dragon list. Refresh
 * creates one row per template index i, pairing template i with HumanPrefab[i], so the prefab
 * array must follow template order. Each row's select button sends SelectHuman, with the row, to
 * the UIStartRide given through SetParent, so SetParent must come before Init.
 */
using UnityEngine;

public class UIStartRideHuman : AbsListViewUI
{
    public GameObject listItemRidePrefab;
    private UIStartRide parent;
	
    void Start()
    {
    } 

	void Update()
    {
    }

    //---------------------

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

    //-------------------------------------
    public override void Refresh()
    {
        foreach (Transform child in iList.transform)
        {
            Destroy(child.gameObject);
        }

        // Index i serves as both the template index and the prefab index; with zero templates the
        // list stays empty.
        for (int i = 0; i < CommonData.GetHumanTemplateCount(); i++)
        {
            GameObject cItem = CreatHumanItem(CommonData.GetHumanTemplate(i), StartController.Controller().HumanPrefab[i]);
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

    private GameObject CreatHumanItem(HumanTemplate aItem, GameObject aUIPrefab)
    {
        GameObject cItem = (GameObject)Instantiate(listItemRidePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        UIDraggableCamera iDCamera = iListCamera.GetComponent<UIDraggableCamera>();

        // Every UIDragCamera on the row shares the list's UIDraggableCamera, so dragging a row
        // scrolls the list.
        cItem.GetComponent<UIDragCamera>().draggableCamera = iDCamera;
        UIDragCamera[] aDCList = cItem.GetComponentsInChildren<UIDragCamera>();
        for (int i = 0; i < aDCList.Length; i++)
        {
            aDCList[i].draggableCamera = iDCamera;
        }

        ListItemRideHuman cScript = cItem.GetComponent<ListItemRideHuman>();
        cScript.SetItem(aItem, aUIPrefab, StartController.Controller().mNGUIOutLine);

        UIItemMessage iItemMessage = cScript.ButtonSel.GetComponent<UIItemMessage>();
        iItemMessage.target = parent.gameObject;
        iItemMessage.functionName = "SelectHuman";
        // UIStartRide.SelectHuman reads ListItemRideHuman.HumanTID from this row and stores it as
        // CurrHuman.
        iItemMessage.messageContent = cItem;

        return cItem;
    }
    
    public void SetParent(UIStartRide ride)
    {
        parent = ride;
    }
}
