/*
 * Shows a row of life lamps. InitNr must run first to create them. Update then pops the lamps in
 * one by one and draws each as lit or unlit, and SetNr turns off the lamps from a given index on,
 * with a one second blink.
 */
using UnityEngine;

public class elife : MonoBehaviour {
	private int life;						// 所持ライフ数
	private int life_max;					// 上限ライフ数
	private GameObject[] obj_lamp;			// ライフランプのイメージ本体はここに
	private bool[] activef;					// ランプの点灯状態の2値
	private float[] tick;					// ランプの様子を見るためのフラグ

	float timer;

	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		// 生まれた直後のランプのポップアニメーション
		float	stime = 4.0f;	// 開始遅延
		float	wtime = 0.2f;	// 待機時間
		float	ctime = 1.0f;	// 余韻
		// Pop-in starts at 4 s, with each lamp 0.2 s after the last and reaching full height in a
		// third of a second; with 3 lamps the window runs from 4 to 5.6 s.
		if(timer>stime && timer<stime+wtime*life_max+ctime){
			// ランプをポップに表示する
			for(int i=0; i<life_max; i++){
				float t_scale_y = Mathf.Clamp((timer-stime-i*wtime)*3.0f, 0.0f, 1.0f);
				obj_lamp[i].transform.localScale = new Vector3(1.0f, t_scale_y, 1.0f);
			}
		}
		
		// ランプの表示
		for(int i=0; i<life_max; i++){
			bool lit = activef[i];
			if(tick[i]>0.0f){
				// While tick runs, a lamp that was turned off shows as lit on odd tenths of a
				// second, so it blinks for 1 s.
				if(((int)(timer*10.0f)&1) != 0){
					lit = true;
				}
			}
			
			obj_lamp[i].GetComponent<Quad2D>().UV(new Vector2(lit ? 64.0f : 96.0f, 512.0f));
			if(tick[i]>0.0f)tick[i] -= Time.deltaTime;
		}
		
		timer += Time.deltaTime;
	}
	void OnDestroy()
	{
		for(int i=0; i<life_max; i++){
			Destroy(obj_lamp[i]);
		}
	}
	
	// 初期ランプのセットアップ
	public void InitNr(int vnr){
		life = life_max = vnr;
		obj_lamp = new GameObject[life_max];
		activef = new bool[life_max];
		tick = new float[life_max];
		// Centers the row of 32-pixel lamps: with 3 lamps fwidth is 96, so the lamp centers sit at
		// width/2 - 32, width/2 and width/2 + 32.
		float fwidth = life_max*32.0f;		// ランプのイメージはすべて32ピクセル

		for(int i=0; i<life_max; i++){
			// 画面の表示位置を上から13%くらいに持ってきてる
			obj_lamp[i] = (GameObject)Instantiate(Resources.Load("vram/elifelamp"), 
			                                      new Vector3(MainStep.ScreenWidth/2 - fwidth/2 + 32.0f*i + 16, 
				                                              -MainStep.ScreenHeight*13/100, 
				                                              -30), 
			                                      Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f)));
			// ポップなアニメーションのために縦に大きさを制限しておく
			obj_lamp[i].transform.localScale = new Vector3(1, 0, 1);
			// ライフが点灯しているとする
			activef[i] = true;
		}
	}
	
	// 指定した数値番目までのランプを光らせる
	// ランプがLITからUNLITへ行く時だけ呼ばれる
	public void SetNr(int vnr){
		for(int i=vnr; i<life_max; i++){
			// Lamps that are already off are skipped, so they do not blink again.
			if(activef[i]){
				activef[i] = false;
				tick[i] = 1.0f;
			}
		}
	}
}
