// Stand-in for NGUI 2 UITable: lays its children out in `columns` columns (0: one row), each child taking the
// room of its widgets (a widget's size is its scale, as in NGUI 2) plus padding; on Start and whenever
// repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(t.gameObject))
			{
				children.Add(t);
			}
		}
		if (sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int count = children.Count;
		int perRow = columns > 0 ? columns : count;
		int rows = perRow > 0 ? (count + perRow - 1) / perRow : 0;

		// Each child's extent about its own position, in the table's space; then the widest child of each
		// column and the tallest of each row.
		Vector3[] mins = new Vector3[count];
		Vector3[] maxs = new Vector3[count];
		float[] colWidth = new float[perRow];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < count; ++i)
		{
			NGUITools.WidgetBounds(transform, children[i], out mins[i], out maxs[i]);
			Vector3 offset = children[i].localPosition;
			mins[i] -= offset;
			maxs[i] -= offset;
			colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], maxs[i].x - mins[i].x);
			rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], maxs[i].y - mins[i].y);
		}

		float yOffset = 0f;
		for (int row = 0; row < rows; ++row)
		{
			float xOffset = 0f;
			for (int col = 0; col < perRow && row * perRow + col < count; ++col)
			{
				int i = row * perRow + col;
				Vector3 pos = children[i].localPosition;
				pos.x = xOffset + padding.x - mins[i].x;
				if (direction == Direction.Down)
				{
					pos.y = -yOffset - padding.y - maxs[i].y;
				}
				else
				{
					pos.y = yOffset + padding.y - mins[i].y;
				}
				children[i].localPosition = pos;
				xOffset += colWidth[col] + padding.x * 2f;
			}
			yOffset += rowHeight[row] + padding.y * 2f;
		}
	}
}
