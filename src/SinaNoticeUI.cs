using UnityEngine;

/// <summary>
/// The Weibo notice panel: shows the messages SinaSdk.Message received, the first one's title and
/// every message's content, one a line.
/// </summary>
public class SinaNoticeUI : MonoBehaviour
{
    public UILabel iTitle;
    public UILabel iContent;

    public void SetContent()
    {
        iTitle.text = SinaSdk.MsgContent[0].title;
        string tContent = string.Empty;
        for (int i = 0; i < SinaSdk.MsgContent.Count; i++)
        {
            if (i > 0)
            {
                tContent += "\n";
            }
            tContent += SinaSdk.MsgContent[i].content;
        }
        iContent.text = tContent;
    }
}
