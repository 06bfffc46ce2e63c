// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour
// and the HideInInspector attribute. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool Destroyed;
		internal int Generation = Engine.Generation;

		internal bool Alive { get { return !Destroyed && Generation == Engine.Generation; } }

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsLive(Object o) { return !ReferenceEquals(o, null) && o.Alive; }

		// A destroyed object (or one from before the last NewScene) equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool la = IsLive(a), lb = IsLive(b);
			return la && lb ? ReferenceEquals(a, b) : la == lb;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return IsLive(o); }

		public static void Destroy(Object obj)
		{
			if (obj) Engine.QueueDestroy(obj);
		}

		/// <summary>
		/// Empty here, so an object marked this way still counts as destroyed after the next
		/// NewScene, unlike Unity, which keeps it across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Copies the whole tree into the scene; fields that point inside the tree point at the copies.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copies = new List<Component>();
			GameObject copy = CloneTree(root, null, map, copies);
			copy.transform.localPosition = position ?? root.transform.position;
			copy.transform.localRotation = position.HasValue ? rotation : root.transform.rotation;
			foreach (Component c in copies) Remap(c, map);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			var o = new GameObject(source.name);
			o.tag = source.tag;
			o.layer = source.layer;
			o.SetActiveFlag(source.active);
			Transform t = o.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) t.SetParentRaw(parent);
			map[source] = o;
			map[source.transform] = t;
			foreach (Component c in source.Components)
			{
				if (c is Transform) continue;
				Component copy = c.CloneFor(o);
				o.Components.Add(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in source.transform.Children) CloneTree(child.gameObject, t, map, copies);
			return o;
		}

		static readonly Dictionary<Type, List<FieldInfo>> refFields = new Dictionary<Type, List<FieldInfo>>();

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in RefFields(c.GetType()))
			{
				object value = f.GetValue(c);
				if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
				else if (value is Object[] array && Array.Exists(array, e => e is not null && map.ContainsKey(e)))
				{
					var remapped = (Object[])array.Clone();
					for (int i = 0; i < remapped.Length; i++)
					{
						if (remapped[i] is not null && map.TryGetValue(remapped[i], out Object m)) remapped[i] = m;
					}
					f.SetValue(c, remapped);
				}
			}
		}

		static List<FieldInfo> RefFields(Type type)
		{
			if (refFields.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (!f.FieldType.IsValueType && f.FieldType != typeof(string) && !f.IsInitOnly) list.Add(f);
				}
			}
			return refFields[type] = list;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool InScene;
		bool _active = true;

		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; }

		public GameObject gameObject { get { return this; } }

		// A new object is in the scene, active.
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Components.Add(transform);
			Engine.Register(this);
		}

		// Unity 3's own flag of the object; turning it on calls OnEnable of its awoken behaviours.
		public bool active
		{
			get { return _active; }
			set
			{
				// Turning an object off calls no OnDisable here, unlike Unity.
				if (_active == value) return;
				_active = value;
				if (value) Engine.Enabled(this);
			}
		}

		internal void SetActiveFlag(bool value) { _active = value; }

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject o in Tree()) o.active = state;
		}

		// This object and every one below it, parents first.
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.Children.ToArray())
			{
				foreach (GameObject o in child.gameObject.Tree()) yield return o;
			}
		}

		public T AddComponent<T>() where T : Component
		{
			// Awake and OnEnable wait for the next frame's pass here, while Unity calls them
			// inside AddComponent for an active object.
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			Components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in Components)
			{
				if (c is T t) return t;
			}
			return null;
		}

		// Components of this object and of the active objects below it.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject o in Tree())
			{
				if (!o.active) continue;
				foreach (Component c in o.Components)
				{
					if (c is T t) list.Add(t);
				}
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null); }

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value); }

		// Active, non-prefab, not destroyed scene objects only.
		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.Scene)
			{
				if (o.name == name && o._active && o.Alive) return o;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }

		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		internal virtual Component CloneFor(GameObject o)
		{
			// MemberwiseClone copies every field, including private non-serialized ones, and the
			// copy shares lists and arrays with the original. An Object array is replaced only
			// when it points into the tree. Unity's Instantiate copies only serialized fields,
			// each into new storage.
			var c = (Component)MemberwiseClone();
			c.gameObject = o;
			c.Destroyed = false;
			c.Generation = Engine.Generation;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken, Started;
		MethodInfo[] _table;

		internal MethodInfo[] Table { get { return _table ?? (_table = Messages.Table(GetType())); } }

		internal override Component CloneFor(GameObject o)
		{
			var c = (MonoBehaviour)base.CloneFor(o);
			c.Awoken = c.Started = false;
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
