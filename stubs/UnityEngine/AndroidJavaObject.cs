// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject, here a wrapper over a .NET object that
// a plug-in stand-in hands back, called by member name as the Java bridge would. Not Unity's code.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		readonly object _target;

		// Host ctor: wraps a .NET object.
		public AndroidJavaObject(object target)
		{
			_target = target;
		}

		// Calls the wrapped object's method of that name and argument count; a T of AndroidJavaObject wraps the result.
		public T Call<T>(string methodName, params object[] args)
		{
			args = args ?? new object[0];
			foreach (MethodInfo m in _target.GetType().GetMethods(Flags))
			{
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
				{
					return Result<T>(m.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, args, null));
				}
			}
			throw new MissingMethodException(_target.GetType().Name, methodName);
		}

		// Reads a field or property of the wrapped object.
		public T Get<T>(string fieldName)
		{
			FieldInfo f = _target.GetType().GetField(fieldName, Flags);
			if (f != null) return Result<T>(f.GetValue(_target));
			PropertyInfo p = _target.GetType().GetProperty(fieldName, Flags);
			if (p != null) return Result<T>(p.GetValue(_target));
			throw new MissingFieldException(_target.GetType().Name, fieldName);
		}

		static T Result<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default : (T)(object)new AndroidJavaObject(value);
			if (value is T t) return t;
			return (T)Convert.ChangeType(value, typeof(T));
		}
	}
}
