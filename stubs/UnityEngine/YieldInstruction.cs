// Stand-in for UnityEngine.YieldInstruction (Unity engine): base of the objects a coroutine may yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
