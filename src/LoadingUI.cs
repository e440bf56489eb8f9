/*
 * Shows a loading panel with a message. Show keeps the panel open until Close is called. ShowWait
 * also sets a duration that Update counts down with frame time, closing the panel once it has
 * passed. Close puts the duration back to -1, which stops the countdown.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    public UILabel Content;
    public GameObject Toudanlong;
    public GameObject Human;
    private float iPopTime;
    private bool iIsPop = false;
    private float iPopDuration = -1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A duration at or below zero means no automatic closing.
        if (iPopDuration > 0)//主界面内会自动关闭
        {
            iPopTime += Time.deltaTime;
            if (iPopTime >= iPopDuration)
            {
                Close();
            }
        }
    }
    public void Show(string content)
    {
        iIsPop = true;
        NGUITools.SetActive(this.gameObject, true);
        Content.text = content;
    }
    public void ShowWait(string content, float aDuration)
    {
        iPopDuration = aDuration;
        // The elapsed time is reset so a new wait starts counting from zero.
        iPopTime = 0;
        Show(content);
    }
    public void Close()
    {
        iIsPop = false;
        iPopDuration = -1;
        NGUITools.SetActive(this.gameObject, false);
    }
    /// <summary>
    /// True from Show until Close.
    /// </summary>
    public bool IsPop() { return iIsPop; }
}
