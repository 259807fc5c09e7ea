using UnityEngine;

public class Pusher : MonoBehaviour {
	istep_pusher	step;
	float	timer;
	float	time = 1.0f;		// 仕事時間
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (step) {
		case istep_pusher.push:
			break;
			
		case istep_pusher.back:
			// Over time seconds, turns from 180 to 0 degrees about y while moving along +z at 3
			// units per second.
			timer = Mathf.Min(time, timer+Time.deltaTime);
			float ratio = timer/time;
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f*(1.0f-ratio), 0.0f));
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime*3.0f);
			if(timer==1.0f) {
				Destroy(gameObject);
			}
			break;
		}
	}
	/// <summary>
	/// Only moves from push to back, so a repeated call does not restart the return.
	/// </summary>
	public void SetEnd(){
		if(step==istep_pusher.push){
			step = istep_pusher.back;
		}
	}
}
