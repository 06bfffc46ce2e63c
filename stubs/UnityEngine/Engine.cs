// Stand-in for the Unity engine (UnityEngine): the player loop, scene bookkeeping, message dispatch and
// the trigger check, plus the host API (Engine) that the player and tests drive it with. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Live scene objects in creation order (prefabs and destroyed objects are taken out).
		internal static readonly List<GameObject> Scene = new List<GameObject>();
		// Bumped by NewScene: objects made before it count as destroyed.
		internal static int Generation;
		internal static bool InFixedStep;

		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly object queueLock = new object();
		static List<(string obj, string method, string arg)> queued = new List<(string, string, string)>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static double fixedAccumulator;

		public static event Action SceneStarting;
		public static event Action<float> AnimationPump;

		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				// By index, so objects added while the caller walks the list are seen too.
				for (int i = 0; i < Scene.Count; i++)
				{
					if (Scene[i].Alive) yield return Scene[i];
				}
			}
		}

		public static void NewScene(string prefsPath)
		{
			Generation++;
			Scene.Clear();
			pendingDestroy.Clear();
			lock (queueLock) queued.Clear();
			overlaps.Clear();
			fixedAccumulator = 0;
			InFixedStep = false;
			Time.Reset();
			Input.Reset();
			Screen.sleepTimeout = -2;
			Application.HasQuit = false;
			AudioListener.volume = 1;
			AudioSource.Playing.Clear();
			PlayerPrefs.Load(prefsPath);
			SceneStarting?.Invoke();
		}

		public static void SendMessageLater(string objectName, string method, string arg)
		{
			lock (queueLock) queued.Add((objectName, method, arg));
		}

		public static GameObject MakePrefab(GameObject root)
		{
			foreach (GameObject o in root.Tree())
			{
				o.InScene = false;
				Scene.Remove(o);
			}
			return root;
		}

		public static void RunFrame(float dt)
		{
			float scaled = dt * Time.timeScale;
			Time.Advance(scaled);

			// 1) messages from the Java side
			List<(string obj, string method, string arg)> messages;
			lock (queueLock)
			{
				messages = queued;
				queued = new List<(string, string, string)>();
			}
			foreach (var m in messages)
			{
				GameObject target = GameObject.Find(m.obj);
				if (target == null) Debug.Log("SendMessageLater: no active object " + m.obj + " for " + m.method + "(" + m.arg + ")");
				else target.SendMessage(m.method, m.arg);
			}

			// 2) Awake/OnEnable, then Start, until nothing new
			AwakeAndStart();

			// 3) fixed steps, each followed by the trigger check
			fixedAccumulator += scaled;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				InFixedStep = true;
				try
				{
					foreach (MonoBehaviour b in Behaviours()) Tick(b, Msg.FixedUpdate, null);
					TriggerCheck();
				}
				finally { InFixedStep = false; }
			}

			// 4) Update; 5) LateUpdate
			foreach (MonoBehaviour b in Behaviours()) Tick(b, Msg.Update, null);
			foreach (MonoBehaviour b in Behaviours()) Tick(b, Msg.LateUpdate, null);

			// 6) sprite animations; 7) audio (unscaled time)
			AnimationPump?.Invoke(scaled);
			AudioSource.Advance(dt);

			// 8) destroys; 9) one-frame input
			DestroyPending();
			Input.EndFrame();
		}

		internal static void Register(GameObject o)
		{
			o.InScene = true;
			Scene.Add(o);
		}

		internal static void QueueDestroy(Object o)
		{
			if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void DestroyPending()
		{
			if (pendingDestroy.Count == 0) return;
			foreach (Object o in pendingDestroy)
			{
				if (o is GameObject go)
				{
					if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
					foreach (GameObject d in go.Tree())
					{
						// Destroyed objects and components get no OnDisable or OnDestroy message
						// here, unlike Unity, which sends both.
						d.Destroyed = true;
						foreach (Component c in d.Components) c.Destroyed = true;
					}
				}
				else if (o is Component c && !(c is Transform))
				{
					c.Destroyed = true;
					c.gameObject.Components.Remove(c);
				}
				else o.Destroyed = true;
			}
			pendingDestroy.Clear();
			Scene.RemoveAll(g => g.Destroyed);
		}

		// The behaviours on active scene objects, as they are when a step begins.
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in Scene)
			{
				if (!o.active || !o.Alive) continue;
				foreach (Component c in o.Components)
				{
					if (c is MonoBehaviour b) list.Add(b);
				}
			}
			return list;
		}

		static void AwakeAndStart()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.Awoken || !b.Alive || !b.gameObject.active) continue;
					b.Awoken = true;
					again = true;
					Call(b, b.Table[(int)Msg.Awake], null);
					if (Ready(b)) Call(b, b.Table[(int)Msg.OnEnable], null);
				}
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.Started || !Ready(b)) continue;
					b.Started = true;
					again = true;
					Call(b, b.Table[(int)Msg.Start], null);
				}
			}
		}

		// An awoken, enabled behaviour on an active, live scene object.
		static bool Ready(MonoBehaviour b)
		{
			return b.Awoken && b.enabled && b.Alive && b.gameObject.InScene && b.gameObject.active && b.gameObject.Alive;
		}

		// A loop message; a behaviour that has not started gets Start first.
		static void Tick(MonoBehaviour b, Msg msg, object arg)
		{
			if (!Ready(b)) return;
			if (!b.Started)
			{
				b.Started = true;
				Call(b, b.Table[(int)Msg.Start], null);
				if (!Ready(b)) return;
			}
			MethodInfo m = b.Table[(int)msg];
			if (m != null) Call(b, m, arg == null ? null : new[] { arg });
		}

		// Called by GameObject.active when an object turns active: OnEnable for its awoken behaviours.
		internal static void Enabled(GameObject o)
		{
			if (!o.InScene || !o.Alive) return;
			for (int i = 0; i < o.Components.Count; i++)
			{
				if (o.Components[i] is MonoBehaviour b && Ready(b)) Call(b, b.Table[(int)Msg.OnEnable], null);
			}
		}

		internal static void Send(GameObject o, string method, bool withArg, object arg)
		{
			if (!o.InScene || !o.Alive || !o.active) return;
			for (int i = 0; i < o.Components.Count; i++)
			{
				if (!(o.Components[i] is MonoBehaviour b) || !b.enabled || !b.Alive) continue;
				MethodInfo m = Messages.Find(b.GetType(), method, withArg, arg);
				// A message that no behaviour takes is dropped silently here, while Unity's
				// SendMessage, which requires a receiver by default, logs an error.
				if (m != null) Call(b, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
		}

		internal static void Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return;
			try
			{
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				// As the engine does: the exception is logged and the loop goes on.
				Console.Error.WriteLine("Exception in " + m.DeclaringType.Name + "." + m.Name + ": " + e);
			}
		}

		static void TriggerCheck()
		{
			List<Collider> colliders = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (GameObject o in Scene)
			{
				if (!o.active || !o.Alive) continue;
				foreach (Component c in o.Components)
				{
					if (c is Collider col && col.enabled)
					{
						colliders.Add(col);
						bounds.Add(col.bounds);
					}
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					// Pairs come from touching axis-aligned bounds alone: isTrigger and Rigidbody
					// are not checked, disabled behaviours get nothing, and no OnTriggerExit is
					// ever sent. Unity sends trigger messages only when one collider is a trigger
					// and one object has a Rigidbody, delivers them to disabled behaviours too,
					// and sends OnTriggerExit when a pair separates.
					if (colliders[i].gameObject != colliders[j].gameObject && bounds[i].Intersects(bounds[j])) now.Add((colliders[i], colliders[j]));
				}
			}
			HashSet<(Collider, Collider)> before = overlaps;
			overlaps = now;
			foreach ((Collider a, Collider b) in now)
			{
				Msg msg = before.Contains((a, b)) ? Msg.OnTriggerStay : Msg.OnTriggerEnter;
				SendTrigger(a.gameObject, msg, b);
				SendTrigger(b.gameObject, msg, a);
			}
		}

		static void SendTrigger(GameObject o, Msg msg, Collider other)
		{
			if (!o.active) return;
			for (int i = 0; i < o.Components.Count; i++)
			{
				if (o.Components[i] is MonoBehaviour b && b.Table[(int)msg] != null) Tick(b, msg, other);
			}
		}
	}

	internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter, OnTriggerStay }

	// Message methods by name, whatever their visibility, looked up once per type.
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, MethodInfo[]> tables = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> found = new Dictionary<(Type, string, Type), MethodInfo>();

		internal static MethodInfo[] Table(Type t)
		{
			lock (tables)
			{
				if (tables.TryGetValue(t, out MethodInfo[] table)) return table;
				string[] names = Enum.GetNames(typeof(Msg));
				table = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					bool trigger = i >= (int)Msg.OnTriggerEnter;
					table[i] = Lookup(t, names[i], trigger ? typeof(Collider) : null, !trigger);
				}
				return tables[t] = table;
			}
		}

		// A method with one parameter that takes the argument, else one without parameters.
		internal static MethodInfo Find(Type t, string name, bool withArg, object arg)
		{
			Type argType = withArg ? (arg == null ? typeof(object) : arg.GetType()) : null;
			lock (found)
			{
				if (found.TryGetValue((t, name, argType), out MethodInfo m)) return m;
				m = (withArg ? Lookup(t, name, argType, false) : null) ?? Lookup(t, name, null, true);
				return found[(t, name, argType)] = m;
			}
		}

		static MethodInfo Lookup(Type t, string name, Type argType, bool noArgs)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (noArgs && ps.Length == 0) return m;
					if (!noArgs && ps.Length == 1 && (argType == typeof(object) ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType))) return m;
				}
			}
			return null;
		}
	}
}
