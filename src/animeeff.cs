/*
 * Plays a sprite animation once, showing cell animeframe/interval each frame and destroying the
 * object after maxframe cells.
 */
using UnityEngine;

public class animeeff : MonoBehaviour {
	private int nrw;
	private int maxframe;
	private int interval;
	private int animeframe;
	
	public void Init (string tname, int vnrw, int vmaxframe, int vinterval) {
		renderer.material.mainTexture = (Texture)Resources.Load("HARRIER/" + tname);
		nrw = vnrw;
		maxframe = vmaxframe;
		// Kept at least one so Update never divides by zero.
		interval = Mathf.Max(1, vinterval);
	}
	
	void Update () {
		int frame = animeframe / interval;
		
		gameObject.GetComponent<Quad2D>().UV (MainStep.CharaUV(nrw, frame));
		
		animeframe++;
		if (animeframe / interval >= maxframe) {
			Destroy (gameObject);
			return;
		}
	}
}
