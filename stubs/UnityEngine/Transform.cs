// Stand-in for the Unity engine (UnityEngine): Transform (local and world position, rotation and scale
// through the parent chain, parenting, FindChild, Translate, Rotate). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Scale(_parent.lossyScale, localScale); }
		}

		// Setting it keeps the world position, rotation and scale; null makes it a root.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null) _parent.Children.Remove(this);
				_parent = null;
				if (value != null) SetParentRaw(value);
				position = p;
				rotation = r;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		internal void SetParentRaw(Transform p)
		{
			_parent = p;
			p.Children.Add(this);
		}

		// A direct child by name, whatever its active flag.
		public Transform FindChild(string name)
		{
			foreach (Transform child in Children)
			{
				if (child.gameObject.name == name) return child;
			}
			return null;
		}

		// Moves in its own space: the offset is turned by the rotation, not scaled.
		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		// Turns about its own axes by the given degrees.
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = localPosition + localRotation * Scale(localScale, p);
			return _parent == null ? w : _parent.TransformPoint(w);
		}

		Vector3 InverseTransformPoint(Vector3 w)
		{
			if (_parent != null) w = _parent.InverseTransformPoint(w);
			Vector3 v = Quaternion.Inverse(localRotation) * (w - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}
