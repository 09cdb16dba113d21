// Stand-in for the engine's Application: scene loading (done by the frame loop at the end of the frame) and platform facts.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Fixed values: always Android and never the editor, where Unity reports the player
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get { return Engine.scenes.IndexOf(loadedLevelName); } }

		public static NetworkReachability internetReachability
		{
			get
			{
				return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"
					? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.scenes[index]; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { Engine.quitRequested = true; }
	}
}
