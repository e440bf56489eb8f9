// Stand-in for SimpleAI.Planning.Node (the SimpleAI navigation library): a node of a planner's search; the game's
// success conditions only compare nodes by reference.
namespace SimpleAI.Planning
{
	public class Node
	{
	}
}
