// Stand-in for the Unity engine: Renderer, MeshRenderer, MeshFilter and TextMesh. Nothing is drawn;
// a TextMesh prints a line when it is given a new text, so that a run can be read.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material sharedMaterial;
		bool own;

		// The object's own copy of its material, made on first use, as in Unity.
		public Material material
		{
			get
			{
				if (!own)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : sharedMaterial.Copy();
					own = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
		internal override Component Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.own = false;
			return r;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool own;

		public Mesh mesh
		{
			get
			{
				if (!own)
				{
					sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					own = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
		internal override Component Clone()
		{
			MeshFilter f = (MeshFilter)base.Clone();
			f.own = false;
			return f;
		}
	}

	public enum TextAnchor { MiddleCenter }
	public enum TextAlignment { Center }

	public class TextMesh : Component
	{
		string shown = "";
		public Font font;
		public float characterSize = 1.0f;
		public TextAnchor anchor;
		public TextAlignment alignment;

		public string text
		{
			get { return shown; }
			set
			{
				if (value != shown && value != "")
					System.Console.WriteLine("text: " + value);
				shown = value;
			}
		}
	}
}
