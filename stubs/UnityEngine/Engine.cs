// Stand-in for the Unity engine: the part Unity has no public name for. The host (example/ and the
// tests) sets the screen, the pointer, the Resources folder and the PlayerPrefs file, runs frames
// and quits. A frame runs each behaviour's Start once, then FixedUpdate, Update and OnGUI, then the
// Destroy calls that are due.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> behaviours = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool loading;
		static bool lastButton;

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}
		public static void SetPointer(float x, float y, bool leftButton)
		{
			Input.pointer = new Vector3(x, y, 0);
			Input.button = leftButton;
		}
		public static void SetResourcesFolder(string folder)
		{
			Resources.folder = folder;
			Resources.loaded.Clear();
		}
		public static void SetPlayerPrefsFile(string file)
		{
			PlayerPrefs.file = file;
			PlayerPrefs.Reload();
		}

		// A new scene: the host adds its objects and sets their fields, then StartScene runs every
		// Awake, so that all objects exist before any Awake runs, as when Unity loads a scene.
		public static void NewScene()
		{
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			lastButton = Input.button = false;
			Time.timeScale = 1.0f;
			loading = true;
		}
		public static void StartScene()
		{
			loading = false;
			foreach (Component c in behaviours.ToArray())
				Object.Send(c, "Awake");
		}

		static bool Alive(Component c) { return !c.destroyed && !c.gameObject.destroyed; }

		public static void Frame()
		{
			Input.down = Input.button && !lastButton;
			Input.up = !Input.button && lastButton;
			lastButton = Input.button;

			Component[] now = behaviours.ToArray();
			foreach (Component c in now)
				if (c is MonoBehaviour && !c.started && Alive(c))
				{
					c.started = true;
					Object.Send(c, "Start");
				}
			foreach (string message in new[] { "FixedUpdate", "Update", "OnGUI" })
				foreach (Component c in now)
					if (c is MonoBehaviour && ((Behaviour)c).enabled && Alive(c))
						Object.Send(c, message);

			var later = new List<KeyValuePair<Object, float>>();
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyQueue[i].Value > 0)
					later.Add(new KeyValuePair<Object, float>(destroyQueue[i].Key, destroyQueue[i].Value - Time.deltaTime));
				else
					DestroyNow(destroyQueue[i].Key);
			}
			destroyQueue = later;
		}

		public static void Quit()
		{
			foreach (Component c in behaviours.ToArray())
				if (c is MonoBehaviour && Alive(c))
					Object.Send(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyNow(c);
				go.destroyed = true;
				objects.Remove(go);
				Transform parent = go.transform.parent;
				if (parent != null)
					parent.children.Remove(go.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is MonoBehaviour)
					Object.Send(comp, "OnDestroy");
				behaviours.Remove(comp);
				if (!(comp is Transform))
					comp.gameObject.components.Remove(comp);
			}
			o.destroyed = true;
		}

		// AddComponent by name looks in the engine, then in the game's scripts.
		internal static Type FindType(string name)
		{
			Type t = typeof(Engine).Assembly.GetType("UnityEngine." + name);
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				t = t ?? a.GetType(name);
			return t;
		}
	}

	// A .prefab file: one component a line, by its type name. A renderer's line names the texture it
	// shows; another component's line sets its public fields, as the inspector does (name=value,
	// vectors as x,y).
	static class Prefab
	{
		internal static GameObject Read(string[] lines, string path)
		{
			GameObject go = new GameObject(System.IO.Path.GetFileName(path), false);
			foreach (string line in lines)
			{
				string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
					continue;
				Component c = (Component)Activator.CreateInstance(Engine.FindType(words[0]));
				go.Attach(c);
				if (c is Renderer)
					((Renderer)c).sharedMaterial = new Material { mainTexture = words.Length > 1 ? Resources.Load(words[1]) as Texture : null };
				else if (c is MeshFilter)
					((MeshFilter)c).sharedMesh = Mesh.Quad(1, 1);
				else
					for (int i = 1; i < words.Length; i++)
						SetField(c, words[i].Split('='));
			}
			return go;
		}
		static void SetField(Component c, string[] kv)
		{
			var f = c.GetType().GetField(kv[0]);
			string[] v = kv[1].Split(',');
			if (f.FieldType == typeof(Vector2))
				f.SetValue(c, new Vector2(float.Parse(v[0]), float.Parse(v[1])));
			else
				f.SetValue(c, Convert.ChangeType(kv[1], f.FieldType));
		}
	}
}
