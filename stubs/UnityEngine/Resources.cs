// Stand-in for the engine's Resources: the build has no resource folders, so Load finds nothing.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return null; }

		public static Object Load(string path, Type systemTypeInstance) { return null; }
	}
}
