// Stand-in for the Unity engine: the assets that Resources.Load gives (TextAsset, Texture, AudioClip,
// Font, Material, Shader, Mesh, GUISkin) and Resources itself, reading the project's Resources/
// folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class AudioClip : Object
	{
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null here, unlike Unity's Shader.Find, which gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string property, Color c)
		{
			if (property == "_Color")
				color = c;
			colors[property] = c;
		}
		internal Material Copy()
		{
			Material m = (Material)MemberwiseClone();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class GUISkin : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
				return;
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds.center = (min + max) * 0.5f;
			bounds.size = max - min;
		}
		internal Mesh Copy()
		{
			Mesh m = (Mesh)MemberwiseClone();
			m.vertices = (Vector3[])vertices.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.triangles = (int[])triangles.Clone();
			return m;
		}
		// A unit quad facing -z, as a plane model gives.
		internal static Mesh Quad(float w, float h)
		{
			Mesh m = new Mesh();
			m.vertices = new Vector3[] { new Vector3(-w / 2, -h / 2, 0), new Vector3(w / 2, -h / 2, 0), new Vector3(-w / 2, h / 2, 0), new Vector3(w / 2, h / 2, 0) };
			m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			m.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
			m.RecalculateBounds();
			return m;
		}
	}

	public static class Resources
	{
		internal static string folder = "Resources";
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (!loaded.TryGetValue(path, out o))
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				o = files.Length == 0 ? null : Read(files[0], path);
				loaded[path] = o;
			}
			return o;
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o is Font && type == typeof(Material))
				return ((Font)o).material;
			return type.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Frees nothing here, unlike Unity, which unloads assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		// Which asset a file gives follows its extension.
		static Object Read(string file, string path)
		{
			Object o;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
			case ".png":
				byte[] png = File.ReadAllBytes(file);
				// Only the width and height are kept, read from the PNG IHDR header, and no pixels
				// are loaded, unlike Unity.
				o = new Texture { width = BigEndian(png, 16), height = BigEndian(png, 20) };
				break;
			case ".wav":
			case ".ogg":
			case ".mp3":
				o = new AudioClip();
				break;
			case ".ttf":
			case ".otf":
				o = new Font();
				break;
			case ".guiskin":
				o = new GUISkin();
				break;
			case ".prefab":
				o = Prefab.Read(File.ReadAllLines(file), path);
				break;
			default:
				o = new TextAsset { text = File.ReadAllText(file) };
				break;
			}
			// Assets are named by their whole Resources path here, unlike Unity, which uses the
			// file name alone.
			if (!(o is GameObject))
				o.name = path;
			return o;
		}
		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}
