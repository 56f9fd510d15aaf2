// Stand-in for UnityEngine's Object: identity, null-on-destroy, Instantiate (deep hierarchy copy), Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 61 }

	public class Object
	{
		static int _nextId;
		internal int _instanceId = ++_nextId;
		internal bool _destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }

		public override int GetHashCode() { return _instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !Alive(this)); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba) return aa == ba;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		/// <summary>Copy of a non-scene object (material, mesh...); scene objects go through Engine.CloneHierarchy.</summary>
		internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c._destroyed = false; c._instanceId = ++_nextId; return c; }

		// ---- Instantiate ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, null, null); }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// ---- Find ----
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			var list = new List<T>();
			foreach (var o in Engine.FindAll(typeof(T), includeInactive)) list.Add((T)o);
			return list.ToArray();
		}
	}
}
