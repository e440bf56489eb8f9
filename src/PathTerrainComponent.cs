/*
 * Base Unity component that exposes a read-only navigation path terrain, which subclasses assign.
 */
using UnityEngine;
using SimpleAI.Navigation;

public abstract class PathTerrainComponent : MonoBehaviour
{
    protected IPathTerrain m_pathTerrain;

    public IPathTerrain PathTerrain
    {
        get { return m_pathTerrain; }
    }
}
