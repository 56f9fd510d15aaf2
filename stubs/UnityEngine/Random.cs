// Stand-in for UnityEngine's Random: seeded xorshift128 generator with Unity's ranges.
using System;

namespace UnityEngine
{
	public static class Random
	{
		[Serializable]
		public struct State { internal uint s0, s1, s2, s3; }

		/// <summary>
		/// Unity lets callers save and restore this through the public Random.state property; this
		/// stub keeps it private and has no such property.
		/// </summary>
		static State _s;

		static Random() { InitState(Environment.TickCount); }

		public static void InitState(int seed)
		{
			unchecked
			{
				_s.s0 = (uint)seed;
				_s.s1 = _s.s0 * 1812433253u + 1u;
				_s.s2 = _s.s1 * 1812433253u + 1u;
				_s.s3 = _s.s2 * 1812433253u + 1u;
			}
			_seed = seed;
		}
		static int _seed;
		[Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
		public static int seed { get { return _seed; } set { InitState(value); } }

		static uint Next()
		{
			uint t = _s.s0 ^ (_s.s0 << 11);
			_s.s0 = _s.s1; _s.s1 = _s.s2; _s.s2 = _s.s3;
			_s.s3 = _s.s3 ^ (_s.s3 >> 19) ^ t ^ (t >> 8);
			return _s.s3;
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; } }
		public static float Range(float minInclusive, float maxInclusive) { float t = value; return minInclusive * (1f - t) + maxInclusive * t; }
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive) return minInclusive;
			if (maxExclusive > minInclusive) return minInclusive + (int)(Next() % (uint)((long)maxExclusive - minInclusive));
			return minInclusive - (int)(Next() % (uint)((long)minInclusive - maxExclusive));
		}
	}
}
