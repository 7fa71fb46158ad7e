// Replacement for the PreviewLabs PlayerPrefs script, an outside script the game uses: values live
// in memory; the first read loads them from a file in Application.persistentDataPath and Flush
// writes that file, so they survive a restart.
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;
		private static string s_file;

		// Loaded again when persistentDataPath points at another folder.
		private static Dictionary<string, object> Values
		{
			get
			{
				string file = Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt");
				if (file != s_file)
				{
					s_file = file;
					s_values = new Dictionary<string, object>();
					if (File.Exists(file))
					{
						foreach (string[] entry in File.ReadAllLines(file).Select(line => line.Split('\t', 3)))
						{
							s_values[entry[0]] = entry[1] == "int" ? int.Parse(entry[2]) : entry[2];
						}
					}
				}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;

		public static void SetInt(string key, int value) => Values[key] = value;

		// Null for a key never set.
		public static string GetString(string key) => Values.TryGetValue(key, out object value) ? value as string : null;

		public static void SetString(string key, string value) => Values[key] = value;

		public static void Flush()
		{
			Dictionary<string, object> values = Values;
			Directory.CreateDirectory(Path.GetDirectoryName(s_file));
			File.WriteAllLines(s_file, values.Select(pair => pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value));
		}
	}
}
