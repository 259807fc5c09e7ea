/*
 * Makes a Quad2D act as a button. It tests the pointer against the quad's size, darkens and
 * shrinks the quad while it is held, and sets pressed for one frame on release over it, which
 * CheckPressed reports. Enabled(false) stops all of this and restores scale 1.
 */
using UnityEngine;

public class btn2d : MonoBehaviour {
	public	Camera	lcamera;

	float 	scl;
	Quad2D	quad;

	bool	btn_stat;	// 押し中かどうか
	bool	pressed;	// 離した瞬間であるか
	
	bool	venabled = true;	// 有効かどうか

	// Use this for initialization
	void Start () {
		lcamera = GameObject.FindWithTag("2DCamera").camera;
		
		scl = 1.0f;
		quad = GetComponent<Quad2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// Off だったら何もしない
		if(!venabled){
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			return;
		}
		
		// pressed, set by a release in the previous frame, is cleared here, so it stays true from
		// that Update until this one.
		if(pressed){pressed = false;}	// タップは1回しか作用しない

		bool mouseover = CheckMouseover();
		
		// マウスオーバーかつ押下げならボタンは押下げ状態
		if(mouseover){
			if(Input.GetMouseButtonDown(0)){
				btn_stat = true;
			}
		}
		// 押下げ状態のとき
		if(btn_stat){
			// 押下げられたときは、0.5倍で明るさが半分になる
			quad.Tint(new Color(0.5f, 0.5f, 0.5f, 1.0f));
			scl = 0.8f;
		} else {
			// 押下げられてないときは、1倍で明るさが変更されない
			quad.Tint(new Color(1.0f, 1.0f, 1.0f, 1.0f));
			scl = 1.0f;
		}
		
		// マウスオーバーかつポタンを離した
		if(mouseover && Input.GetMouseButtonUp(0)){
			pressed = true;
		}
		// Letting go, or sliding off the button, ends the held look.
		if(!Input.GetMouseButton(0) || !mouseover){
			btn_stat = false;
		}

		// スケール変化を滑らかにする
		float tscl = transform.localScale.x+(scl-transform.localScale.x)*0.3f;
		transform.localScale = new Vector3(tscl, tscl, tscl);
	}

	// クリックされてるかチェックする
	// もしかしてタップ系を取る場合は別の場所でやって個別に呼ぶ母ですね・・
	public bool CheckMouseover(){
		Vector3 vpos = MainStep.io_get_pos();
		float tw = quad.dimensions.x;
		float th = quad.dimensions.y;
		bool mouseover = false;
		if(Mathf.Abs(vpos.x-transform.position.x)<tw*0.5f){
			// The pointer y is negated before it is compared with the world y.
			if(Mathf.Abs(-vpos.y+transform.position.y)<th*0.5f){
				mouseover = true;
			}
		}
		return mouseover;
	}
	
	public bool CheckPressed(){
		return pressed;
	}
	
	// 自分自身の有効状態を管理する
	public void Enabled(bool v){
		venabled = v;
	}
}
