/*
 * Drops an image from 500 units above its place in shrinking bounces for 2.7 seconds, then grows
 * it and fades it out over 0.3 seconds. Each *_init step resets timer and takes one frame, and
 * timer advances at the end of every Update.
 */
using UnityEngine;

public class _2Dclear : MonoBehaviour{
	// イメージの初期座標位置
	Vector3 base_pos;
	
	// やってるアニメーションの変数
	float offset_y;
	
	// 現在のアニメーションの動作時間
	float timer;
	
	// 動作終了時間
	float dtime;
	
	// 現在の角度
	float theta;
	
	// 角度変化分
	float dtheta;
	
	// 現在の動作ステップ
	enum Stats {
		move_init,		// 動作準備
		move,			// 動作
		fade_init,		// フェードの準備
		fade,			// フェード
		end,			// おしまい
	}
	Stats	step;
	
	//----------------------------------------------------------------------------
	// 初期設定
	//----------------------------------------------------------------------------
	void Awake () {
		base_pos = transform.position;
		offset_y = 500.0f;				// バキューンって移動するのを出現時は下に下げとく
	}
	
	// Use this for initialization
	void Start () {
		
		// バキューンって移動するのを出現時は下に下げておくので上にあげる
		transform.position = base_pos + new Vector3(0.0f, offset_y, 0.0f);
		
		step = Stats.move_init;
	}
	
	//----------------------------------------------------------------------------
	// 状態変化で動きが決まるので、それを書く
	//----------------------------------------------------------------------------
	void Update () {
		switch (step) {
		case Stats.move_init:
			timer = 0.0f;
			dtime = 2.7f;
			// Starting at pi/2 puts sin at 1, so the image begins at the full 500 offset; dtheta
			// turns 500 degrees per second.
			theta = Mathf.PI*(1.0f/2.0f);
			dtheta = Mathf.PI*(500.0f/180.0f);
			step = Stats.move;
			break;
			
		case Stats.move:
			if(timer<dtime){
				Vector3 tpos;
				tpos.x = 0.0f;
				tpos.y = Mathf.Max(0.0f, Mathf.Sin(theta))*offset_y;
				tpos.z = 0.0f;
				transform.position = base_pos + tpos;
				theta += dtheta*Time.deltaTime;
				// Each half-wave ends at base. The next one starts at 0, turns 1.5 times faster
				// and reaches 0.2 of the height, so the peaks go 500, 100, 20.
				if(theta > Mathf.PI){
					theta = 0.0f;
					dtheta *= 1.5f;
					offset_y *= 0.2f;
				}
			} else {
				transform.position = base_pos;
				step = Stats.fade_init;
			}
			break;
			
		case Stats.fade_init:
			timer = 0.0f;
			dtime = 0.3f;
			step = Stats.fade;
			break;
			
		case Stats.fade:
			if(timer<dtime){
				float tratio = timer/dtime;
				// Alpha follows cos, reaching 0 at tratio 0.5 (0.15 s, scale 3) and going negative
				// after that.
				float talpha = Mathf.Cos(tratio*Mathf.PI);
				float scale_ = 1.0f + tratio*4.0f;
				transform.localScale = new Vector3(scale_, scale_, 1.0f);
				GetComponent<Quad2D>().tint = new Color(1.0f, 1.0f, 1.0f, talpha);
			} else {
				step = Stats.end;
			}
			break;
		
		case Stats.end:
			break;
		}

		timer += Time.deltaTime;
	}
}
