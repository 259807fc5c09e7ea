// Stand-in for the Unity engine: Debug, PlayerPrefs (kept in a plain text file), GUI, LayerMask,
// RenderSettings, SystemInfo, Profiler and SerializeField.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Always false in this stub; Unity gives true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		internal static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		// One key a line: the key, a tab, then the value.
		static Dictionary<string, string> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return values;
		}
		internal static void Reload() { values = null; }

		public static int GetInt(string key)
		{
			string v;
			int i;
			return Values().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}
		public static string GetString(string key)
		{
			string v;
			return Values().TryGetValue(key, out v) ? v : "";
		}
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values()[key] = value; }
		public static void DeleteAll() { Values().Clear(); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values())
				lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;
		public static Color color;

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the text.
		/// </summary>
		public static void Label(Rect position, string text) { }
	}

	public static class LayerMask
	{
		static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		// Layers the project names get the next free numbers, as its settings would list them.
		public static int NameToLayer(string name)
		{
			// An unknown name is added here and gets the next index, where Unity gives -1 for a
			// layer the project does not define.
			if (!layers.Contains(name))
				layers.Add(name);
			return layers.IndexOf(name);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		/// <summary>
		/// Fixed at 0 here, unlike Unity, which reports the device's value.
		/// </summary>
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)System.GC.GetTotalMemory(false); } }
	}

	public class SerializeField : System.Attribute
	{
	}
}
