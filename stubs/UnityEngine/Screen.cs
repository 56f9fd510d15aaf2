// Stand-in for UnityEngine's Screen and Cursor: a fixed-size screen (1920x1080 unless the host sets another) and the cursor state.
namespace UnityEngine
{
	public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
	public enum CursorLockMode { None, Locked, Confined }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; } = true;
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

		/// <summary>Stand-in's own: the host's window size.</summary>
		public static void SetSize(int w, int h) { width = w; height = h; }
		public static void SetResolution(int w, int h, bool fullscreen) { SetSize(w, h); fullScreen = fullscreen; }
		public static void SetResolution(int w, int h, FullScreenMode mode) { SetSize(w, h); fullScreenMode = mode; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}
}
