using UnityEngine;

/// <summary>
/// Pieces switch to the toon shader and remove themselves once they drop below y = 0.
/// </summary>
public class FallObjParts : MonoBehaviour {

	// Use this for initialization
		Transform ctransform;
	void Awake(){
		ctransform = transform;
	}
	void Start () {
		Material m = renderer.material;
		m.shader = Shader.Find ("Toon/Lighted");
	}
	
	// Update is called once per frame
	void Update () {
		if (ctransform.position.y < 0) {
			Destroy(gameObject);
		}
	}
}
