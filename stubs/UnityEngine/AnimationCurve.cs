// Stand-in for UnityEngine's AnimationCurve and Keyframe: Hermite curve evaluation as Unity does it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WrapMode also has Default, Once and Clamp; only these three exist here.
	/// </summary>
	public enum WrapMode { Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public float inWeight { get; set; }
		public float outWeight { get; set; }
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
			inWeight = outWeight = 1f / 3f;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> _keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
		public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;
		public Keyframe[] keys
		{
			get { return _keys.ToArray(); }
			set { _keys.Clear(); if (value != null) _keys.AddRange(value); _keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return _keys.Count; } }

		public float Evaluate(float time)
		{
			int n = _keys.Count;
			if (n == 0) return 0f;
			if (n == 1) return _keys[0].value;
			float t0 = _keys[0].time, t1 = _keys[n - 1].time, len = t1 - t0;
			if (time < t0) time = Wrap(preWrapMode, time, t0, len);
			else if (time > t1) time = Wrap(postWrapMode, time, t0, len);
			if (time <= t0) return _keys[0].value;
			if (time >= t1) return _keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= _keys[i + 1].time) i++;
			var a = _keys[i]; var b = _keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			// Weights are ignored here, so this always gives the unweighted curve. Unity applies
			// the weights when a key's weightedMode is set, which this Keyframe lacks.
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
		}
		static float Wrap(WrapMode mode, float time, float start, float len)
		{
			if (len <= 0f) return start;
			if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, len);
			if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, len);
			return time;
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
