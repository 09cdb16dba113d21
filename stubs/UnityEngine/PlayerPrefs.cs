// Stand-in for the engine's PlayerPrefs: typed keys kept in one plain text file (path in the GAME_PREFS setting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps typed keys in memory, read from a tab-separated text file named by the GAME_PREFS
	/// environment variable (or PlayerPrefs.prefs when that is unset or empty), with backslash
	/// escapes for tabs and line breaks.
	/// </summary>
	public static class PlayerPrefs
	{
		// Each key holds its value as an int, float or string, as it was last set.
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedPath;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PREFS");
				return string.IsNullOrEmpty(path) ? "PlayerPrefs.prefs" : path;
			}
		}

		// Re-reads the file whenever the setting points somewhere else.
		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (path != loadedPath)
				{
					loadedPath = path;
					values = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string text = Unescape(parts[2]);
							object value = parts[0] == "int" ? (object)int.Parse(text, CultureInfo.InvariantCulture)
								: parts[0] == "float" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
							values[Unescape(parts[1])] = value;
						}
				}
				return values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					if (c == 't') c = '\t';
					else if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(Text(pair.Value))).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(loadedPath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Text(object value)
		{
			return value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		static void Set(string key, object value)
		{
			object old;
			if (Values.TryGetValue(key, out old) && old.Equals(value)) return;
			Values[key] = value;
			// Every change is written to disk at once, whereas Unity keeps changes in memory until
			// Save or quit.
			Write();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Write();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}

		/// <summary>Every key with its value as text, for the host's listing.</summary>
		public static IEnumerable<KeyValuePair<string, string>> All()
		{
			foreach (KeyValuePair<string, object> pair in Values)
				yield return new KeyValuePair<string, string>(pair.Key, Text(pair.Value));
		}
	}
}
