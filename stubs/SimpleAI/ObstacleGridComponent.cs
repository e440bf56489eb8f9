// Stand-in for ObstacleGridComponent (the SimpleAI navigation library): marks on the object's PathGrid the cells
// where footprints (FootprintComponent) stand, except the excluded ones, on Rasterize. The zoo turns
// m_rasterizeEveryFrame off and calls Rasterize itself, so nothing rasterizes per frame.
using System.Collections.Generic;
using UnityEngine;

public class ObstacleGridComponent : MonoBehaviour
{
	public bool m_rasterizeEveryFrame;

	readonly List<GameObject> m_excluded = new List<GameObject>();

	public void AddExcludeFootprint(GameObject go)
	{
		if (!m_excluded.Contains(go))
		{
			m_excluded.Add(go);
		}
	}

	public void Rasterize()
	{
		SimpleAI.Navigation.PathGrid grid = GetComponent<PathGridComponent>().PathGrid;
		for (int i = 0; i < grid.NumberOfRows * grid.NumberOfColumns; ++i)
		{
			grid.SetBlocked(i, false);
		}
		foreach (FootprintComponent footprint in Object.FindObjectsOfType<FootprintComponent>())
		{
			if (!m_excluded.Contains(footprint.gameObject) && footprint.gameObject.activeInHierarchy)
			{
				grid.SetBlocked(grid.GetCellIndex(footprint.transform.position), true);
			}
		}
	}
}
