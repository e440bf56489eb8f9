// Stand-in for UnityEngine.AsyncOperation (Unity engine): a background load; isDone once the engine finished it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
