/*
 * Drives the scene's main camera from this object's animated child "campos" while its animation
 * plays, setting MainStep.camera_override every frame. When the animation stops, it sets endf,
 * which CheckEnd reports.
 */
using UnityEngine;

public class CameraAnime : MonoBehaviour {
	public bool endf;
	public bool autodestroy = true;

	void OverWriteCamera() {
		GameObject.FindWithTag ("MainCamera").camera.transform.position = transform.FindChild ("campos").transform.position;
		GameObject.FindWithTag ("MainCamera").camera.transform.rotation = transform.FindChild ("campos").transform.rotation;
		// Turns the camera 180 degrees about its local Y axis, so it looks opposite to campos's
		// forward.
		GameObject.FindWithTag ("MainCamera").camera.transform.Rotate (new Vector3(0,180,0));
		MainStep.camera_override = true;
	}


	// Use this for initialization
	void Start () {
		animation.Play ();
		OverWriteCamera ();
	}
	
	// Update is called once per frame
	void Update () {
		OverWriteCamera ();
		// With autodestroy off, the object stays and keeps steering the camera after the end.
		if (!animation.isPlaying) {
			endf = true;
			if(autodestroy)Destroy(gameObject);
		}
	}
	public void SetAutoDestroy(bool vf){
		autodestroy = vf;
	}

	public bool CheckEnd(){
		return endf;
	}
}
