// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal bool started;

		/// <summary>
		/// The name is copied once when attached and not kept in step, unlike Unity, where a
		/// component's name is always its object's.
		/// </summary>
		public GameObject gameObject { get { return owner; } internal set { owner = value; name = value.name; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }

		internal virtual Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}
}
