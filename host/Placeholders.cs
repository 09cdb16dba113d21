using UnityEngine;

/// <summary>
/// The placeholders that stand in for the game's art: car and track-piece prefabs (empty objects with the
/// scripts and named parts the code looks up) and the resources loaded by name. They hold no game rule.
/// </summary>
public static partial class Placeholders
{
	/// <summary>The car prefabs, index = car model (MainScript.Equipamentos[0], IdCar - 1), 19 of them.</summary>
	public static GameObject[] Cars() { throw new System.NotImplementedException(); }

	/// <summary>The track-piece prefabs 0..12: straights go forward, curves turn, 10 is the start/finish.</summary>
	public static GameObject[] Pieces() { throw new System.NotImplementedException(); }

	/// <summary>Registers the resources the scripts load by name (shadows, wheels).</summary>
	public static void RegisterResources() { throw new System.NotImplementedException(); }

	/// <summary>The official track designs, index = track index of MainScript.cenasGameplay, in TrackLoad's Pistas form.</summary>
	public static string[] Designs() { throw new System.NotImplementedException(); }
}
