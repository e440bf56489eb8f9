// Stand-in for the namespaces of HOTween (Holoville.HOTween, Holoville.HOTween.Core), BestHTTP and Google2u: the
// game imports them and uses nothing from them, so each holds one internal placeholder type only.
namespace Holoville.HOTween
{
	internal static class Placeholder
	{
	}
}

namespace Holoville.HOTween.Core
{
	internal static class Placeholder
	{
	}
}

namespace BestHTTP
{
	internal static class Placeholder
	{
	}
}

namespace Google2u
{
	internal static class Placeholder
	{
	}
}
