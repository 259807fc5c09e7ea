// Stand-in for the Unity engine: the base of every engine object, with Unity's destroyed-equals-null
// rule, end-of-frame Destroy and Instantiate's copying of a GameObject or an asset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0.0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, t));
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				return copy;
			}
			GameObject clone = go.Copy();
			clone.Awaken();
			return clone;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject;
			if (go == null)
				return Instantiate(original);
			GameObject clone = go.Copy();
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.Awaken();
			return clone;
		}

		// Unity calls a behaviour's messages whether they are public or private; an exception in one
		// is logged and the frame goes on.
		internal static void Send(object target, string message)
		{
			MethodInfo m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (m != null)
					m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.GetType().Name + " in " + target.GetType().Name + "." + message + ": " + e.Message);
			}
		}
	}
}
