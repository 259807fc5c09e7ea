/*
 * Pops an image in by squashing and stretching its scale for 1.2 seconds, holds it half a second,
 * then tilts it to -10 degrees and drops it 40 units in 0.1 seconds. Each *_init step sets timer
 * and dtime for the next stage and takes one frame.
 */
using UnityEngine;

public class _2Dgameover : MonoBehaviour{
	// イメージの初期座標位置
	Vector3 base_pos;
	
	// やってるアニメーションの変数
	float power;
	
	// 現在のアニメーションの動作時間
	float timer;
	
	// 動作終了時間
	float dtime;
	
	// 現在の角度
	float theta1;
	float theta2;
	
	// 角度変化分
	float dtheta;
	
	// 現在の動作ステップ
	enum Stats {
		move_init,		// 動作準備
		move,			// 動作
		wait_init,		// ウェイト開始時間の準備
		wait,			// ウェイト
		rot_init,	// 回転の準備
		rot,		// 回転
		end,		// おしまい
	}
	Stats	step;
	
	//----------------------------------------------------------------------------
	// 初期設定
	//----------------------------------------------------------------------------
	void Awake () {
		base_pos = transform.position;
		power = 1.0f;
		transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
	}
	
	// Use this for initialization
	void Start () {
		step = Stats.move_init;
	}
	
	//----------------------------------------------------------------------------
	// 状態変化で動きが決まるので、それを書く
	//----------------------------------------------------------------------------
	void Update () {
		switch (step) {
		case Stats.move_init:
			timer = 0.0f;
			dtime = 1.2f;
			// With both angles at pi/2 and power 1, each axis starts at scale 3*1+1 = 4 and falls
			// toward 1.
			theta1 = Mathf.PI*(1.0f/2.0f);
			theta2 = Mathf.PI*(1.0f/2.0f);
			dtheta = Mathf.PI*(400.0f/180.0f);
			step = Stats.move;
			break;
			
		case Stats.move:
			if(timer<dtime){
				Vector3 tscl;
				tscl.x = Mathf.Max(0.0f, Mathf.Sin(theta1))*power*3.0f + 1.0f;
				tscl.y = Mathf.Max(0.0f, Mathf.Sin(theta2))*power*3.0f + 1.0f;
				tscl.z = 1.0f;
				transform.localScale = tscl;
				theta1 += dtheta*Time.deltaTime;
				theta2 += dtheta*Time.deltaTime;
				// When y ends a half-wave, x restarts at pi/4 while y restarts at 0, so the two
				// axes move out of step. Power drops to 0.1, so the next wobble reaches only 1.3.
				if(theta2 > Mathf.PI){
					theta1 = Mathf.PI*(1.0f/4.0f);
					theta2 = 0.0f;
					dtheta *= 1.5f;
					power *= 0.1f;
				}
			} else {
				transform.position = base_pos;
				step = Stats.wait_init;
			}
			
			break;
			
		case Stats.wait_init:
			timer = 0.0f;
			dtime = 0.5f;
			step = Stats.wait;
			break;
			
		case Stats.wait:
			if(timer>dtime) {
				step = Stats.rot_init;
			}
			break;
			
		case Stats.rot_init:
			timer = 0.0f;
			dtime = 0.1f;
			step = Stats.rot;
			break;
			
		case Stats.rot:
			if(timer<dtime){
				Vector3 tpos;
				// The stage ends on the first frame with timer at or past 0.1, without ever
				// drawing tratio 1, so the last pose stops just short of -10 degrees and -40.
				float tratio = (timer)/(dtime);
				float taurot = (-10.0f)*tratio;		// 回転軸
				tpos.x = 0.0f;
				tpos.y = tratio*(-40.0f);
				tpos.z = 0.0f;
				transform.rotation = Quaternion.Euler(0.0f, 0.0f, taurot);
				transform.position = base_pos + tpos;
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
