// Stand-in for UnityEngine's Resources: there are no asset bundles, so unloading unused assets does nothing.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
