// Stand-in for SimpleAI.Navigation.IPathTerrain (the SimpleAI navigation library): a terrain that agents find
// paths on; the game only holds one.
namespace SimpleAI.Navigation
{
	public interface IPathTerrain
	{
	}
}
