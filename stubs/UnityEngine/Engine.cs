// Stand-in for the engine's player loop: the start program builds scenes through it and runs it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool loading;
		internal static string pendingLevel;

		/// <summary>The scene names in build order (Application.LoadLevel by index).</summary>
		public static List<string> scenes = new List<string>();
		/// <summary>Builds the named scene: creates its objects and scripts and sets their fields.</summary>
		public static Action<string> sceneBuilder;
		/// <summary>Game time that one frame advances, before Time.timeScale.</summary>
		public static float frameTime = 1f / 30f;
		public static bool quitRequested;
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
		public static List<Exception> errors = new List<Exception>();

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Takes an object tree out of the scene, as a prefab asset: it does not run and is not found, but it can be instantiated.</summary>
		public static GameObject Prefab(GameObject root)
		{
			objects.Remove(root);
			foreach (Transform child in root.transform.Children()) Prefab(child.gameObject);
			return root;
		}

		/// <summary>Destroys every object, kept ones too, and sets time and input back, as a new start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
			destroyQueue.Clear();
			pendingLevel = null;
			quitRequested = false;
			errors.Clear();
			Time.timeScale = 1f;
			Input.EndFrame();
		}

		internal static Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>Loads a scene now: destroys what is not kept, builds the scene, then wakes its scripts.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
			destroyQueue.Clear();
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			loading = true;
			int first = objects.Count;
			try
			{
				if (sceneBuilder != null) sceneBuilder(name);
			}
			finally { loading = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				WakeObject(go);
		}

		internal static void AwakeTree(GameObject root)
		{
			WakeObject(root);
			foreach (Transform child in root.transform.Children()) AwakeTree(child.gameObject);
		}

		static void WakeObject(GameObject go)
		{
			if (go.destroyed || !go.active) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).Activate();
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).Runs) list.Add((MonoBehaviour)c);
			return list;
		}

		static void CallAll(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour m in list)
				if (m.Runs && m.started) m.CallMessage(message);
		}

		/// <summary>Runs one frame: Start, fixed steps, Update, invokes, coroutines, LateUpdate, then the end of the frame.</summary>
		public static void Frame()
		{
			// What the host did between two frames counts as done in the frame before: its destroys are due now.
			DestroyDue();
			// Objects made by a Start start too, in the same frame, before the frame's destroys (the race cars find the
			// track builder that destroys itself); they are stepped from the next frame on.
			List<MonoBehaviour> present = Running();
			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour m in Running())
					if (!m.started && m.Runs && !m.dying && !m.gameObject.dying) { m.started = true; m.CallMessage("Start"); more = true; }
			}
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll(present, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			CallAll(present, "Update");
			foreach (MonoBehaviour m in Running()) RunInvokes(m);
			foreach (MonoBehaviour m in Running())
				foreach (Coroutine c in m.coroutines.ToArray())
					if (!(c.waitFor is WaitForEndOfFrame)) Step(c);
			CallAll(present, "LateUpdate");
			foreach (MonoBehaviour m in Running())
				foreach (Coroutine c in m.coroutines.ToArray())
					if (c.waitFor is WaitForEndOfFrame) { c.waitFor = null; Step(c); }
			EndOfFrame();
		}

		static void RunInvokes(MonoBehaviour m)
		{
			foreach (KeyValuePair<string, float> call in m.invokes.ToArray())
			{
				if (call.Value > Time.time || !m.Runs) continue;
				m.invokes.Remove(call);
				m.CallMessage(call.Key);
			}
		}

		/// <summary>Moves a coroutine on when what it waits for is over.</summary>
		internal static void Step(Coroutine c)
		{
			if (c.done) return;
			object wait = c.waitFor;
			if (wait is WaitForSeconds && Time.time < c.resumeAt) return;
			if (wait is Coroutine && !((Coroutine)wait).done) return;
			if (wait is WWW && !((WWW)wait).isDone) return;
			try
			{
				if (!c.routine.MoveNext()) { Finish(c); return; }
			}
			catch (Exception e)
			{
				Report(e);
				Finish(c);
				return;
			}
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waitFor).seconds;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		static void EndOfFrame()
		{
			DestroyDue();
			if (pendingLevel != null) LoadScene(pendingLevel);
			Input.EndFrame();
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> item in destroyQueue.ToArray())
			{
				if (item.Value > Time.time) continue;
				destroyQueue.Remove(item);
				Object.DestroyImmediate(item.Key);
			}
		}
	}
}
