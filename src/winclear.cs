/*
 * Shows the stage-clear window. It starts above the screen and, after a delay, slides down while a
 * full-screen backdrop darkens. Each of its close, twitter and facebook buttons sets closed; the
 * two share buttons first call the matching MainStep share method. Once closed, Update stops
 * animating and polling. Callers read CheckClose.
 */
using UnityEngine;

public class winclear : MonoBehaviour {

	GameObject obj_twitter;
	GameObject obj_facebook;
	GameObject obj_close;
	Vector3 pos_start;
	Vector3 pos_end;
	float timer;
	public bool closed;

	// Use this for initialization
	void Awake () {
		
		pos_start = new Vector3(MainStep.ScreenWidth/2, 300, -10);
		pos_end = new Vector3(MainStep.ScreenWidth/2, -MainStep.ScreenHeight*45/100, 0);
		transform.position = pos_start;
		
		
		obj_twitter = transform.FindChild("btntwitter").gameObject;
		obj_facebook = transform.FindChild("btnfacebook").gameObject;
		obj_close = transform.FindChild("btnclose").gameObject;
		
		obj_twitter.AddComponent(typeof(btn2d));
		obj_facebook.AddComponent(typeof(btn2d));
		obj_close.AddComponent(typeof(btn2d));
		
		obj_bg = (GameObject)Instantiate(Resources.Load("vram/whitebg"));
		obj_bg.GetComponent<Quad2D>().Tint(new Color(0, 0, 0, 0));
		obj_bg.transform.position = new Vector3( 0, 0, 100);
		obj_bg.transform.localScale = new Vector3( MainStep.ScreenWidth/4, MainStep.ScreenHeight/4, 1);
		
	}
	
	void OnDestroy(){
		Destroy( obj_bg);
	}
	
	GameObject obj_bg;

	// Update is called once per frame
	void Update () {
		
		if(closed){
			
		}else{
			timer += Time.deltaTime;
			// Alpha stays 0 until 2 s, then rises 0.5 per second and caps at 0.5 at 3 s.
			obj_bg.GetComponent<Quad2D>().Tint(new Color(0, 0, 0, Mathf.Clamp((timer-2)*0.5f, 0, 0.5f)));
			// The slide starts at 2.5 s and takes 1 s with sine easing. At timer 3.0 the fraction
			// 0.5 maps to sin(45°), about 0.71 of the way.
			transform.position = Vector3.Lerp( pos_start, pos_end, Mathf.Sin(Mathf.Clamp(-2.5f+timer/1.0f, 0, 1)*Mathf.PI*0.5f));
			
			// Only one button is handled per frame, with close checked first.
			if( obj_close.GetComponent<btn2d>().CheckPressed()){
				closed = true;
			}else
			if( obj_twitter.GetComponent<btn2d>().CheckPressed()){
				MainStep.ss_twitter();
				closed = true;
			}else
			if( obj_facebook.GetComponent<btn2d>().CheckPressed()){
				MainStep.ss_facebook();
				closed = true;
			}
				
		}
		
		
	}
	
	public bool CheckClose(){
		return closed;
	}

}
