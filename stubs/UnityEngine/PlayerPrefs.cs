// Stand-in for Unity's UnityEngine.PlayerPrefs: typed keys kept in the text file PlayerPrefs.txt in
// Application.dataPath (one "type<TAB>key<TAB>value" line each), rewritten on every Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, KeyValuePair<char, string>> prefs = new Dictionary<string, KeyValuePair<char, string>>();

		static string FilePath => string.IsNullOrEmpty(Application.dataPath) ? null : Path.Combine(Application.dataPath, "PlayerPrefs.txt");

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) =>
			prefs.TryGetValue(key, out var v) && v.Key == 'i' ? int.Parse(v.Value, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") =>
			prefs.TryGetValue(key, out var v) && v.Key == 's' ? v.Value : defaultValue;
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");

		static void Set(string key, char type, string value)
		{
			prefs[key] = new KeyValuePair<char, string>(type, value);
			string path = FilePath;
			// When Application.dataPath is empty the value stays only in memory for this run; in
			// Unity a value set is written out at Save or on quit.
			if (path == null) return;
			var sb = new StringBuilder();
			foreach (var p in prefs) sb.Append(p.Value.Key).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, sb.ToString());
		}

		// Engine.Init: forget what is held and read the data folder's file again.
		internal static void Load()
		{
			prefs.Clear();
			string path = FilePath;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length == 3 && f[0].Length == 1) prefs[Unescape(f[1])] = new KeyValuePair<char, string>(f[0][0], Unescape(f[2]));
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
