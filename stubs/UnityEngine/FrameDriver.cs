// Stand-in's own frame loop (not engine API): runs one engine frame with a given time step; used by host/ and tests.
using System;

namespace UnityEngine
{
	public static class FrameDriver
	{
		static float _fixedAccum;

		public static int frameCount { get; private set; }

		/// <summary>Runs one frame: input edges, Start, fixed steps (FixedUpdate + physics), Update, coroutines, Invoke, LateUpdate, end of frame, destroys.</summary>
		public static void Step(float dt)
		{
			frameCount++;
			Time.BeginFrame(dt);
			Input.BeginFrame();
			Engine.RunPendingStarts();

			_fixedAccum += Time.deltaTime;
			float fdt = Time.fixedDeltaTime;
			while (fdt > 0f && _fixedAccum >= fdt - 1e-5f)
			{
				_fixedAccum -= fdt;
				Time._inFixedStep = true;
				Time.AdvanceFixed(fdt);
				try
				{
					Engine.RunUpdates(2);
					try { Physics.Simulate(fdt); } catch (Exception e) { Debug.LogException(e); }
					Engine.RunCoroutines(2);
				}
				finally { Time._inFixedStep = false; }
			}

			Engine.RunPendingStarts();
			Engine.RunUpdates(0);
			Engine.RunCoroutines(0);
			Engine.RunInvokes();
			Engine.RunUpdates(1);
			Engine.RunCoroutines(3);
			Engine.RunDestroyQueue();
		}

		/// <summary>Destroys every object and clears all engine state.</summary>
		public static void Reset()
		{
			Engine.ResetAll();
			frameCount = 0;
			_fixedAccum = 0f;
			Time.ResetAll();
			Input.ResetAll();
			Screen.SetSize(1920, 1080);
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			Application.ResetAll();
			PlayerPrefs.ResetCache();
		}
	}
}
