using UnityEngine;
using System.Collections;

public class SignUI : MonoBehaviour {
    public UILabel Title;
    public UILabel Info;
    public UISprite[] RewardIcon;
    public UILabel[] RewardCount;
    public UISprite[] RewardComplete;

    public GameObject FinalReward;
    public UIButton BtnGet;
    public GameObject ShowGet;
    public UISprite GetIcon;
    public UILabel GetCount;
    private ShopItem getShopItem;

    private SignJson iSI;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetUI(SignJson aSign)
    {
        Title.text = ConstData.GetLocalString(123);
        BtnGet.GetComponentInChildren<UILabel>().text = ConstData.GetLocalString(126);

        iSI = aSign;
        if (iSI == null)
        {
            return;
        }
        int aTime = 6 - iSI.punchInTimes;
        Info.text = ConstData.GetLocalString(124);

        for (int i = 0; i < iSI.SID.Length; i++)
        {
            ShopItem aItem = CommonData.myShop.GetItems(iSI.SID[i]);
            if (!string.IsNullOrEmpty(aItem.Icon))
            {
                RewardIcon[i].spriteName = aItem.Icon;
            }
            else
            {
                RewardIcon[i].spriteName = CommonData.GetGoodsTemplate(aItem.TemplateID[0]).Icon;
            }
            RewardCount[i].text = string.Empty + aItem.Count[0];
            if (i < iSI.punchInTimes)
            {
                NGUITools.SetActive(RewardComplete[i].gameObject, true);
            }
            else if (i == iSI.punchInTimes)
            {
                if (!iSI.ifCanPunchIn)
                {
                    NGUITools.SetActive(RewardComplete[i].gameObject, true);
                    
                    TweenScale temps=RewardComplete[i].gameObject.AddComponent<TweenScale>();
                    temps.from = new Vector3(200, 200, 1);
                    temps.to=new Vector3(110,110,1);
                    temps.duration=0.5f;
                    temps.eventReceiver = this.gameObject;
                    temps.callWhenFinished= "ShowGetPop";
                    getShopItem = aItem;
                }
                else
                {
                    NGUITools.SetActive(RewardComplete[i].gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(RewardComplete[i].gameObject, false);
            }
        }
    }

    void ShowGetPop()
    {
        if (getShopItem != null)
        {
            NGUITools.SetActive(ShowGet, true);
            if (!string.IsNullOrEmpty(getShopItem.Icon))
            {
                GetIcon.spriteName = getShopItem.Icon;
            }
            else
            {
                GetIcon.spriteName = CommonData.GetGoodsTemplate(getShopItem.TemplateID[0]).Icon;
            }
            GetCount.text = string.Empty + getShopItem.Count[0];
        }

    }

    public void Close()
    {
        if (ShowGet.activeSelf)
        {
            NGUITools.SetActive(ShowGet, false);
        }
        NGUITools.SetActive(this.gameObject, false);
    }

    public void SignIn()
    {

        StartCoroutine(Upload());
    }

    IEnumerator Upload()
    {
        WWWForm form = new WWWForm();
        form.AddField("userName", PlayerPrefs.GetString("USERNAME", string.Empty));
        form.AddField("pwd", PlayerPrefs.GetString("PASSWORD", string.Empty));
        form.AddField("channel", string.Empty);
        WWW SignInterface = new WWW("http://game-server.example/hwdd/signIn.do", form);
        yield return SignInterface;
        if (SignInterface.error != null)
        {
            yield break;
        }

        SignJson aSign = new SignJson();
        aSign.ReadJson(LitJson.JsonMapper.ToObject(SignInterface.text));

        bool result = aSign.result;
        if (result)
        {
            iSI.ifCanPunchIn = false;
            SetUI(iSI);
            BtnGet.isEnabled = false;
            ShopItem aItem = CommonData.myShop.GetItems(iSI.SID[iSI.punchInTimes]);
            CommonData.myShop.GetItem(aItem, 1);
        }
    }
}
