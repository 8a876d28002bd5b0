// Stand-in for Unity's PlayerPrefs: key=value lines in a text file (PLAYER_PREFS, else playerprefs.txt), written on every Set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath
		{
			get { string p = Environment.GetEnvironmentVariable("PLAYER_PREFS"); return string.IsNullOrEmpty(p) ? "playerprefs.txt" : p; }
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('=');
						if (i > 0) prefs[line.Substring(0, i)] = line.Substring(i + 1);
					}
				return prefs;
			}
		}

		/// <summary>
		/// The whole file is rewritten on every set, while Unity keeps changes until Save or quit;
		/// values are untyped text here, so GetInt can read a key saved by SetString.
		/// </summary>
		static void Set(string key, string value)
		{
			Prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in prefs) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue)
		{
			int r; return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue)
		{
			float r; return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		internal static void Reset() { prefs = null; }
	}
}
