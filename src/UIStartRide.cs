/*
 * Runs the ride selection screen: a list of humans, a list of mature dragons, and a 3D preview
 * under UIRunner of the chosen rider, mounted on the chosen dragon when there is one. List rows
 * send SelectHuman or SelectDragon to this object with the row as argument. Those handlers update
 * CommonData.CurrHuman or CurrDragon, rebuild the preview and save. ChangeHuman and ChangeDragon
 * both end in SetHuman, which places the rider according to whether a dragon model exists.
 */
using UnityEngine;

public class UIStartRide : MonoBehaviour
{
    public UIStartRideDragon UIDragon;
    public UIStartRideHuman UIHuman;

    public UILabel CurrH;
    public UILabel CurrHName;
    public UILabel CurrD;
    public UILabel CurrDName;

    public GameObject UIRunner;
    private GameObject iUIDragon;
    private GameObject iUIRole;

    void Start()
    {
    }
	
	void Update()
    {
	}

    public void InitUI()
    {                           
        CurrD.text = ConstData.GetLocalString(50);
        CurrH.text = ConstData.GetLocalString(51); 

        // SetParent must run before Init, because Init builds the rows and each row's button
        // targets parent.gameObject.
        UIHuman.SetParent(this);
        UIHuman.SetList(1, UIGrid.Arrangement.Vertical);
        UIHuman.Init(UIHuman.gameObject, null);

        UIDragon.SetParent(this);
        UIDragon.SetList(1, UIGrid.Arrangement.Vertical);
        UIDragon.Init(UIDragon.gameObject, null);

        // The human comes first because ChangeDragon ends in SetHuman, which needs iUIRole to
        // exist.
        ChangeHuman();
        ChangeDragon();

        // During the Ride tutorial the RideUse step is shown here, and SelectDragon advances it to
        // RideFinish.
        if(StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride)
        {
            StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.RideUse);
        }
    }

    private void ChangeDragon()
    {
        if(iUIDragon != null)
        {
            Destroy(iUIDragon);
        }
                
        if (CommonData.CurrDragon >= 0)
        {
            DragonTemplate aDT = CommonData.myZoo.GetDragon(CommonData.CurrDragon).DT;
            CurrDName.text = aDT.Name;
            // The dragon's Rate is mapped through GetRateID to an index into ConstData.RateColor,
            // which colours the name.
            int aColorRate = aDT.GetRateID(CommonData.myZoo.GetDragon(CommonData.CurrDragon).Rate);
            CurrDName.color = NGUITools.ParseColor(ConstData.RateColor[aColorRate], 0);

            iUIDragon = (GameObject)Instantiate(StartController.Controller().DragonPrefab[aDT.ID], new Vector3(0f, 0f, 0f), Quaternion.identity);
            SetMaterial(iUIDragon);

            iUIDragon.transform.parent = UIRunner.transform;
            iUIDragon.transform.localPosition = new Vector3(0, -0.8f, 0);
            iUIDragon.transform.localEulerAngles = new Vector3(0, 90, 0);
            iUIDragon.transform.localScale = new Vector3(1, 1, 1);
            NGUITools.SetLayer(iUIDragon, UIRunner.layer);
        }
        else
        {
            // With no dragon chosen, the name is blanked and SetHuman below puts the rider back
            // directly under UIRunner.
            iUIDragon = null;
            CurrDName.text = string.Empty;
        }

        SetHuman();
    }

    private void ChangeHuman()
    {
        CurrHName.text = CommonData.GetHumanTemplate(CommonData.CurrHuman).Name;

        if(iUIRole != null)
        {
            Destroy(iUIRole);
        }

        iUIRole = (GameObject)Instantiate(StartController.Controller().HumanPrefab[CommonData.CurrHuman], new Vector3(0f, 0f, 0f), Quaternion.identity);
        iUIRole.transform.parent = UIRunner.transform;
        iUIRole.transform.localScale = new Vector3(1, 1, 1);
        SetMaterial(iUIRole);
        SetHuman();
       
        NGUITools.SetLayer(iUIRole, UIRunner.layer);
    }

    private void SetHuman()
    {
        // With a dragon, UIRunner turns 30 degrees and the rider sits on the dragon's "daibiaoren"
        // child playing Ride. Otherwise UIRunner turns 125 degrees and the rider stands 0.8 below
        // its origin playing Run0.
        if (iUIDragon != null)
        {
            UIRunner.transform.localRotation = Quaternion.Euler(new Vector3(0, 30, 0));
            iUIRole.transform.parent = CommonData.FindInChild(iUIDragon, "daibiaoren");
            iUIRole.transform.localPosition = new Vector3(0f, 0f, -0.2f);
            iUIRole.transform.localEulerAngles = new Vector3(90, 0, 0);

            iUIRole.animation.Play("Ride");
        }
        else
        {
            UIRunner.transform.localRotation = Quaternion.Euler(new Vector3(0, 125, 0));
            iUIRole.transform.parent = UIRunner.transform;
            iUIRole.transform.localPosition = new Vector3(0f, -0.8f, 0f);
            iUIRole.transform.localEulerAngles = new Vector3(0, 20, 0);

            iUIRole.animation.Play("Run0");
        }
    }

    private void SetMaterial(GameObject aUI)
    {
        // Renderer.materials returns a copy of the array, so the last slot is replaced with the
        // outline material and the array is assigned back. Example: [body, extra] becomes [body,
        // mNGUIOutLine].
        SkinnedMeshRenderer[] OList = aUI.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int k = 0; k < OList.Length; k++)
        {
            Material[] aList = OList[k].GetComponentInChildren<SkinnedMeshRenderer>().materials;
            aList[aList.Length - 1] = StartController.Controller().mNGUIOutLine;
            OList[k].GetComponentInChildren<SkinnedMeshRenderer>().materials = aList;
        }
    }

    public void SelectHuman(GameObject aUI)
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        // HumanTID becomes CurrHuman directly, and ChangeHuman then uses it to index both the
        // human templates and HumanPrefab.
        int aID = aUI.GetComponent<ListItemRideHuman>().HumanTID;
        CommonData.CurrHuman = aID;
        ChangeHuman();

        CommonData.Save(true, false, null);
    }

    public void SelectDragon(GameObject aUI)
    {
        StartController.Controller().PlayEffect(StartController.MusicEffects.ButtonEffect_1);
        int aID = aUI.GetComponent<ListItemRideDragon>().UUID;
        // Tapping a different dragon selects it and, during the Ride tutorial, shows RideFinish.
        // Tapping the current dragon again sets CurrDragon to -1, so the rider dismounts.
        if (CommonData.CurrDragon != aID)
        {
            CommonData.CurrDragon = aID;

            if (StartController.Controller().IsTeaching() && StartController.Controller().iTeaching.Type == TeachingTemplate.TeachingType.Ride)
            {
                StartController.Controller().iUI.iUITeach.ShowTeachUI(StartController.Controller().iTeaching, UIStartTeach.TeachUI.RideFinish);
            }
        }
        else if (CommonData.CurrDragon == aID)
        {
            CommonData.CurrDragon = -1;
        }
        ChangeDragon();
        // The dragon list is rebuilt, and its UITable is asked to reposition so the new rows are
        // laid out.
        UIDragon.Refresh();
        UIDragon.iList.GetComponent<UITable>().repositionNow = true;                 

        CommonData.Save(true, false, null);
    }
}
