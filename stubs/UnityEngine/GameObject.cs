// Stand-in for UnityEngine's GameObject: components, activation (Awake/OnEnable/OnDisable cascade), layer, tag, SendMessage, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public int layer { get; set; }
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
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool CompareTag(string tag) { return this.tag == tag; }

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
		public Component GetComponent(string type)
		{
			foreach (var c in _components) if (!c._destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>() { var l = new List<T>(); CollectOwn(typeof(T), l); return l.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); CollectOwn(typeof(T), results); }
		public Component[] GetComponents(Type type) { var l = new List<Component>(); CollectOwn(type, l); return l.ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>(); CollectChildren(type, l, includeInactive, true); return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectChildren(typeof(T), l, includeInactive, false); return l.ToArray(); }
		public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); CollectChildren(typeof(T), results, false, false); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectChildren(typeof(T), results, includeInactive, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); CollectChildren(type, l, includeInactive, false); return l.ToArray(); }

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
		public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (var t = _transform; t != null; t = t._parent)
				if (includeInactive || t._gameObject.activeInHierarchy) { var c = t._gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var l = new List<T>();
			for (var t = _transform; t != null; t = t._parent)
				if (includeInactive || t._gameObject.activeInHierarchy) t._gameObject.CollectOwn(typeof(T), l);
			return l.ToArray();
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
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in _components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb._destroyed || !mb.enabled) continue;
				received |= Engine.CallMessage(mb, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (var ch in _transform._children.ToArray()) ch._gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		// ---- statics ----
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				string first = path.Split('/')[0];
				string rest = path.Substring(first.Length).TrimStart('/');
				foreach (var go in Engine.AllGameObjects())
					if (go.transform._parent == null && go.name == first && go.activeInHierarchy)
					{
						if (rest.Length == 0) return go;
						var t = go.transform.Find(rest);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (var go in Engine.AllGameObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.AllGameObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (var go in Engine.AllGameObjects()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
