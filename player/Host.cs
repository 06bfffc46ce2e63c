/*
 * Runs the game headless, one text command at a time. Start resets the scene, has Scene.Build
 * create every object and runs one frame; it must come before Run or Screen, which look those
 * objects up. Run splits a line into words and turns it into simulated phone input or a wait, then
 * advances the game by one 1/30 s frame. Screen writes a text picture of the current panel, the
 * visible labels and controls, music, volume and, during a run, the game state. Tap and Screen
 * pick objects from Engine.SceneObjects through the same Visible check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using FrozenFramework.ReusableObject;
using UnityEngine;

/// <summary>
/// The Unity player's part: starts the scene, runs frames of 1/30 s of game time, takes one typed
/// command a line as the phone's input and prints what the screen shows.
/// </summary>
public static class Host
{
	/// <summary>
	/// Every frame advances game time by this step, so "wait 1" runs 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	/// <summary>
	/// Starts the game afresh on the saved data in the given file and runs its first frame.
	/// </summary>
	public static void Start(string prefsPath)
	{
		// The scene is reset before Scene.Build adds its objects. The frame that follows lets the
		// scripts' first-frame code run before any command arrives.
		Engine.NewScene(prefsPath);
		Scene.Build();
		Engine.RunFrame(FrameTime);
	}

	/// <summary>
	/// Runs one command; false once the game has quit or the command is quit.
	/// </summary>
	public static bool Run(string line)
	{
		// Empty entries are dropped, so runs of spaces count as one separator.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with "#" are ignored and advance no frame.
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		try
		{
			switch (words[0])
			{
			case "wait":
				// Seconds are rounded to whole frames: 0.5 / (1/30) = 15 frames, while 0.01 gives
				// 0.3, which rounds to 0 frames. The loop stops early once the game quits, and
				// wait returns before the extra frame that other commands get.
				int frames = (int)Math.Round(Number(words, 1) / FrameTime);
				for (int i = 0; i < frames && !Application.HasQuit; i++)
				{
					Engine.RunFrame(FrameTime);
				}
				return !Application.HasQuit;
			case "tap":
				// A control name may contain spaces because the remaining words are joined back
				// together, each pair separated by one space.
				Tap(string.Join(" ", words.Skip(1)));
				break;
			case "back":
				Input.SimulateKeyDown(KeyCode.Escape);
				break;
			case "touch":
				Input.SimulateTouchDown(Number(words, 1), Number(words, 2));
				break;
			case "move":
				Input.SimulateTouchMove(Number(words, 1), Number(words, 2));
				break;
			case "release":
				Input.SimulateTouchUp();
				break;
			case "tilt":
				Input.SimulateAcceleration(new Vector3(Number(words, 1), Number(words, 2), 0));
				break;
			case "pause":
			case "resume":
				// The active objects are collected into a list before any handler runs, so the set
				// of objects visited is fixed. Each one receives true for pause and false for
				// resume.
				foreach (GameObject o in Engine.SceneObjects.Where(o => o.active).ToList())
				{
					o.SendMessage("OnApplicationPause", words[0] == "pause");
				}
				break;
			case "screen":
				// Printing the screen runs no frame, so the game state is left unchanged.
				Console.Write(Screen());
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine("error: unknown command " + words[0]);
				return true;
			}
		}
		catch (FormatException)
		{
			Console.WriteLine("error: " + line.Trim() + ": bad number");
			return true;
		}
		// Every command that broke out of the switch is followed by exactly one frame, in which
		// the game reacts to the simulated input.
		Engine.RunFrame(FrameTime);
		return !Application.HasQuit;
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads the same on any locale. A missing word
	/// throws the same exception as bad text.
	/// </summary>
	static float Number(string[] words, int index)
	{
		if (index >= words.Length)
		{
			throw new FormatException();
		}
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A tap reaches a control that shows and that one of the UI cameras looks at: while a popup
	/// shows, it has taken the other cameras away.
	/// </summary>
	static void Tap(string name)
	{
		// Takes the first object that has the name, is active up its whole parent chain and
		// carries a control that is not hidden. Names repeat across panels (BackButton,
		// SoundButton, MenuButton), so the hidden ones are filtered out here.
		AutoSpriteControlBase control = Engine.SceneObjects
			.Where(o => o.name == name && Visible(o))
			.Select(o => o.GetComponent<AutoSpriteControlBase>())
			.FirstOrDefault(c => c != null && !c.IsHidden());
		if (control == null)
		{
			Console.WriteLine("error: no visible control named " + name);
		}
		else if (UIManager.instance != null && !UIManager.instance.uiCameras.Any(c => (c.mask & (1 << control.gameObject.layer)) != 0))
		{
			Console.WriteLine("error: " + name + " is behind the popup");
		}
		else
		{
			control.Tap();
		}
	}

	/// <summary>
	/// An object counts as visible only if it and every ancestor are active. A single inactive
	/// parent hides the whole subtree.
	/// </summary>
	static bool Visible(GameObject o)
	{
		for (Transform t = o.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.active)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The HUD is drawn by its own camera, centred on the HUD as the main camera is on the world.
	/// </summary>
	static bool OnScreen(GameObject o)
	{
		// HUD objects are shifted by the offset between the main camera and the HUD root, so both
		// are measured in the same frame. A 20-unit margin is allowed around the screen on each
		// side.
		Vector3 p = o.transform.position;
		if (GameManager.HUD != null && Scene.Root(o) == GameManager.HUD.transform)
		{
			p += Camera.mainCamera.transform.position - GameManager.HUD.transform.position;
		}
		return Mathf.Abs(p.x) <= GameManager.ScreenWidth / 2 + 20 && p.y >= -20 && p.y <= GameManager.ScreenHeight + 20;
	}

	/// <summary>
	/// What the screen shows, a line each.
	/// </summary>
	public static string Screen()
	{
		var s = new StringBuilder();
		// Prints "none" when there is no panel manager or no current panel.
		UIPanel panel = UIPanelManager.instance != null ? UIPanelManager.instance.CurrentPanel : null;
		s.AppendLine("panel: " + (panel != null ? panel.name : "none"));
		foreach (GameObject o in Engine.SceneObjects.Where(o => Visible(o) && OnScreen(o)))
		{
			SpriteText label = o.GetComponent<SpriteText>();
			if (label != null && label.enabled && !label.IsHidden() && !string.IsNullOrEmpty(label.Text))
			{
				Color c = label.Color;
				// White text gets no colour note. Any other colour prints r, g and b to two
				// decimals.
				string color = c.r == 1 && c.g == 1 && c.b == 1 ? "" : string.Format(CultureInfo.InvariantCulture, " [colour {0:0.00} {1:0.00} {2:0.00}]", c.r, c.g, c.b);
				s.AppendLine("label " + o.name + ": " + label.Text.Replace("\n", " ") + color);
			}
			SpriteBase sprite = o.GetComponent<SpriteBase>();
			// Sprites under a gameplay root are not listed, though their labels are. Disabled
			// sprites are skipped unless they are controls, which are shown with "(disabled)".
			if (sprite == null || sprite.IsHidden() || Scene.IsGameplay(o) || !(sprite.enabled || sprite is AutoSpriteControlBase))
			{
				continue;
			}
			string disabled = sprite.enabled ? "" : " (disabled)";
			// Toggle and radio are tested before UIButton because both derive from it (Scene's
			// Control requires T : UIButton). Otherwise they would print as plain buttons.
			if (sprite is UIStateToggleBtn toggle)
			{
				s.AppendLine("toggle " + o.name + " [" + toggle.StateName + "]" + disabled);
			}
			else if (sprite is UIRadioBtn radio)
			{
				s.AppendLine("radio " + o.name + (radio.Value ? " (on)" : " (off)") + disabled);
			}
			else if (sprite is UIProgressBar bar)
			{
				s.AppendLine("progress " + o.name + ": " + bar.Value.ToString("0.00", CultureInfo.InvariantCulture));
			}
			else if (sprite is UIButton)
			{
				s.AppendLine("button " + o.name + disabled);
			}
			else
			{
				s.AppendLine("sprite " + o.name + (sprite.GetCurAnim() != null ? " [" + sprite.GetCurAnim().name + "]" : ""));
			}
		}
		// Both music objects are created by Scene.Build; these lookups depend on them existing.
		foreach (string music in new[] { "Music_Background", "Music_Swamp" })
		{
			AudioSource source = GameObject.Find(music).GetComponent<AudioSource>();
			if (source.isPlaying)
			{
				s.AppendLine("music: " + source.clip.name);
			}
		}
		s.AppendLine("sound volume: " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
		if (GameManager.IsInGame)
		{
			s.AppendLine(string.Format(CultureInfo.InvariantCulture,
				"run: {0} {1}, level {2}, score {3}, combo {4}, lives {5}",
				GameManager.GameModeType, GameManager.ControlType, GameManager.LevelManager.CurrentLevel,
				GameManager.Scores.Score, GameManager.Scores.Combo, GameManager.FrogLives));
			s.AppendLine(string.Format(CultureInfo.InvariantCulture,
				"frog: {0} at ({1:0}, {2:0}); lily pad at ({3:0}, {4:0}); time warp {5} x{6:0.00}",
				GameManager.Frog.State, GameManager.Frog.transform.position.x, GameManager.Frog.transform.position.y,
				GameManager.Lilypad.transform.position.x, GameManager.Lilypad.transform.position.y,
				GameManager.TimeWarp.State, GameManager.TimeWarp.Factor));
			// Lists every ReusableObjectType that has live objects, as "Type count", for example
			// "Bird 2".
			var live = Enum.GetValues(typeof(ReusableObjectType)).Cast<ReusableObjectType>()
				.Select(t => new { t, n = GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(t) })
				.Where(x => x.n > 0).Select(x => x.t + " " + x.n);
			s.AppendLine("live: " + string.Join(", ", live));
			// Only the first LilypadSpot found is reported.
			LilypadSpot spot = Engine.SceneObjects.Select(o => o.GetComponent<LilypadSpot>()).FirstOrDefault(x => x != null);
			if (spot != null)
			{
				s.AppendLine(string.Format(CultureInfo.InvariantCulture, "spot at ({0:0}, {1:0})", spot.transform.position.x, spot.transform.position.y));
			}
			// The frog pointer is listed only while its local y is below ScreenHeight.
			Transform pointer = GameManager.HUD.transform.FindChild("FrogPointer");
			if (pointer.localPosition.y < GameManager.ScreenHeight)
			{
				s.AppendLine(string.Format(CultureInfo.InvariantCulture, "frog pointer at x {0:0}, scale {1:0.00}", pointer.localPosition.x, pointer.localScale.x));
			}
		}
		return s.ToString();
	}
}
