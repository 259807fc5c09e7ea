using UnityEngine;

public class title : MonoBehaviour {

	private float timer = 1.0f;

	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
