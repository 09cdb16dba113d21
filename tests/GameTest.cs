using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts the program afresh (no objects, the game's static state as at start)
/// with PlayerPrefs in its own file, and drives it through the host's scene builders and commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", prefsFile);
		Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
		Engine.Reset();
		foreach (Type t in typeof(MainScript).Assembly.GetTypes())
			if (t.TypeInitializer != null && !t.IsGenericTypeDefinition) RunTypeInitializer(t);
		Scenes.Register();
	}

	/// <summary>Runs the type's static initializer again (reflection's Invoke does not rerun one that has run).</summary>
	protected static void RunTypeInitializer(Type t)
	{
		DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, t.TypeInitializer);
		il.Emit(OpCodes.Ret);
		rerun.Invoke(null, null);
	}

	/// <summary>Builds the scene as the host does, then runs one frame so its scripts have started.</summary>
	protected void Load(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>Runs a host command, as typed at the prompt; fails the test on a command error.</summary>
	protected string Run(string command)
	{
		string output = Commands.Execute(command);
		Assert.False(output.StartsWith("error"), command + ": " + output);
		return output;
	}

	protected void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	/// <summary>Saves a design as the editor's GravaPistaF does.</summary>
	protected static void Save(string name, string design, bool closed)
	{
		CustomTrackInfo info = new CustomTrackInfo();
		info.TrackName = name;
		info.TrackDesign = design;
		info.IsClosed = closed;
		info.IsPlayer = true;
		PlayerPrefsX.SetStringArray(name + "_trackInfo", info.ToStringArray());
		PlayerPrefsX.SetStringArray("pistaNomes", PlayerPrefsX.GetStringArray("pistaNomes", "", 0).Concat(new[] { name }).ToArray());
	}

	/// <summary>A circuit downloaded earlier, as PistasPlayers.Downloaded keeps it.</summary>
	protected static void Downloaded(int id, string name, int version, string design)
	{
		CustomTrackInfo info = new CustomTrackInfo { TrackID = id, TrackName = name, TrackDesign = design, TrackVersion = version, IsShared = true, IsClosed = true };
		PlayerPrefsX.SetStringArray("trackInfo_" + id, info.ToStringArray());
		PlayerPrefsX.SetStringArray("pistaNomes_downloaded", PlayerPrefsX.GetStringArray("pistaNomes_downloaded", "", 0).Concat(new[] { id.ToString() }).ToArray());
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsFile);
	}
}
