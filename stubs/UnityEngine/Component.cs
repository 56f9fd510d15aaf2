// Stand-in for UnityEngine's Component and Behaviour: a part of a GameObject, delegating lookups to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Component also offers tag, CompareTag and SendMessage; this one has none of them.
	/// </summary>
	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject != null ? _gameObject.transform : null; } }
		public override string name { get { return _gameObject != null ? _gameObject.name : ""; } set { if (_gameObject != null) _gameObject.name = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

		/// <summary>Called on a fresh copy after Instantiate copied the fields.</summary>
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_destroyed || _gameObject == null || !_gameObject.activeInHierarchy) return;
				if (value) Engine.Activate(this); else Engine.CallOnDisable(this);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy; } }
	}
}
