// Stand-in for the Unity engine: GameObject, its components and the scene's object list.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();
		internal bool inScene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			if (scene)
				Engine.objects.Add(this);
			Attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GameObject gameObject { get { return this; } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (inScene && !Engine.loading)
				Object.Send(c, "Awake");
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene)
				Engine.behaviours.Add(c);
		}

		public bool CompareTag(string t) { return tag == t; }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T c = GetComponent<T>();
			for (int i = 0; c == null && i < transform.childCount; i++)
				c = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return c;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && !o.destroyed);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.objects.Find(o => o.tag == tag && !o.destroyed);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(o => o.tag == tag && !o.destroyed).ToArray();
		}

		// Instantiate's copy: this object, its components and children, into the scene, with the
		// copies' references to the original hierarchy pointed at the copy, as Unity does.
		internal GameObject Copy()
		{
			var map = new Dictionary<object, object>();
			GameObject clone = CopyTree(null, map);
			foreach (object o in map.Values)
			{
				if (!(o is Component))
					continue;
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o);
						if (v != null && map.ContainsKey(v))
							f.SetValue(o, map[v]);
					}
			}
			return clone;
		}
		GameObject CopyTree(Transform parent, Dictionary<object, object> map)
		{
			// The copy keeps its name, unlike Unity's Instantiate, which adds (Clone) to the
			// root's name.
			GameObject clone = new GameObject(name);
			clone.tag = tag;
			clone.layer = layer;
			map[this] = clone;
			clone.transform.CopyFrom(transform, parent);
			map[transform] = clone.transform;
			for (int i = 1; i < components.Count; i++)
			{
				// MemberwiseClone copies every field, private ones included, while Unity's
				// Instantiate carries over only serialized fields.
				Component c = components[i].Clone();
				clone.Attach(c);
				map[components[i]] = c;
			}
			foreach (Transform child in transform.children)
				child.gameObject.CopyTree(clone.transform, map);
			return clone;
		}

		// Awake for every component of a freshly copied object and its children.
		internal void Awaken()
		{
			foreach (Component c in components.ToArray())
				Object.Send(c, "Awake");
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Awaken();
		}
	}
}
