// Stand-in for UnityEngine's Application: data path from GAME_DATA_DIR, Quit as a flag and event the host reads.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		static string _dataPath;

		/// <summary>Stand-in's own: set once Quit was called; the host stops.</summary>
		public static bool quitRequested { get; private set; }
		public static event Action quitting;

		public static string persistentDataPath
		{
			get
			{
				if (_dataPath == null)
				{
					var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					_dataPath = !string.IsNullOrEmpty(env) ? env
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "DeathSquared");
					Directory.CreateDirectory(_dataPath);
				}
				return _dataPath;
			}
		}
		/// <summary>
		/// The system language is always English here, unlike Unity, which reports the language of
		/// the device the game runs on.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void Quit() { Quit(0); }
		/// <summary>
		/// The exit code is ignored and the process keeps running. Unlike Unity's Quit, this only
		/// sets quitRequested and raises quitting, and it does so once.
		/// </summary>
		public static void Quit(int exitCode)
		{
			if (quitRequested) return;
			quitRequested = true;
			Debug.Log("Application.Quit");
			quitting?.Invoke();
		}

		internal static void ResetAll() { quitRequested = false; _dataPath = null; }
	}
}
