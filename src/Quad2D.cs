using UnityEngine;

/// <summary>
/// A sprite quad dimensions wide and high around its object, showing the dimensions-sized rectangle
/// of its texture at a pixel offset, rows counted from the top of the texture.
/// </summary>
public class Quad2D : MonoBehaviour {
	public Vector2 dimensions;

	private Vector2 offset;

	void Awake () {
		Mesh m = new Mesh();
		m.vertices = new Vector3[] {
			new Vector3(-dimensions.x*0.5f, -dimensions.y*0.5f, 0), new Vector3(dimensions.x*0.5f, -dimensions.y*0.5f, 0),
			new Vector3(-dimensions.x*0.5f, dimensions.y*0.5f, 0), new Vector3(dimensions.x*0.5f, dimensions.y*0.5f, 0) };
		m.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		GetComponent<MeshFilter>().mesh = m;
		UV(offset);
	}

	public void UV(Vector2 ofs) {
		offset = ofs;
		Texture tex = renderer.material.mainTexture;
		// Without a texture the quad maps its own size, one pixel a unit.
		float tw = (tex != null) ? tex.width : dimensions.x;
		float th = (tex != null) ? tex.height : dimensions.y;
		float u0 = ofs.x/tw;
		float u1 = (ofs.x+dimensions.x)/tw;
		float v0 = 1.0f-(ofs.y+dimensions.y)/th;
		float v1 = 1.0f-ofs.y/th;
		GetComponent<MeshFilter>().mesh.uv = new Vector2[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u0, v1), new Vector2(u1, v1) };
	}

	public void Tint(Color c) {
		renderer.material.color = c;
	}

	public Color tint {
		get { return renderer.material.color; }
		set { Tint(value); }
	}
}
