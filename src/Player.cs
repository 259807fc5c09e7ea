/*
 * Moves the player sideways, toward a touch target or by keys and gyro tilt, and picks up or
 * throws objects through MainStep. Mount, called from outside, and the throw branch of Update set
 * mountflag and onceanime, which Update then reads to choose the idle clip. Nothing moves before
 * MainStep.game_past_time reaches 330, or while the game is over.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	Vector3 rot;		// つねに一定だけど、いちお入れとく
	Vector3 pos;		// つねに一定だけど、いちお入れとく
	private float mount_time = 0.3f;	// 持ったあと、待機モーションに戻すまでの時間
	private float mount_timer;			// 持ったあと、待機モーションに戻すまでの時間を扱うタイマ
	private bool mountflag;				// モノを持ってたら立つ
	private bool onceanime;				// アニメーション終わったら、別のアニメーションに変更できるようにするフラグ

	string a_walk_m = "sidestep_r";	//持ってる時の待機アニメーション
	string a_walk = "sidestep00";	//持ってないとき

	
	public AudioClip[] ac = new AudioClip[2];				// 音データ
	private AudioSource asbgm;
	private AudioSource asse;
	private int spddec_counter;

	void Awake()
	{
		// 音データアタッチ
		asbgm = (AudioSource) gameObject.AddComponent("AudioSource");
		asse = (AudioSource) gameObject.AddComponent("AudioSource");
		
		// 音データ設置
		ac[0] = (AudioClip)Resources.Load(MainStep.PathSe+"e_fall");
		ac[1] = (AudioClip)Resources.Load(MainStep.PathSe+"e_wingflap");

		// rot is still zero here; Start sets the 180 degree Y turn, and Update applies it every
		// frame.
		transform.rotation = Quaternion.Euler(rot);
		audio.maxDistance = 500.0f;
		audio.minDistance = 5.0f;
	}

	// Use this for initialization
	void Start ()
	{
		pos = transform.position;
		rot = new Vector3(0.0f, 180.0f, 0.0f);
		onceanime = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(MainStep.gameoverf){return;}		// ゲームオーバーはDopple以外
		
		// 開始直後はスルー
		if(MainStep.game_past_time < 5.5f*60.0f){return;}
		
		float	sp;
		
		// 移動速度
		if(MainStep.touchmode){
			// タッチのとき
			sp = 10.0f*Time.deltaTime;
			// While a heavy object is held without items[1], the counter is reset to 3 every
			// frame, so speed stays at 1 unit per second and stays slow for two more frames after
			// release.
			if(mountflag){
				if(MainStep.obj_mount.GetComponent<FallObj>().heavy){
					if(MainStep.userdata.items[1]==0){
						spddec_counter = 3;		// サンダルがないから足が動かなくなる
					}
				}
			}
			if(spddec_counter>0){
				sp = 1.0f*Time.deltaTime;
				spddec_counter--;
			}
			// Get touch vector
			Vector3	tlog = MainStep.io_get_pos_player(pos);
			float	vx_ = tlog.x-pos.x;

			if(Time.deltaTime!=0.0f){
				if(Mathf.Abs(vx_)<sp){
					pos.x = tlog.x;
				} else {
					pos.x += vx_<0.0f ? -sp : sp;
				}
			}
		} else {
			// カーソルのとき
			sp = 2.0f*Time.deltaTime;
			if(Input.GetKey(KeyCode.D)){
				pos.x -= sp;
			}
			if(Input.GetKey(KeyCode.A)){
				pos.x += sp;
			}
			Vector3	acc = Input.gyro.gravity;
			if(Mathf.Abs(acc.x)>0.07f){
				pos.x -= (Input.gyro.gravity.x<0.0f ? -(1.5f) : (1.5f))*sp;
			}
		}

		// Drop or Catch
		bool	trg = MainStep.touchmode ? Input.GetMouseButtonDown(0) : MainStep.io_get_trg();
		bool	lift= MainStep.touchmode ? Input.GetMouseButtonUp(0)   : MainStep.io_get_trg();
		Vector3	mylog = new Vector3(pos.x, pos.y, 0.0f);
		if(lift && MainStep.GetThrowObj()>=0){
			audio.PlayOneShot(ac[1]);
			animation.Play("drop00");
			MainStep.ThrowObj(mylog);
			mountflag = false;
			onceanime = true;
		} else if(trg){
			MainStep.MountThrowObj(mylog);
		}
		// 移動限界
		pos.x = Mathf.Clamp(pos.x, -MainStep.max_move_x, MainStep.max_move_x);

		// 持った時の拾い投げのラインのズレ調整をする
		MainStep.obj_fallline.transform.position = new Vector3(pos.x, pos.y, -0.1f);

		float	ratio = 0.0f;
		// 持った後続けて何かするかのタイマー
		if(mount_timer >= 0.0f){
			mount_timer = Mathf.Max(0.0f, mount_timer - Time.deltaTime);
			ratio = mount_timer/mount_time;
			// Maps ratio to a bump that is 0 at both ends and 1 in the middle: ratio 0.5 gives
			// (1+sin(pi/2))/2 = 1, and ratio 1 gives (1+sin(1.5pi))/2 = 0.
			ratio = (1.0f + Mathf.Sin(Mathf.PI*(-0.5f+2.0f*ratio)))*0.5f;
		}

		// アニメーションを持ってるか持ってないかで分ける
		if(mountflag){
			if(onceanime){
				animation.PlayQueued(a_walk_m);
			} else if(animation.name != a_walk_m){
				animation.CrossFade(a_walk_m);
			}
		} else {
			if(onceanime){
				animation.PlayQueued(a_walk);
			} else if(animation.name != a_walk){
				animation.CrossFade(a_walk);
			}
		}
		// The walk is queued once after a pick or throw; later frames cross-fade to it.
		onceanime = false;

		transform.position = pos;
		transform.rotation = Quaternion.Euler(rot);
	}
	
	// 物を持っている時の仮のプレイヤーのアニメーションを表現する関数
	public void Mount(){
		// Plays ac[0] with the pick clip; the next Update queues sidestep_r behind it.
		audio.PlayOneShot(ac[0]);
		animation.Play("pick00");
		// 持ったあとアニメーションを持ち続けるアニメーションに変更し続けるためのフラグ
		onceanime = true;
		mount_timer = mount_time;
		mountflag = true;
	}
}
