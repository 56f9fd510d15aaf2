// Stand-in for the engine's scene core: object registry, lifecycle calls, coroutines, invokes, Instantiate copies and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class LifeMethods
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
		}
		sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }
		sealed class DestroyEntry { public Object obj; public float time; }

		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Component> _components = new List<Component>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> _destroyQueue = new List<DestroyEntry>();
		static readonly Dictionary<Type, LifeMethods> _lifeCache = new Dictionary<Type, LifeMethods>();
		static readonly Dictionary<(Type, string, int), MethodInfo> _methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// ---- registry ----
		internal static void Register(GameObject go) { _objects.Add(go); }
		internal static void RegisterComponent(Component c)
		{
			_components.Add(c);
			if (c is MonoBehaviour mb) { mb._life = GetLife(mb.GetType()); _behaviours.Add(mb); }
		}
		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			var l = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
				foreach (var go in _objects) if (!go._destroyed && (includeInactive || go.activeInHierarchy)) l.Add(go);
			if (type == typeof(GameObject)) return l;
			foreach (var c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c) && (includeInactive || c._gameObject.activeInHierarchy)) l.Add(c);
			return l;
		}

		// ---- reflection ----
		internal static LifeMethods GetLife(Type t)
		{
			if (_lifeCache.TryGetValue(t, out var lm)) return lm;
			lm = new LifeMethods
			{
				Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
				Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0), FixedUpdate = FindMethod(t, "FixedUpdate", 0),
				OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
			};
			_lifeCache[t] = lm;
			return lm;
		}
		/// <summary>Most derived instance method of that name with the given parameter count (any access level), below MonoBehaviour.</summary>
		internal static MethodInfo FindMethod(Type t, string name, int paramCount)
		{
			var key = (t, name, paramCount);
			if (_methodCache.TryGetValue(key, out var found)) return found;
			for (var ty = t; ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component); ty = ty.BaseType)
			{
				foreach (var m in ty.GetMethods(AnyInstance))
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			_methodCache[key] = found;
			return found;
		}
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
		{
			if (m == null) return null;
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			catch (Exception e) { Debug.LogException(e, mb); }
			return null;
		}
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			var m = FindMethod(mb.GetType(), name, 1);
			if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{ Call(mb, m, new[] { value }); return true; }
			m = FindMethod(mb.GetType(), name, 0);
			if (m != null) { Call(mb, m); return true; }
			return false;
		}

		// ---- activation ----
		internal static void Activate(Component c)
		{
			if (c._destroyed) return;
			var mb = c as MonoBehaviour;
			if (!c._awoken)
			{
				c._awoken = true;
				if (mb != null) Call(mb, mb._life.Awake);
				if (c._destroyed || !c._gameObject.activeInHierarchy) return;
			}
			if (mb != null && mb._enabled && !mb._onEnabled)
			{
				mb._onEnabled = true;
				Call(mb, mb._life.OnEnable);
				if (!mb._started && !mb._startQueued && !mb._destroyed) { mb._startQueued = true; _startQueue.Add(mb); }
			}
		}
		internal static void CallOnDisable(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb._onEnabled) return;
			mb._onEnabled = false;
			Call(mb, mb._life.OnDisable);
		}
		/// <summary>The object just became active in the hierarchy: Awake/OnEnable on it and its active children.</summary>
		internal static void ActivateHierarchy(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Activate(c);
			}
			foreach (var ch in go.transform._children.ToArray())
				if (!ch._destroyed && ch._gameObject._activeSelf && ch._gameObject.activeInHierarchy) ActivateHierarchy(ch._gameObject);
		}
		/// <summary>The object just became inactive in the hierarchy: OnDisable and coroutines stopped on it and its children.</summary>
		internal static void DeactivateHierarchy(GameObject go)
		{
			foreach (var c in go._components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed)
				{
					CallOnDisable(mb);
					StopCoroutines(mb, x => true);
				}
			foreach (var ch in go.transform._children.ToArray())
				if (!ch._destroyed && ch._gameObject._activeSelf) DeactivateHierarchy(ch._gameObject);
		}

		// ---- frame phases ----
		internal static void RunPendingStarts()
		{
			while (_startQueue.Count > 0)
			{
				var batch = _startQueue.ToArray();
				_startQueue.Clear();
				foreach (var mb in batch)
				{
					mb._startQueued = false;
					if (mb._destroyed || mb._started || !mb.isActiveAndEnabled) continue;
					mb._started = true;
					if (Call(mb, mb._life.Start) is IEnumerator e) StartCoroutine(mb, e, null);
				}
			}
		}
		internal static void RunUpdates(int which)
		{
			foreach (var mb in _behaviours.ToArray())
			{
				if (!mb._started || mb._destroyed || !mb._enabled) continue;
				var m = which == 0 ? mb._life.Update : which == 1 ? mb._life.LateUpdate : mb._life.FixedUpdate;
				if (m == null || !mb._gameObject.activeInHierarchy) continue;
				Call(mb, m);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner._destroyed || !owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { _owner = owner, _root = routine, _methodName = methodName };
			co._stack.Push(routine);
			_coroutines.Add(co);
			Advance(co);
			return co;
		}
		/// <summary>Runs the coroutine until it waits again or ends.</summary>
		static void Advance(Coroutine co)
		{
			while (!co._done)
			{
				if (co._stack.Count == 0) { co._done = true; break; }
				var top = co._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co._owner); co._done = true; break; }
				if (co._done) break;
				if (!more)
				{
					co._stack.Pop();
					// a waiting custom instruction finished: the parent goes on at once
					continue;
				}
				var cur = top is CustomYieldInstruction ? null : top.Current;
				if (top is CustomYieldInstruction) { co._waitKind = 0; co._waitFrame = FrameDriver.frameCount; return; }
				switch (cur)
				{
					case IEnumerator nested: co._stack.Push(nested); continue;
					case Coroutine other:
						if (other._done) continue;
						co._waitKind = 4; co._waitFor = other; return;
					case WaitForSeconds w: co._waitKind = 1; co._waitUntil = Time.time + w._seconds; return;
					case WaitForFixedUpdate _: co._waitKind = 2; return;
					case WaitForEndOfFrame _: co._waitKind = 3; return;
					default: co._waitKind = 0; co._waitFrame = FrameDriver.frameCount; return;
				}
			}
			_coroutines.Remove(co);
		}
		/// <summary>kind 0: after Update (frames, seconds, other coroutines); 2: after a fixed step; 3: end of frame.</summary>
		internal static void RunCoroutines(int kind)
		{
			foreach (var co in _coroutines.ToArray())
			{
				if (co._done) continue;
				bool ready;
				switch (co._waitKind)
				{
					case 0: ready = kind == 0 && FrameDriver.frameCount > co._waitFrame; break;
					case 1: ready = kind == 0 && Time.time >= co._waitUntil; break;
					case 4: ready = co._waitFor == null || co._waitFor._done; break;
					default: ready = co._waitKind == kind; break;
				}
				if (ready) Advance(co);
			}
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var co in _coroutines.ToArray())
				if (co._owner == (object)owner && match(co)) { co._done = true; _coroutines.Remove(co); }
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		internal static void RunInvokes()
		{
			foreach (var e in _invokes.ToArray())
			{
				if (!_invokes.Contains(e) || Time.time < e.time) continue;
				if (e.owner._destroyed) { _invokes.Remove(e); continue; }
				if (e.repeat > 0f) e.time += e.repeat; else _invokes.Remove(e);
				var m = FindMethod(e.owner.GetType(), e.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else Call(e.owner, m);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			_destroyQueue.Add(new DestroyEntry { obj = obj, time = Time.time + t });
		}
		internal static void RunDestroyQueue()
		{
			foreach (var e in _destroyQueue.ToArray())
				if (Time.time >= e.time) { _destroyQueue.Remove(e); DestroyNow(e.obj); }
			_objects.RemoveAll(o => o._destroyed);
			_components.RemoveAll(o => o._destroyed);
			_behaviours.RemoveAll(o => o._destroyed);
		}
		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform t) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && c._gameObject.activeInHierarchy) CallOnDisable(mb);
				DestroyComponent(c);
				c._gameObject._components.Remove(c);
			}
			else obj._destroyed = true;
		}
		static readonly HashSet<GameObject> _dying = new HashSet<GameObject>();
		static void DestroyGameObject(GameObject go)
		{
			if (_dying.Contains(go)) return;
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (var g in all) _dying.Add(g);
			try
			{
				if (go.activeInHierarchy)
					foreach (var g in all) foreach (var c in g._components.ToArray()) if (c is MonoBehaviour mb && !mb._destroyed) CallOnDisable(mb);
				foreach (var g in all) foreach (var c in g._components.ToArray()) DestroyComponent(c);
				var t = go.transform;
				if (t._parent != null) t._parent._children.Remove(t);
				foreach (var g in all) g._destroyed = true;
			}
			finally { foreach (var g in all) _dying.Remove(g); }
		}
		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var ch in go.transform._children.ToArray()) if (!ch._destroyed) Collect(ch._gameObject, into);
		}
		static void DestroyComponent(Component c)
		{
			if (c._destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				CancelInvokes(mb, null);
				if (mb._awoken) Call(mb, mb._life.OnDestroy);
			}
			c._destroyed = true;
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?._gameObject;
			if (srcGo == null)
			{
				var a = original.CloneAsset();
				a.name = original.name + "(Clone)";
				return a;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(srcGo, map);
			copy.name = srcGo.name + "(Clone)";
			foreach (var kv in map)
				if (kv.Key is Component sc && !(sc is Transform)) { CopyFields(sc, (Component)kv.Value, map); ((Component)kv.Value).OnCopied(); }
			var t = copy.transform;
			if (parent == null || worldSpace)
			{
				var st = srcGo.transform;
				t._localPosition = st.position; t._localRotation = st.rotation; t._localScale = st.lossyScale;
			}
			if (parent != null) t.SetParent(parent, worldSpace);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			if (copy.activeInHierarchy) ActivateHierarchy(copy);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			g._activeSelf = src._activeSelf;
			g.layer = src.layer; g.tag = src.tag; g.isStatic = src.isStatic; g.hideFlags = src.hideFlags;
			map[src] = g;
			var st = src.transform; var gt = g.transform;
			map[st] = gt;
			gt._localPosition = st._localPosition; gt._localRotation = st._localRotation; gt._localScale = st._localScale;
			foreach (var c in src._components)
			{
				if (c is Transform || c._destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc._gameObject = g;
				g._components.Add(nc);
				RegisterComponent(nc);
				map[c] = nc;
			}
			foreach (var ch in st._children)
			{
				if (ch._destroyed) continue;
				var cc = CloneTree(ch._gameObject, map);
				cc.transform._parent = gt;
				gt._children.Add(cc.transform);
			}
			return g;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst)._enabled = sb._enabled;
			for (var ty = src.GetType(); ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component); ty = ty.BaseType)
			{
				foreach (var f in ty.GetFields(AnyInstance))
				{
					// Every instance field below MonoBehaviour is copied, including private and
					// unserialized ones; only delegates and [NonSerialized] fields are skipped.
					// Unity's Instantiate copies only serialized fields and leaves the rest at
					// their constructor values.
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					if (a.Rank != 1) return a.Clone();
					var na = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
					return na;
			}
			var type = v.GetType();
			if (type.IsGenericType)
			{
				var gd = type.GetGenericTypeDefinition();
				if (gd == typeof(List<>))
				{
					var nl = (IList)Activator.CreateInstance(type);
					foreach (var item in (IList)v) nl.Add(Remap(item, map));
					return nl;
				}
				if (gd == typeof(Dictionary<,>))
				{
					var nd = (IDictionary)Activator.CreateInstance(type);
					foreach (DictionaryEntry de in (IDictionary)v) nd[Remap(de.Key, map)] = Remap(de.Value, map);
					return nd;
				}
			}
			// Any other reference, such as an instance of a plain class, stays shared between the
			// original and the copy here, whereas Unity's Instantiate gives the copy its own
			// instance of a serializable class.
			return v;
		}

		// ---- reset ----
		internal static void ResetAll()
		{
			foreach (var go in _objects.ToArray())
				if (!go._destroyed && go.transform._parent == null) DestroyNow(go);
			foreach (var go in _objects.ToArray()) if (!go._destroyed) DestroyNow(go);
			_objects.Clear(); _components.Clear(); _behaviours.Clear(); _startQueue.Clear();
			_coroutines.Clear(); _invokes.Clear(); _destroyQueue.Clear();
		}
	}
}
