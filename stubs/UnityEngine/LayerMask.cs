// Stand-in for UnityEngine's LayerMask: layer names from ProjectSettings/Layers.txt (lines `index name`) beside the assemblies.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		static string[] _names;
		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		static string[] Names
		{
			get
			{
				// Names are read once and then kept, so a later change to Layers.txt is not seen.
				// Unity takes layer names from the project's tag manager instead.
				if (_names != null) return _names;
				var names = new string[32];
				names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
				var path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var t = line.Trim();
						if (t.Length == 0 || t.StartsWith("#")) continue;
						int sp = t.IndexOf(' ');
						if (sp > 0 && int.TryParse(t.Substring(0, sp), out int i) && i >= 0 && i < 32) names[i] = t.Substring(sp + 1).Trim();
					}
				else Debug.LogWarning("LayerMask: " + path + " not found; only the builtin layers are known");
				return _names = names;
			}
		}

		public static int NameToLayer(string layerName)
		{
			var n = Names;
			for (int i = 0; i < 32; i++) if (n[i] != null && n[i] == layerName) return i;
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
			return mask;
		}
	}
}
