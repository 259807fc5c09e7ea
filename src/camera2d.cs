using UnityEngine;

public class camera2d : MonoBehaviour {

	// Use camera	
	void Start () {
		// Half the screen height, truncated. The view then spans 0 to width and 0 to -height.
		camera.orthographicSize = MainStep.ScreenHeight/2;
		transform.position = new Vector3 (MainStep.ScreenWidth/2.0f, -((float)MainStep.ScreenHeight/2), -100);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
