using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene builders: each does what the scene file did. It creates the objects, adds the project's scripts
/// and sets their inspector fields. A scene is built by the method of its name;
/// the official race scenes of MainScript.cenasGameplay share one builder.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		List<string> names = new List<string> { "Logo", "Menu", "Garage", "Editor", "TrackselectionNovice", "TrackselectionAdvanced",
			"TrackselectionPro", "TrackselectionPlayer", "TrackselectionDownloaded", "SelectionPistasPlayers", "PistaPlayer", "Win" };
		names.AddRange(MainScript.cenasGameplay);
		Engine.scenes = names;
		Engine.sceneBuilder = Build;
		// The game's time setting: its timers count scaled time over six (Instanciador's countdown, OficialTimer)
		// and the logo divides it back out.
		Time.timeScale = 6f;
	}

	static void Build(string name)
	{
		int race = Array.IndexOf(MainScript.cenasGameplay, name);
		Type[] parameters = race >= 0 ? new Type[] { typeof(int) } : Type.EmptyTypes;
		MethodInfo builder = typeof(Scenes).GetMethod(race >= 0 ? "Race" : name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, parameters, null);
		if (builder == null) throw new ArgumentException("no scene named " + name);
		builder.Invoke(null, race >= 0 ? new object[] { race } : null);
	}

	/// <summary>A new object, under a parent when one is given.</summary>
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A new object carrying the script T.</summary>
	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A label with its text.</summary>
	public static SpriteText Text(string name, GameObject parent, string text = "")
	{
		SpriteText label = Add<SpriteText>(name, parent);
		label.Text = text;
		return label;
	}

	/// <summary>A panel manager whose child panels carry the given names, in that order; the first comes in first.</summary>
	public static UIPanelManager Panels(string name, GameObject parent, params string[] panelNames)
	{
		UIPanelManager manager = Add<UIPanelManager>(name, parent);
		foreach (string panel in panelNames) Obj(panel, manager.gameObject);
		return manager;
	}

	/// <summary>The child object of the given name, anywhere below the parent.</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
			if (t.name == name) return t.gameObject;
		return null;
	}
}
