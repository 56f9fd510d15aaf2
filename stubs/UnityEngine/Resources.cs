// Stand-in for UnityEngine's Resources: there are no asset bundles, so every load gives null.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return null; }
		public static Object Load(string path, Type systemTypeInstance) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}
