/*
 * Runs the in-game pause panel. SetPauseUI fills in the title, a random tip and a 3D preview of
 * the current rider and dragon, and disables replay and home during the riding tutorial. Resuming
 * hides the panel, asks the controller to resume after iResumeTime seconds and shows a countdown,
 * which Update refreshes each frame until the remaining time reaches zero. Replay and home first
 * open a confirmation popup whose buttons call ReplayOK, BackHomeOK or Cancel on this object by
 * name.
 */
using UnityEngine;


public class UIGamePause : MonoBehaviour 
{
    public GameObject iPause;
    public GameObject iPauseResume;

	public UILabel iTips;
	public UILabel iTitle;
	public UIButton iBtnReplay;
	public UIButton iBtnHome;

    public GameObject iUIDragon;
    private GameObject iUIRole;
    private GameObject tUID;

    /// <summary>
    /// The delay in seconds passed to Resume; it is static, so every pause panel shares it.
    /// </summary>
    public static float iResumeTime = 3f;

    void Start()
    {

    }

    void Update()
    {
        if (iPauseResume.activeSelf)
        {
            float t = GameController.Controller().GetResumeTime();
            // Shows the whole seconds left, rounded up, e.g. 2.4 shows 3 and 0.3 shows 1.
            iPauseResume.GetComponentInChildren<UILabel>().text = (((int)t) + 1) + string.Empty;
            // The countdown hides once the remaining time reaches zero or goes below it.
            if(t <= 0)
            {
                NGUITools.SetActive(iPauseResume, false);
            }
        }
    }

    public void GameResume()
    {
        NGUITools.SetActive(iPause, false);
        GameController.Controller().Resume(iResumeTime);
        NGUITools.SetActive(iPauseResume, true);
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
        GameController.Controller().PlayEffect(1);
    }

	void GameReplay()
	{
        GameController.Controller().Pop.Pop(string.Empty, ConstData.GetLocalString(113), "ReplayOK", "Cancel", this.gameObject, false);
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
    }
	
    void ReplayOK()
    {
        GameController.Controller().Replay();
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
    }

    void Cancel()
    {
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
    }

    void GameBackHome()
    {
        GameController.Controller().Pop.Pop(string.Empty, ConstData.GetLocalString(115), "BackHomeOK", "Cancel", this.gameObject, false);
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
    }

    void BackHomeOK()
    {
        GameController.Controller().ToHome();
        GameController.Controller().PlayeEffect(GameController.Controller().iMusicEMAC[1]);
    }

    public void SetPauseUI()
    {
        iTitle.text = ConstData.GetLocalString(16);
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1
        // and the tips array must not be empty.
        int rand = Random.Range(0, ConstData.iPauseTips.Length);
        iTips.text = ConstData.iPauseTips[rand];

        if (CommonData.RideTeach)
        {
            iBtnReplay.isEnabled = false;
            iBtnHome.isEnabled = false;
        }
        else
        {
            iBtnReplay.isEnabled = true;
            iBtnHome.isEnabled = true;
        }


        // The previous dragon preview is destroyed so that reopening the panel does not stack
        // models.
        if (tUID != null)
        {
            Destroy(tUID);
        }
        if (CommonData.CurrDragon >= 0)
        {
           Dragon tmpDT = CommonData.myZoo.GetDragon(CommonData.CurrDragon);
           tUID = (GameObject)Instantiate(GameController.Controller().DragonPrefab[tmpDT.DT.ID], new Vector3(0, 0, 0), Quaternion.identity);
           tUID.transform.parent = iUIDragon.transform;
           // Moves the model and all its children onto iUIDragon's layer so it is drawn with the
           // panel.
           NGUITools.SetLayer(tUID, iUIDragon.layer);
           tUID.transform.localScale = new Vector3(1, 1, 1);
           tUID.transform.localPosition = new Vector3(0, 0, 0);
           tUID.transform.localRotation = Quaternion.identity;
           StartCoroutine(GameController.Controller().PlayAnimation(tUID.animation, "Run0", true, null));
         }
         else
         {
           tUID = null;
         }

        // The rider is created once and reused; later calls only move it and restart its
        // animation.
        if (iUIRole == null)
        {
            iUIRole = (GameObject)Instantiate(GameController.Controller().HumanPrefab[CommonData.CurrHuman], new Vector3(0, 0, 0), Quaternion.identity);
            iUIRole.transform.parent = iUIDragon.transform;
            iUIRole.transform.localScale = new Vector3(1, 1, 1);
            NGUITools.SetLayer(iUIRole, iUIDragon.layer);
         }
         if (tUID != null)
         {
            // With a dragon, the rider is seated on the dragon's daibiaoren child, lifted 0.2 on
            // z, turned 90 degrees on x and set to play Ride.
            iUIRole.transform.parent = CommonData.FindInChild(tUID, "daibiaoren");
            iUIRole.transform.localPosition = new Vector3(0, 0, -0.2f);
            iUIRole.transform.localEulerAngles = new Vector3(90, 0, 0);

            iUIRole.animation.Play("Ride");
            StartCoroutine(GameController.Controller().PlayAnimation(iUIRole.animation, "Ride", true, null));
         }
         else
         {
            // Without a dragon, the rider stands at the preview origin, turned 20 degrees, and
            // plays Run0.
            iUIRole.transform.localPosition = new Vector3(0, 0, 0);
            iUIRole.transform.localEulerAngles = new Vector3(0, 20, 0);
            iUIRole.animation.Play("Run0");
            StartCoroutine(GameController.Controller().PlayAnimation(iUIRole.animation, "Run0", true, null));
         }
    }
}
