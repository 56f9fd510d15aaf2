// Stand-in for UnityEngine's PlayerPrefs: keys kept in a text file under persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, object>();
				try
				{
					if (File.Exists(FilePath))
						foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							var p = line.Split('\t');
							if (p.Length != 3) continue;
							var key = Unescape(p[1]); var val = Unescape(p[2]);
							if (p[0] == "i") _values[key] = int.Parse(val, CultureInfo.InvariantCulture);
							else if (p[0] == "f") _values[key] = float.Parse(val, CultureInfo.InvariantCulture);
							else _values[key] = val;
						}
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
				return _values;
			}
		}

		/// <summary>
		/// Every SetString, and every DeleteKey that removes a key, rewrites the whole file at
		/// once. Unity keeps changes in memory until Save is called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			try
			{
				var tmp = FilePath + ".tmp";
				File.WriteAllText(tmp, sb.ToString(), Encoding.UTF8);
				File.Move(tmp, FilePath, true);
			}
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message); }
		}

		/// <summary>Stand-in's own: forget the loaded values so the next access reads the file again.</summary>
		internal static void ResetCache() { _values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
