// Stand-in for the Unity engine (UnityEngine): colliders (Collider, BoxCollider, SphereCollider) with
// their world bounds, and Rigidbody. The trigger check itself is in Engine.cs. Not Unity's code.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// Axis-aligned, from the world position and the absolute world scale.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal Bounds WorldBounds(Vector3 center, Vector3 size)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds { get { return WorldBounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				Bounds b = WorldBounds(center, Vector3.zero);
				return new Bounds(b.center, new Vector3(d, d, d));
			}
		}
	}

	public class Rigidbody : Component
	{
		// Moves its transform.
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
	}
}
