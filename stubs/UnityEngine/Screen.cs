// Stand-in for the engine's Screen: the size of a phone screen in landscape, settable by the host.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}
}
