// Stand-in for UnityEngine's Screen and Cursor: a fixed-size screen (1920x1080 unless the host sets another) and the cursor state.
namespace UnityEngine
{
	public enum CursorLockMode { None }

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		/// <summary>Stand-in's own: the host's window size.</summary>
		public static void SetSize(int w, int h) { width = w; height = h; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}
}
