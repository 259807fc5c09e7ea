// Stand-in for the Unity engine: Camera, its projection between screen pixels and the world, from
// its transform, fov or orthographicSize, and the Screen size. Nothing is drawn.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public class Camera : Behaviour
	{
		internal float fieldOfView = 60.0f;
		public bool orthographic;
		public float orthographicSize = 5.0f;
		internal float nearClipPlane = 0.3f;
		internal float farClipPlane = 1000.0f;
		public Color backgroundColor;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		internal float aspect { get { return (float)Screen.width / Screen.height; } }
		public Matrix4x4 projectionMatrix
		{
			get
			{
				// Always a perspective matrix, even with orthographic set, unlike Unity, which
				// then gives an orthographic one.
				Matrix4x4 p = new Matrix4x4();
				float f = 1.0f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				p.m00 = f / aspect;
				p.m11 = f;
				p.m22 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				p.m23 = -2.0f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane);
				p.m32 = -1;
				return p;
			}
		}

		public static Camera main
		{
			get
			{
				GameObject o = GameObject.FindWithTag("MainCamera");
				return o == null ? null : o.camera;
			}
		}

		// Half the view's height and width at a distance along the view.
		Vector2 HalfView(float depth)
		{
			float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return new Vector2(h * aspect, h);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector2 half = HalfView(p.z);
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * half.x, (p.y / Screen.height * 2 - 1) * half.y, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 half = HalfView(local.z);
			return new Vector3((local.x / half.x + 1) * 0.5f * Screen.width, (local.y / half.y + 1) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Ray r = new Ray();
			r.origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			r.direction = orthographic ? transform.rotation * new Vector3(0, 0, 1) : (r.origin - transform.position).normalized;
			return r;
		}
	}
}
