using UnityEngine;

public class title_bg : MonoBehaviour {

	Transform ctransform;
	
	// Use this for initialization
	void Start () {
		ctransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		float yv;
		Vector3 pos;
		pos = transform.position;
		// Moves 30 units per second regardless of frame rate.
		yv = pos.y - Time.deltaTime*60.0f*0.5f;
		// Once past the bottom by 254, jump up by ScreenHeight+508 to restart above the screen.
		if(yv < -MainStep.ScreenHeight-254.0f){
			yv += MainStep.ScreenHeight + 508.0f;
		}
		ctransform.position = new Vector3( transform.position.x, yv, transform.position.z);
		
	}
}
