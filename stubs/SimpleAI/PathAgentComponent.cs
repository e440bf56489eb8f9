// Stand-in for PathAgentComponent (the SimpleAI navigation library): links an agent to its PathManager.
using UnityEngine;

public class PathAgentComponent : MonoBehaviour
{
	public PathManagerComponent PathManager;
}
