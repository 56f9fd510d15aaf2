// Stand-in for UnityEngine's Time: game and unscaled clocks advanced by FrameDriver.
namespace UnityEngine
{
	public static class Time
	{
		internal static bool _inFixedStep;
		static float _deltaTime;
		static double _time, _fixedTime, _unscaledTime;	// kept in double, as the engine does

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float deltaTime { get { return _inFixedStep ? fixedDeltaTime : _deltaTime; } }
		public static float time { get { return (float)(_inFixedStep ? _fixedTime : _time); } }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get { return (float)_unscaledTime; } }
		public static float smoothDeltaTime { get; private set; }
		public static int frameCount { get { return FrameDriver.frameCount; } }

		internal static void BeginFrame(float dt)
		{
			unscaledDeltaTime = dt;
			_unscaledTime += dt;
			_deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
			_time += _deltaTime;
			smoothDeltaTime = smoothDeltaTime == 0f ? _deltaTime : Mathf.Lerp(smoothDeltaTime, _deltaTime, 0.2f);
		}

		internal static void AdvanceFixed(float fdt) { _fixedTime += fdt; }

		internal static void ResetAll()
		{
			_deltaTime = unscaledDeltaTime = smoothDeltaTime = 0f;
			_time = _fixedTime = _unscaledTime = 0;
			timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f;
			_inFixedStep = false;
		}
	}
}
