/*
 * Shows the owned dragons in the zoo scene. Open builds the level backdrop from the zoo level. It
 * then handles each dragon: unlocked ones without an object get one from AddDragon, and existing
 * objects are reactivated with their path grid and dropped at a random cell. AddDragon sets up
 * pathing: a path-grid object sized from the zoo template, and on the dragon a rigidbody, path,
 * steering, navigation, trigger collider and footprint. Close hides the objects of unlocked
 * dragons, and DelDragon destroys one dragon's objects.
 */
using System.Collections;
using UnityEngine;

public class UIZoo : MonoBehaviour
{ 
    public GameObject[]	iUIPrefab;
	public GameObject	iZooPathPrefab;
	public GameObject	iUI;		// control Level

	void Start()
	{
	}
	void Update()
    {
        // Runs the zoo's CheckDragon every frame while this component is active.
        CommonData.myZoo.CheckDragon();
	}
	public void Open()
	{
		SetLevel();
		
		foreach (DictionaryEntry _entry in CommonData.myZoo.iDragonH)
		{
			Dragon _data = (Dragon)_entry.Value;
            
            if (_data.iUI == null)
            {
                if (!_data.IsLock)
                {
                    AddDragon(_data);
                }
            }
            else
            {
				NGUITools.SetActive(_data.iUI.gameObject, true);
                NGUITools.SetActive(_data.iUI.iZooPath, true);
				// Stops movement and rasterizes obstacles again. The dragon is then placed at the
				// center of a random cell, using the cell position plus half a cell on x and z,
				// with a random yaw.
				UIDragon _zoodragon	= _data.iUI.GetComponent<UIDragon>();
				_zoodragon.StopMove();
				PathGridComponent _grid = _zoodragon.iZooPath.GetComponent<PathGridComponent>();
				_zoodragon.iZooPath.GetComponent<ObstacleGridComponent>().Rasterize();
				Vector2 _pos = _zoodragon.RandomPos();

				_zoodragon.SetData(_data, true, _grid.PathGrid.GetCellPosition(_grid.PathGrid.GetCellIndex((int)_pos.x, (int)_pos.y))
				                                + new Vector3(_grid.PathGrid.CellSize / 2, 0, _grid.PathGrid.CellSize / 2),
                                   new Vector3(0, Random.Range(0, 360), 0), false);
            }
		}
        CommonData.myZoo.CheckDragon();
        // MatureCount is set from the length of the array GetMatureDragon returns.
        CommonData.myZoo.MatureCount = CommonData.myZoo.GetMatureDragon().Length;
	}
	public void Close()
	{
		foreach (DictionaryEntry _entry in CommonData.myZoo.iDragonH)
		{
			Dragon _data = (Dragon)_entry.Value;
            
            // Only unlocked dragons are touched, and each is expected to have the iUI that Open or
            // AddDragon created.
            if (!_data.IsLock)
            {
				NGUITools.SetActive(_data.iUI.iZooPath, false);
				NGUITools.SetActive(_data.iUI.gameObject, false);
            }
		}
	}
	public void SetLevel()
	{
		// Replaces any earlier backdrop, and the prefab is indexed by the zoo level.
		if (iUI != null)
			Destroy(iUI);
		
		iUI = (GameObject)Instantiate(iUIPrefab[CommonData.myZoo.Level], new Vector3(0, 0, 0), Quaternion.identity);
		iUI.transform.parent		= gameObject.transform;
		iUI.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
	}
	public UIDragon AddDragon(Dragon aD)
	{
        UIDragon _u = aD.iUI;

		if (aD.iUI == null)
		{
			ZooTemplate ZT = CommonData.GetZooTemplate();
			GameObject _g = (GameObject)Instantiate(StartController.Controller().DragonPrefab[aD.DT.ID]);
            _g.transform.parent = gameObject.transform;
			_u = _g.AddComponent<UIDragon>();
			if (_u.iZooPath == null)
			{
				// Places the path object so that a grid of Range.x by Range.y cells of Size is
				// centered on ZT.Pos in x and z. For example, 10 columns of size 2 around x 0
				// start at x -10.
				_u.iZooPath = (GameObject)Instantiate(iZooPathPrefab, new Vector3(ZT.Pos.x - ZT.Range.x * ZT.Size / 2, ZT.Pos.y, ZT.Pos.z - ZT.Range.y * ZT.Size / 2), Quaternion.identity);
				_u.iZooPath.transform.parent	= _g.transform.parent;
			}
			// on Dragon
			_g.AddComponent<Rigidbody>();
			_g.rigidbody.useGravity = false;
			PathAgentComponent _path = _g.AddComponent<PathAgentComponent>();
			_path.PathManager = _u.iZooPath.GetComponent<PathManagerComponent>();
			SteeringAgentComponent _steering = _g.AddComponent<SteeringAgentComponent>();
			_steering.m_arrivalDistance = 0.1f;
			_steering.m_maxSpeed = 1.0f;
			_steering.m_lookAheadDistance = 0.3f;
			_steering.m_slowingDistance = 1.0f;
			_steering.m_accelerationRate = 20.0f;
			_steering.m_lookat = true;
			NavigationAgentComponent _nav = _g.AddComponent<NavigationAgentComponent>();
			// on Path
			PathGridComponent _grid = _u.iZooPath.GetComponent<PathGridComponent>();
			_grid.m_numberOfColumns = (int)ZT.Range.x;
			_grid.m_numberOfRows	= (int)ZT.Range.y;
			_grid.m_cellSize		= ZT.Size;
			_grid.Reset();

			ObstacleGridComponent _obstacle = _u.iZooPath.GetComponent<ObstacleGridComponent>();
			// Obstacles are rasterized on demand instead of every frame, and Open rasterizes again
			// when a dragon is shown again.
			_obstacle.m_rasterizeEveryFrame = false;
			_obstacle.Rasterize();
			Vector2 _pos = _u.RandomPos();
            _u.SetData(aD, true, _grid.PathGrid.GetCellPosition(_grid.PathGrid.GetCellIndex((int)_pos.x, (int)_pos.y))
                                 + new Vector3(_grid.PathGrid.CellSize / 2, 0, _grid.PathGrid.CellSize / 2),
                                                new Vector3(0, Random.Range(0, 360), 0), true);

            BoxCollider _col = _g.AddComponent<BoxCollider>();
            _col.size	= new Vector3(_grid.PathGrid.CellSize / 2, 1.0f, _grid.PathGrid.CellSize / 2);
            _col.center	= new Vector3(0, _col.size.y / 2, 0);
			_col.isTrigger	= true;
			FootprintComponent _footprint = _g.AddComponent<FootprintComponent>();
			// Keeps the dragon's own footprint out of the obstacle grid.
			_u.iZooPath.GetComponent<ObstacleGridComponent>().AddExcludeFootprint(_g);

            aD.iUI = _u;
		}
        // Scale grows with age, from 0.8 at age 0 to 1.3 at MaxAge. For example, age 10 of MaxAge
        // 20 gives 0.8 + 0.25 = 1.05. It is applied on every call, including for existing dragons.
        int _age = aD.Age;
        _u.transform.localScale = new Vector3(_age / 2f / aD.DT.MaxAge, _age / 2f / aD.DT.MaxAge, _age / 2f / aD.DT.MaxAge) + new Vector3(0.8f, 0.8f, 0.8f);
        return _u;
	}
    public void DelDragon(Dragon aD)
    {
        if (aD != null && aD.iUI != null)
        {
            // Destroys both the path object and the dragon object, but aD.iUI itself is not set to
            // null here.
            GameObject.Destroy(aD.iUI.iZooPath);
            GameObject.Destroy(aD.iUI.gameObject);
        }
    }
}
