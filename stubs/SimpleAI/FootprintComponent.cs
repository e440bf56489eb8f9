// Stand-in for FootprintComponent (the SimpleAI navigation library): marks its object as an obstacle that
// ObstacleGridComponent blocks on the grids of others.
using UnityEngine;

public class FootprintComponent : MonoBehaviour
{
}
