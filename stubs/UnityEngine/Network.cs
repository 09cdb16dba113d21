// Stand-in for the engine's legacy networking: a view on a lone device, which owns everything.
namespace UnityEngine
{
	public class NetworkView : Behaviour
	{
		public bool isMine { get { return true; } }
	}

	public struct NetworkMessageInfo { }
}
