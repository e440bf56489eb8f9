/*
 * Moves a background layer each physics step so that it follows a target by a weighted copy of the
 * target's movement. Layers are also chained into a linked list through BGPrev and BGNext.
 * SetTarget must run first: it records where the target and the layer start, and every later frame
 * offsets the layer from those two points. RefreshPos unhooks this layer, hangs it after the tail
 * that GetEnd finds, and re-anchors it Range.x beyond that tail.
 */
using LitJson;
using UnityEngine;

public class Background : MonoBehaviour
{
    public GameObject Target;

    public Vector3 TOriPos;
    public Vector3 OriPos;

    public float HorizontalP; //水平比重

    public float VerticalP; //垂直比重

    public Vector3 Range;

    /// <summary>
    /// 深度
    /// </summary>
    public float Deep;

    /// <summary>
    /// 数量
    /// </summary>
    public int Count;

    /// <summary>
    /// 高度
    /// </summary>
    public float Height;

    /// <summary>
    /// 非法位置距离
    /// </summary>
    public float InvalidDis;

    /// <summary>
    /// 上一节点
    /// </summary>
    public GameObject BGPrev;

    /// <summary>
    /// 下一节点
    /// </summary>
    public GameObject BGNext;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (Target != null)
        {
            float tHX = 0, tVY = 0;
            if (HorizontalP > 0)
            {
                // The offset is the target's travel since SetTarget times the weight. For example,
                // HorizontalP 0.5 and a target 10 units right of TOriPos move the layer 5 units. A
                // weight of zero or below keeps that axis at OriPos.
                tHX = (Target.transform.position.x - TOriPos.x) * HorizontalP;
            }

            if (VerticalP > 0)
            {
                tVY = (Target.transform.position.y - TOriPos.y) * VerticalP;
            }

            this.gameObject.transform.position = new Vector3(OriPos.x + tHX, OriPos.y + tVY, OriPos.z);
        }
    }

    public void SetTarget(GameObject aT, Vector3 aPos)
    {
        Target = aT;
        if (Target != null)
        {
            TOriPos = Target.transform.position;
        }
        OriPos = aPos;
        this.gameObject.transform.position = aPos;
    }

    public void RefreshPos()
    {
        GameObject tEnd = GetEnd(this.gameObject);
        if (tEnd != null)
        {
            Background tnbg = BGNext.GetComponent<Background>();
            Background tmbg = tEnd.GetComponent<Background>();
            tnbg.BGPrev = null;
            BGNext = null;

            BGPrev = tEnd;
            tmbg.BGNext = this.gameObject;

            // Height and Deep fix the new y and z. SetTarget re-records the target's current
            // position, so following restarts from here without a jump.
            SetTarget(Target, new Vector3(tEnd.transform.position.x + Range.x, Height, Deep));
        }
    }

    public static GameObject GetEnd(GameObject aCur)
    {
        if (aCur == null)
        {
            return null;
        }
        Background tcbg = aCur.GetComponent<Background>();
        if (tcbg.BGNext != null)
        {
            return GetEnd(tcbg.BGNext);
        }
        else
        {
            return aCur;
        }
    }
}
