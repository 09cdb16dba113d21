// Stand-in for the engine's Resources: Load returns the placeholder the host registered under that name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>Registers the placeholder that Load returns for this name.</summary>
		public static void Register(string name, Object placeholder) { registered[name] = placeholder; }

		public static Object Load(string path)
		{
			Object found;
			return registered.TryGetValue(path, out found) ? found : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}
	}
}
