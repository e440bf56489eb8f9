/*
 * Scrolls short text messages across the screen. ShowMessage writes the content into the first
 * inactive label, gives it a random scale and tweens it from x = 800 to x = -800 at a random
 * height. Nothing is shown unless CommonData.mMessage is set and CommonData.GameTeach is not. Each
 * tween's finish callback hides its own label again, which frees it for the next message.
 */
using UnityEngine;

public class MessageUI : MonoBehaviour
{
    public UILabel[] labels;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowMessage(string content)
    {
        if (CommonData.mMessage && !CommonData.GameTeach)
        {
            // When every label is active, the message is dropped.
            for (int i = 0; i < labels.Length; i++)
            {
                if (!NGUITools.GetActive(labels[i].gameObject))
                {
                    NGUITools.SetActive(labels[i].gameObject, true);
                    labels[i].text = content;

                    // Int overload with an exclusive maximum: the scale is a whole number from 35
                    // to 49.
                    float scale = Random.Range(35, 50);
                    labels[i].transform.localScale = new Vector3(scale, scale, 1);

                    TweenPosition temppos = labels[i].GetComponent<TweenPosition>();
                    float height = Random.Range(-300, -150);
                    temppos.from = new Vector3(800, height, -10);
                    temppos.to = new Vector3(-800, height, -10);
                    temppos.duration = Random.Range(2, 6);
                    temppos.Reset();
                    temppos.Toggle();
                    temppos.eventReceiver = this.gameObject;
                    // The callback names are CloseMessage0 to CloseMessage4, one for each of the
                    // first five labels.
                    temppos.callWhenFinished = "CloseMessage" + i;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Each CloseMessageN hides label N when its tween finishes.
    /// </summary>
    void CloseMessage0()
    {
        NGUITools.SetActive(labels[0].gameObject, false);
    }
    void CloseMessage1()
    {
        NGUITools.SetActive(labels[1].gameObject, false);
    }
    void CloseMessage2()
    {
        NGUITools.SetActive(labels[2].gameObject, false);
    }
    void CloseMessage3()
    {
        NGUITools.SetActive(labels[3].gameObject, false);
    }
    void CloseMessage4()
    {
        NGUITools.SetActive(labels[4].gameObject, false);
    }
}
