/*
 * Holds one tutorial step loaded from JSON: its type, a marker type, an array of content strings,
 * an int Sound array and a final flag. Progress is set to 0 on every load. Next advances it
 * through Content but stops at the last index, and IsFinished reports true at that index or when
 * there is no content.
 */
using UnityEngine;

public class TeachingTemplate : AbsJsonObject
{
    public enum TeachingType
    {
        Show = 0, Jump, JumpTwo, Rush, Switch, ESpeed, Feed, Ride, Shop, BuffChoice, Human, CType = 11
    }

    public enum TeachingMarkType
    {
        None = 0, Jump, Rush, Switch, ESpeed, Energy, Length, RTime, Dream, Pause
    }

    public int ID;

    public TeachingType Type;

    public TeachingMarkType Mark;

    public string[] Content;

    public int[] Sound;

    public int Progress;

    /// <summary>
    /// 最后
    /// </summary>
    public bool IsFinal;

    public override string GetJsonBody()
    {
        // No fields are written, so saving produces an empty object.
        string tJson = string.Empty;
        return AddObjMark(tJson);
    }

    public override void ReadJson(LitJson.JsonData aData)
    {
        base.ReadJson(aData);
        ID = ReadInt("id", aData);
        Type = (TeachingType)ReadInt("teachingType", aData);
        Mark = (TeachingMarkType)ReadInt("markType", aData);
        Content = ReadArray<string[]>("content", aData);
        Sound = ReadArray<int[]>("sound", aData);
        Progress = 0;
        IsFinal = ReadBool("final", aData);
    }

    public void Next()
    {
        if (Content != null && Progress < Content.Length - 1)
        {
            Progress++;
        }
    }

    public bool IsFinished()
    {
        if (Content == null || Progress >= Content.Length - 1)
        {
            return true;
        }
        return false;
    }
}
