using System;
using UnityEngine;

/// <summary>
/// The start: stands in for the Unity player on the phone. It builds the scene, runs the engine
/// stand-in's frames in game time and turns typed commands into the phone's input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "game.prefs";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
			{
				prefs = args[++i];
			}
			else
			{
				Console.Error.WriteLine("usage: player [--prefs FILE]");
				return 2;
			}
		}

		Host.Start(prefs);
		Console.WriteLine("The game is running. Commands: wait S, tap NAME, back, touch X Y, move X Y, release, tilt X Y, pause, resume, screen, quit.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Host.Run(line))
			{
				break;
			}
		}
		PlayerPrefs.Save();
		return 0;
	}
}
