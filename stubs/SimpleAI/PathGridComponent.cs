// Stand-in for PathGridComponent (the SimpleAI navigation library): builds a PathGrid of m_numberOfRows by
// m_numberOfColumns cells of m_cellSize from the object's position, on Awake and on Reset.
using SimpleAI.Navigation;
using UnityEngine;

public class PathGridComponent : MonoBehaviour
{
	public int m_numberOfRows = 10;
	public int m_numberOfColumns = 10;
	public float m_cellSize = 1f;

	PathGrid m_pathGrid;

	public PathGrid PathGrid
	{
		get { return m_pathGrid; }
	}

	void Awake()
	{
		Reset();
	}

	public void Reset()
	{
		m_pathGrid = new PathGrid();
		m_pathGrid.Awake(transform.position, m_numberOfRows, m_numberOfColumns, m_cellSize, false);
	}
}
