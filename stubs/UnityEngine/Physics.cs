// Stand-in for the Unity engine: physics and animation in a plain form. Only the map screen's
// scripts call them and this build's flow never enters it: nothing collides, falls or animates.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size, center;
	}

	public class SphereCollider : Collider
	{
		public float radius;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	[System.Flags]
	public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1.0f;
		public RigidbodyConstraints constraints;
		public Vector3 velocity, angularVelocity;

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void AddForce(float x, float y, float z) { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void Play(string clip) { }
		public void PlayQueued(string clip) { }
		public void CrossFade(string clip) { }
		public void CrossFade(string clip, float fadeLength) { }
	}
}
