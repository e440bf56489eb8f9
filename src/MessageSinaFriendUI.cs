/*
 * Scrolls friend entries across the screen. ShowMessage takes the first inactive slot in iPicText
 * and writes the friend's name and score followed by "m". It attaches a fresh picture prefab whose
 * DownloadTextureUI gets the friend's profile image URL, then plays the slot's TweenPosition from
 * right to left at a random height. Entries are only shown when CommonData.mMessage is set and
 * CommonData.GameTeach is not. At the end of the tween, "CloseMessage" plus the slot index is
 * called on this object.
 */
using UnityEngine;

public class MessageSinaFriendUI : MonoBehaviour {
    public GameObject[] iPicText;
    public GameObject iPicPrefab;
    GameObject[] iPicLoad;
	// Use this for initialization
	void Start () {
        // One picture reference per slot, indexed like iPicText. Start must have run before
        // ShowMessage stores into it.
        iPicLoad = new GameObject[iPicText.Length];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void ShowMessage(SinaSdk.Rank friend)
    {
        if (CommonData.mMessage && !CommonData.GameTeach)
        {
            for (int i = 0; i < iPicText.Length; i++)
            {
                // If every slot is already active, the entry is dropped.
                if (!NGUITools.GetActive(iPicText[i]))
                {
                    NGUITools.SetActive(iPicText[i], true);
                    iPicText[i].GetComponentInChildren<UILabel>().text = friend.user.name + " " + friend.score + "m";

                    GameObject temp = (GameObject)Instantiate(iPicPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    temp.GetComponentInChildren<DownloadTextureUI>().url = friend.user.profile_image_url;
                    
                    // The picture is reparented to the slot so it moves with the tween, and placed
                    // on the slot's layer. Scale and position are reset after reparenting.
                    temp.transform.parent = iPicText[i].transform;
                    NGUITools.SetLayer(temp, iPicText[i].layer);

                    temp.transform.localScale = new Vector3(1, 1, 1);
                    temp.transform.localPosition = new Vector3(0, 0, 0);
                    iPicLoad[i] = temp;

                    TweenPosition temppos = iPicText[i].GetComponent<TweenPosition>();
                    // With int arguments Random.Range returns an int with an exclusive maximum, so
                    // the height is a whole number from -300 to -151. The duration is 2 to 5 whole
                    // seconds.
                    float height = Random.Range(-300, -150);
                    temppos.from = new Vector3(800, height, -10);
                    temppos.to = new Vector3(-800, height, -10);
                    temppos.duration = Random.Range(2, 6);
                    temppos.Reset();
                    temppos.Toggle();
                    temppos.eventReceiver = this.gameObject;
                    // Slot i calls "CloseMessage" + i, e.g. slot 0 calls CloseMessage0.
                    temppos.callWhenFinished = "CloseMessage" + i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ends slot 0's run: destroys its downloaded picture, clears the label and hides the slot so
    /// it can be reused.
    /// </summary>
    void CloseMessage0()
    {
        if (iPicLoad[0] != null)
        {
            Destroy(iPicLoad[0]);
        }
        iPicText[0].GetComponentInChildren<UILabel>().text = string.Empty;
        NGUITools.SetActive(iPicText[0], false);
    }
}
