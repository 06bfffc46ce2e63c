// Stand-in for the Unity engine (UnityEngine): the phone around the game: Time, Input (with the host's
// Simulate* setters), Screen, Camera, Application, Debug, Handheld, PlayerPrefs (a plain text file) and
// the KeyCode, RuntimePlatform and SystemLanguage enums. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static double _time;
		static float _frameDelta;

		// The frame's scaled delta; fixedDeltaTime inside a fixed step.
		public static float deltaTime { get { return Engine.InFixedStep ? fixedDeltaTime : _frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)_time; } }
		public static float timeScale { get; set; } = 1;

		internal static void Advance(float scaledDelta)
		{
			_frameDelta = scaledDelta;
			_time += scaledDelta;
		}

		internal static void Reset()
		{
			_time = 0;
			_frameDelta = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	// One finger, seen as the mouse and as touches. One-frame flags hold during the next frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool _touching, _touchBegan;

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }

		public static Touch[] touches
		{
			get { return _touching ? new[] { new Touch { position = new Vector2(mousePosition.x, mousePosition.y) } } : new Touch[0]; }
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _touchBegan; }
		public static bool GetMouseButton(int button) { return button == 0 && _touching; }

		public static void SimulateKeyDown(KeyCode key) { keysDown.Add(key); }

		public static void SimulateTouchDown(float x, float y)
		{
			_touching = _touchBegan = true;
			mousePosition = new Vector3(x, y, 0);
		}

		public static void SimulateTouchMove(float x, float y) { mousePosition = new Vector3(x, y, 0); }

		public static void SimulateTouchUp() { _touching = false; }

		public static void SimulateAcceleration(Vector3 a) { acceleration = a; }

		internal static void EndFrame()
		{
			keysDown.Clear();
			_touchBegan = false;
		}

		internal static void Reset()
		{
			EndFrame();
			_touching = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 by 320 here, while Unity reports the device's actual screen size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 320; } }
		public static int sleepTimeout { get; set; } = -2;
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;

		// The enabled camera on an active scene object tagged "MainCamera".
		public static Camera mainCamera
		{
			get
			{
				foreach (GameObject o in Engine.Scene)
				{
					if (o.tag != "MainCamera" || !o.active || !o.Alive) continue;
					Camera c = o.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// Screen pixels (origin bottom-left) onto the world through the orthographic view around the
		// camera's position; the point's z is a distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(
				c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize,
				c.z + p.z);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Platform and language are fixed values here, while Unity reports the device it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// Host: set by Quit.
		public static bool HasQuit { get; internal set; }

		/// <summary>
		/// Only logs here, while Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		// Saves the prefs, as the engine does when the app ends.
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			HasQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Handheld
	{
		/// <summary>
		/// Only logs here, while Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	// Kept as "int<TAB>key<TAB>value" / "string<TAB>key<TAB>value" lines in the file NewScene got.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string _path;

		public static int GetInt(string key, int defaultValue)
		{
			lock (values) return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (values) return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { lock (values) values[key] = value; }

		public static void SetString(string key, string value) { lock (values) values[key] = value ?? ""; }

		public static void DeleteAll() { lock (values) values.Clear(); }

		public static void Save()
		{
			if (string.IsNullOrEmpty(_path)) return;
			var text = new StringBuilder();
			lock (values)
			{
				foreach (var kv in values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
				{
					text.Append(kv.Value is int ? "int" : "string").Append('\t').Append(Escape(kv.Key)).Append('\t')
						.Append(Escape(kv.Value.ToString())).Append('\n');
				}
			}
			File.WriteAllText(_path, text.ToString());
		}

		internal static void Load(string path)
		{
			lock (values)
			{
				_path = path;
				values.Clear();
				if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), value = Unescape(parts[2]);
					if (parts[0] == "string") values[key] = value;
					else if (parts[0] == "int" && int.TryParse(value, out int i)) values[key] = i;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXWebPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public enum SystemLanguage
	{
		English,
		Portuguese
	}
}
