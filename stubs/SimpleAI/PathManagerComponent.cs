// Stand-in for PathManagerComponent (the SimpleAI navigation library): the path planner agents ask; the agents
// here walk straight to their target, so it plans nothing.
using UnityEngine;

public class PathManagerComponent : MonoBehaviour
{
}
