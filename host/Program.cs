using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It builds the named scene, runs the frame loop and takes typed commands.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		try
		{
			Engine.LoadScene(args.Length > 0 ? args[0] : "Menu");
		}
		catch (ArgumentException e)
		{
			Console.WriteLine("error: " + e.Message);
			return 1;
		}
		Console.WriteLine("scene " + Application.loadedLevelName + "; type a command (frames N, send, show, objects, prefs, quit ...)");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Commands.Execute(line));
		}
		return 0;
	}
}
