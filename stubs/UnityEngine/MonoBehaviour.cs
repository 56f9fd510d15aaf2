// Stand-in for UnityEngine's MonoBehaviour: script base with coroutines and Invoke, driven by FrameDriver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _onEnabled, _started, _startQueued;
		internal Engine.LifeMethods _life;

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c._methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		// ---- invoke ----
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine: a stack of nested enumerators and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _root;
		internal string _methodName;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done;
		internal int _waitKind;		// 0 next frame, 1 seconds, 2 fixed update, 3 end of frame, 4 other coroutine
		internal int _waitFrame;
		internal float _waitUntil;
		internal Coroutine _waitFor;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
}
