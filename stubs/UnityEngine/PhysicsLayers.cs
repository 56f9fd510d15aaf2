// Stand-in for UnityEngine's layer collision matrix (the physics settings): pairs of layers that do not collide, read from ProjectSettings/LayerCollisions.txt beside the assemblies.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Physics
	{
		static bool[,] _ignoredLayers;

		/// <summary>True when the two colliders' layers do not collide.</summary>
		static bool LayersIgnored(Collider a, Collider b)
		{
			if (_ignoredLayers == null)
			{
				_ignoredLayers = new bool[32, 32];
				string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "LayerCollisions.txt");
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
						if (words.Length < 2 || words[0].StartsWith("#")) continue;
						int la = LayerMask.NameToLayer(words[0]), lb = LayerMask.NameToLayer(words[1]);
						if (la >= 0 && lb >= 0) _ignoredLayers[la, lb] = _ignoredLayers[lb, la] = true;
					}
			}
			return _ignoredLayers[a.gameObject.layer, b.gameObject.layer];
		}
	}
}
