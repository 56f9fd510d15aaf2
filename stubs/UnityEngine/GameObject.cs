// Stand-in for UnityEngine's GameObject: components, activation (Awake/OnEnable/OnDisable cascade), layer, tag, SendMessage, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		/// <summary>
		/// Any int is accepted as a layer here, unlike Unity, which rejects a layer outside 0 to
		/// 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed) return false;
				for (var t = _transform; t != null; t = t._parent)
					if (!t._gameObject._activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_destroyed || _activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was && !now) Engine.DeactivateHierarchy(this);
			else if (!was && now) Engine.ActivateHierarchy(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.RegisterComponent(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); CollectOwn(typeof(T), l); return l.ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>(); CollectChildren(type, l, includeInactive, true); return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectChildren(typeof(T), l, includeInactive, false); return l.ToArray(); }

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (var t = _transform; t != null; t = t._parent)
				if (includeInactive || t._gameObject.activeInHierarchy) { var c = t._gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}

		void CollectOwn<T>(Type type, List<T> into)
		{
			foreach (var c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) into.Add((T)(object)c);
		}
		void CollectChildren<T>(Type type, List<T> into, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			CollectOwn(type, into);
			if (firstOnly && into.Count > 0) return;
			foreach (var ch in _transform._children.ToArray())
			{
				if (ch._destroyed) continue;
				if (!includeInactive && !ch._gameObject._activeSelf) continue;
				ch._gameObject.CollectChildren(type, into, includeInactive, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}

		// ---- messages ----
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in _components.ToArray())
			{
				var mb = c as MonoBehaviour;
				// Disabled behaviours are skipped here, while Unity's SendMessage also calls the
				// method on disabled MonoBehaviours.
				if (mb == null || mb._destroyed || !mb.enabled) continue;
				received |= Engine.CallMessage(mb, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
