// Stand-in for the engine's UnityEngine.Object: names, destruction, cloning and look-up of scene objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Serves as the base of scene objects: a destroyed object compares equal to null and tests
	/// false, Destroy queues objects with a due time on Engine.destroyQueue, and Instantiate clones
	/// a GameObject tree and remaps references between the copies.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		string objectName = "";
		internal bool destroyed;
		// Destroy was called for the end of this frame: a script that has not started yet never starts.
		internal bool dying;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) obj.dying = true;
			Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) go.DestroyNow();
			else if (c != null) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (c != null) go = c.gameObject;
			// Anything other than a GameObject or Component comes back as the same object rather
			// than a copy, whereas Unity clones it.
			if (go == null) return original;
			return Instantiate(original, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			Component c = original as Component;
			if (c != null) source = c.gameObject;
			if (IsNull(source)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = Engine.loading;
			Engine.loading = true;
			GameObject clone = source.CloneTree(map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component) RemapFields((Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.loading = wasLoading;
			if (!wasLoading) Engine.AwakeTree(clone);
			return c != null ? map[c] : clone;
		}

		static void RemapFields(Component clone, Dictionary<Object, Object> map)
		{
			for (Type t = clone.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(clone);
					if (value is Object && map.ContainsKey((Object)value))
						f.SetValue(clone, map[(Object)value]);
					else if (value is Array)
					{
						Array copy = (Array)((Array)value).Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							Object o = copy.GetValue(i) as Object;
							if (!ReferenceEquals(o, null) && map.ContainsKey(o)) copy.SetValue(map[o], i);
						}
						f.SetValue(clone, copy);
					}
				}
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.active) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
