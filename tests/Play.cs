using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game afresh as the player does, on a new saved-data file seeded with the given
/// keys, and drives it with the player's own commands. Everything the game prints is kept in Log.
/// </summary>
static class Play
{
	/// <summary>
	/// Seeds that skip the first-launch "new game" prompt.
	/// </summary>
	public static readonly object[] Quiet = { PlayerPrefsKeys.AcceptedRobotDIR, 10 };

	static StringWriter _log;

	public static string Log => _log.ToString();

	/// <summary>
	/// Pairs of key (a PlayerPrefsKeys member or a string) and value (int or string).
	/// </summary>
	public static void Start(params object[] seeds)
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Engine.NewScene(path);
		for (int i = 0; i < seeds.Length; i += 2)
		{
			if (seeds[i + 1] is int value)
			{
				PlayerPrefs.SetInt(seeds[i].ToString(), value);
			}
			else
			{
				PlayerPrefs.SetString(seeds[i].ToString(), (string)seeds[i + 1]);
			}
		}
		PlayerPrefs.Save();

		// A new process would start GameManager's static state afresh.
		SetStatic(typeof(GameManager), "_firstUpdate", true);
		SetStatic(typeof(GameManager), "_firstTimeUnpause", true);
		SetStatic(typeof(GameManager), "_playCoinsOkNextUpdate", false);
		SetStatic(typeof(OpenFeintController), "instance", null);
		typeof(GameManager).GetProperty("ItemsManager").SetValue(null, null);
		GameManager.GameModeType = GameModeType.Normal;
		GameManager.ControlType = ControlType.Touch;
		GameManager.QuitWhenClose = false;
		GameManager.TapJoyFeaturedAdError = false;

		_log = new StringWriter();
		Console.SetOut(_log);
		Host.Start(path);
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Run(command);
		}
	}

	public static string Screen => Host.Screen();

	public static int Coins => PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);

	public static bool Unlocked(AchievementType type) => PlayerPrefs.GetInt("Achievement" + type, 0) == 1;

	/// <summary>
	/// A pooled object of that type, risen and activated through the game's pool.
	/// </summary>
	public static T Rise<T>(ReusableObjectType type)
	{
		var o = GameManager.ReusableObjectsFactory.RiseReusableObject(type);
		o.Activate();
		return (T)o;
	}

	/// <summary>
	/// Whether the screen shows the text within 8 s of game time (a mail may wait behind others).
	/// </summary>
	public static bool Shows(string text)
	{
		for (int i = 0; i < 240 && !Screen.Contains(text); i++)
		{
			Do("wait 0.034");
		}
		return Screen.Contains(text);
	}

	/// <summary>
	/// An achievement's notice mails from a worker thread 2 real seconds later: let it land in the
	/// test that unlocked it.
	/// </summary>
	public static void AwaitNotices()
	{
		Thread.Sleep(2200);
		Do("wait 0.1");
	}

	/// <summary>
	/// From the title, starts a run of the given mode and control, with its tutorial already played.
	/// </summary>
	public static void Run(string mode = "NormalModeButton", string control = "TouchModeButton")
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialTouchPlayed.ToString(), 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialTiltPlayed.ToString(), 1);
		Do("wait 0.5", "tap PlayButton", "tap " + mode, "tap " + control, "tap StartButton");
	}
}
