using System.Collections.Generic;

namespace FrozenFramework.ReusableObject
{
	/// <summary>
	/// A pool of objects by type: rising hands out a free object (made by the creator only when none
	/// is free) and counts it live; downing takes a live one back.
	/// </summary>
	public class ReusableObjectsFactory<T>
	{
		private ICreateReusableObject<T> _creator;
		private Dictionary<T, Stack<IReusableObject<T>>> _free = new Dictionary<T, Stack<IReusableObject<T>>>();
		private Dictionary<T, List<IReusableObject<T>>> _live = new Dictionary<T, List<IReusableObject<T>>>();

		public ReusableObjectsFactory(ICreateReusableObject<T> creator)
		{
			_creator = creator;
		}

		/// <summary>
		/// The object is not activated here; the caller activates it.
		/// </summary>
		public IReusableObject<T> RiseReusableObject(T type)
		{
			Stack<IReusableObject<T>> free = Free(type);
			IReusableObject<T> obj = free.Count > 0 ? free.Pop() : _creator.Create(type);
			Live(type).Add(obj);
			return obj;
		}

		/// <summary>
		/// An object that is not live is ignored, as pooled objects call this from every Deactivate.
		/// </summary>
		public void DownReusableObject(IReusableObject<T> obj)
		{
			if (Live(obj.Type).Remove(obj))
			{
				Free(obj.Type).Push(obj);
			}
		}

		public int GetLiveNumberOfObjects(T type)
		{
			return Live(type).Count;
		}

		/// <summary>
		/// Walks a copy of the live objects, since each Deactivate downs its object during the loop.
		/// </summary>
		public void DeactivateAll()
		{
			var live = new List<IReusableObject<T>>();
			foreach (var objects in _live.Values)
			{
				live.AddRange(objects);
			}
			foreach (var obj in live)
			{
				obj.Deactivate();
			}
		}

		private Stack<IReusableObject<T>> Free(T type)
		{
			Stack<IReusableObject<T>> free;
			if (!_free.TryGetValue(type, out free))
			{
				free = new Stack<IReusableObject<T>>();
				_free.Add(type, free);
			}
			return free;
		}

		private List<IReusableObject<T>> Live(T type)
		{
			List<IReusableObject<T>> live;
			if (!_live.TryGetValue(type, out live))
			{
				live = new List<IReusableObject<T>>();
				_live.Add(type, live);
			}
			return live;
		}
	}
}
