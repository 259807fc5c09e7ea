/*
 * Runs one enemy sprite: each frame Update steps a sprite animation, moves the enemy along a timed
 * path picked by the algorithm number, places the sprite and a ground shadow, and tests whether
 * the player lies on the line the enemy swept since the last frame. Init with an algorithm of 100
 * or more makes a boss and, unless vplayerhost is set, spawns child henemy objects flagged with
 * set_opt. Each frame the boss arranges these parts in orbit patterns around itself and records
 * its own position in a ring buffer. Parts skip movement and only run the sweep test from their
 * transform. SetDamage counts hits, spawns explosions and handles death and stage clear.
 */
using UnityEngine;

public class henemy : MonoBehaviour {

	/// <summary>
	/// pos is the path position written by the AL methods, before animation offsets; spos is the
	/// same point dropped to y 0.1 for the shadow.
	/// </summary>
	Vector3 pos;
	Vector3 spos;

	private Transform ctransform;
	private GameObject obj_shadow;

	private float timer;
	private bool shadow_f;
	/// <summary>
	/// Init hides the renderer, and the first Update that reaches the movement code shows it again.
	/// </summary>
	private bool firstframe = true;
	private int life;

	private bool shotf;

	public int enemy_id;

	private int anime_frame;
	private int astep;
	private float atimer;
	private Vector3 pos0;

	private t_enemydata ed;
	/// <summary>
	/// When set, Update only shows the renderer and returns, so placement comes from other calls
	/// such as SetAnime.
	/// </summary>
	private bool playerhost;
	/// <summary>
	/// While true, SetDamage ignores hits and returns false.
	/// </summary>
	private bool muteki;

	private int algorithm;
	private int motion_type;

	/// <summary>
	/// Ring buffer of the boss's recent positions: hist_top moves downward, and the newest entry
	/// sits at hist_top.
	/// </summary>
	private int hist_top;
	private int nr_hist;
	private bool host;
	private Vector3[] history_pos;

	/// <summary>
	/// Parts owned by a boss. OnDestroy removes any that are still alive.
	/// </summary>
	private GameObject[] obj_child;
	private int nr_child;
	private bool opt;

	/// <summary>
	/// Position at the start of this frame's Update; attack tests the segment from opos to pos.
	/// </summary>
	private Vector3 opos;

	private bool boss;

	/// <summary>
	/// Set once life reaches zero, after which Update returns at once and the enemy neither moves
	/// nor attacks.
	/// </summary>
	private bool delwait;

	private float shot_timer;

	private AudioClip ac_exp;
	private AudioClip ac_expb;
	private AudioClip ac_shot;
	private AudioClip ac_clear;

	void Awake()
	{
	}
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// For a non-boss nr_child is 0, so the loop never touches the null obj_child array.
	/// </summary>
	void OnDestroy()
	{
		if(obj_shadow){
			Destroy(obj_shadow);
		}
		for(int i=0;i<nr_child;i++){
			if(obj_child[i]){
				Destroy(obj_child[i]);
			}
		}
	}

	/// <summary>
	/// Setup for a boss part caches the transform and loads audio only. No shadow is made and life
	/// stays 0, so in SetDamage one hit takes life to -1 and kills the part.
	/// </summary>
	public void InitOpt()
	{
		ctransform = this.transform;
		AudioClipLoad ();
	}

	/// <summary>
	/// Must run before Shot or SetDamage, because both play through the AudioSource added here.
	/// </summary>
	void AudioClipLoad()
	{
		this.gameObject.AddComponent ("AudioSource");
		this.gameObject.GetComponent<AudioSource> ().minDistance = 10;
		this.gameObject.GetComponent<AudioSource> ().maxDistance = 10000;
		ac_exp = (AudioClip)Resources.Load (MainStep.PathSe + "tm2_bom001");
		ac_shot = (AudioClip)Resources.Load (MainStep.PathSe + "tm2_hit000");
		ac_expb = (AudioClip)Resources.Load (MainStep.PathSe + "bom13_c");
		ac_clear = (AudioClip)Resources.Load (MainStep.PathSe + "puu88");
	}

	/// <summary>
	/// eid indexes game.enemydata and game.eTex. Life is the data value but at least 1, and a boss
	/// always gets 5. The closing Update call places the enemy and its parts for the first frame
	/// immediately.
	/// </summary>
	public void Init(int eid,int a,Vector3 ipos,bool vplayerhost)
	{
		this.GetComponent<Renderer>().enabled=false;
		pos = ipos;
		ctransform=this.transform;
		ctransform.position = pos;
		algorithm = a;
		if (a >= 100) {
			boss = true;
			bgm.PlayBGM (MainStep.PathBgm + "haijin");
		}
		spos=pos;
		spos.y=0.1f;
		obj_shadow = (GameObject)Instantiate (Resources.Load ("HARRIER/prefab_hshadow"), spos, Quaternion.Euler (new Vector3 (90, 0, 0)));
		obj_shadow.transform.localScale=this.transform.localScale;
		enemy_id=eid;
		life=Mathf.Max(1,game.enemydata[eid].life);
		this.GetComponent<Renderer>().material.mainTexture=game.eTex[eid];
		ed=game.enemydata[eid];
		pos0=ipos;
		playerhost = vplayerhost;
		if (boss) {
			life = 5;
			host=true;
			// host was set on the line above, so only vplayerhost decides whether parts are built.
			if(host && !vplayerhost){
				// Every slot is filled with the start position, so any entry read before the
				// buffer wraps holds a valid point.
				nr_hist=120;
				history_pos=new Vector3[nr_hist];
				hist_top=nr_hist-1;
				for(int i=0;i<nr_hist;i++){
					history_pos[i]=ctransform.position;
				}
				int tex = 4;
				// Algorithm 104 gets 64 parts with texture "obs03". Algorithm 102 gets 32 parts
				// and every other boss 16, both with "obs04", since tex stays 4.
				switch (algorithm) {
				case 104:
					nr_child=64;
					tex=3;
					break;
				case 102:
					nr_child=32;
					break;
				case 103:
				default:
					nr_child=16;
					break;
				}
				obj_child=new GameObject[nr_child];
				for(int i=0;i<nr_child;i++){
					obj_child[i]=(GameObject)Instantiate(Resources.Load("HARRIER/prefab_e1x1"));
					obj_child[i].transform.position=history_pos[0];
					obj_child[i].transform.localScale=this.transform.localScale;
					obj_child[i].AddComponent(typeof(henemy));
					// set_opt runs before InitOpt so that the part's Update takes the part-only
					// path.
					obj_child[i].GetComponent<henemy>().set_opt();
					obj_child[i].tag="Enemy";
					obj_child[i].name = "enemyopt";
					obj_child[i].GetComponent<henemy>().InitOpt();
					obj_child[i].GetComponent<Renderer>().material.mainTexture=(Texture)Resources.Load ("HARRIER/obs"+string.Format("{0:D2}",tex));
				}
			}
		}
		AudioClipLoad ();
		Update ();
	}

	/// <summary>
	/// The AL methods share one protocol. astep is the phase and atimer is the seconds spent in it.
	/// When a phase's time runs out, its duration is subtracted so the overshoot carries into the
	/// next phase. Returning true makes Update destroy the enemy. atimer grows after the switch, so
	/// the first call sees t = 0.
	/// </summary>
	private bool AL0()
	{
		bool r=false;
		switch(astep){
		case 0:
		{
			float time = 5;
			float t = atimer*1.0f/time;
			pos.z=16-16*t;
			// Over 5 s, z falls from 16 to 0 while the x input swings by cosine from 0.95*pos0.x
			// to its mirror. At t = 0.5, z = 8 and the cosine is 0.
			pos.x=game.calc_x(0.95f*pos0.x*Mathf.Cos(t*Mathf.PI),pos.z);
			if(atimer>time){
				r=true;
			}
		}
		break;
		}
		atimer+=Time.deltaTime;
		return r;
	}

	private bool AL1()
	{
		bool r=false;
		switch(astep){
		case 0:
		{
			float time = 2;
			float t = atimer*1.0f/time;
			// For the first half of the phase the Max clamps to 0 and y stays 0.5. It then rises
			// to 1.5 at t = 1.
			pos.y=0.5f+1*Mathf.Sin(Mathf.Max(0,t-0.5f)*2*Mathf.PI*0.5f);
			pos.z=8-4*Mathf.Sin(t*Mathf.PI*0.5f);
			pos.x=game.calc_x(0.95f*pos0.x,pos.z);
			if(atimer>time){
				atimer-=time;
				astep=1;
			}
		}
		break;
		case 1:
		{
			// shotf limits this phase to a single shot, fired 0.5 s in.
			if(atimer>0.5f && !shotf){
				Shot ();
				shotf=true;
			}
			float time = 1.5f;
			if(atimer>time){
				atimer-=time;
				astep=2;
			}
		}
		break;
		case 2:
		{
			float time = 1.5f;
			float t = atimer*1.0f/time;
			pos.z=4+10*t;
			if(atimer>time){
				r=true;
			}
		}
		break;
		}
		atimer+=Time.deltaTime;
		return r;
	}

	private bool AL2()
	{
		bool r=false;
		switch(astep){
		case 0:
		{
			if(atimer>2 && !shotf){
				Shot ();
				shotf=true;
			}
			float time = 5;
			// Here t equals atimer and runs 0 to 5, so sin(tπ) completes 2.5 cycles. One shot
			// fires at 2 s and another as the phase ends.
			float t = atimer*5.0f/time;
			pos.y=2+2*Mathf.Sin(t*Mathf.PI);
			pos.z=4+2*Mathf.Sin(t*Mathf.PI);
			pos.x=game.calc_x(0.95f*pos0.x*Mathf.Cos(t*Mathf.PI),pos.z);
			if(atimer>time){
				Shot ();
				atimer-=time;
				astep=1;
			}
		}
		break;
		case 1:
		{
			float time = 1;
			float t = atimer*1.0f/time;
			pos.y=2-1.5f*t;
			pos.z=4-t*4;
			pos.x=-game.calc_x(0.95f*pos0.x*(1.0f-t*2),pos.z);
			if(atimer>time){
				r=true;
			}
		}
		break;
		}
		atimer+=Time.deltaTime;
		return r;
	}

	private bool AL3()
	{
		bool r=false;
		switch(astep){
		case 0:
		{
			// The enemy stays invulnerable through the approach and wait. muteki is only cleared
			// when it fires in phase 2.
			muteki=true;
			float time = 2;
			float t = atimer*1.0f/time;
			pos.y=0.5f+1*Mathf.Sin(Mathf.Max(0,t-0.5f)*2*Mathf.PI*0.5f);
			pos.z=8-5*Mathf.Sin(t*Mathf.PI*0.5f);
			pos.x=game.calc_x(0.95f*pos0.x,pos.z);
			if(atimer>time){
				atimer-=time;
				astep=1;
			}
		}
		break;
		case 1:
		{
			float time = 2;
			if (atimer > time) {
				// After a 2 s hover it switches to the attack animation, starting from frame 0.
				motion_type=1;
				anime_frame=0;
				atimer-=time;
				astep=2;
			}
		}
		break;
		case 2:
		{
			if(atimer>0.5f && !shotf){
				muteki=false;
				Shot ();
				shotf=true;
			}
			float time = 1.5f;
			if(atimer>time){
				atimer-=time;
				astep=3;
			}
		}
		break;
		case 3:
		{
			float time = 1.5f;
			float t = atimer*1.0f/time;
			pos.z=3+10*t;
			if(atimer>time){
				r=true;
			}
		}
		break;
		}
		atimer+=Time.deltaTime;
		return r;
	}

	private bool AL4()
	{
		bool r=false;
		switch(astep){
		case 0:
		{
			float time = 1;
			float t = atimer*1.0f/time;
			pos.y=0.5f;
			pos.z=8-2*t;
			// Zigzag: it sweeps across while closing z from 8 to 6, hops and shoots, sweeps back
			// from 6 to 3, hops and shoots, then sweeps out to z = 0.
			pos.x=game.calc_x(0.95f*Mathf.Lerp(pos0.x,-pos0.x,t),pos.z);
			if(atimer>time){
				atimer-=time;
				astep=1;
			}
		}
		break;
		case 1:
		{
			if(atimer>0.5f && !shotf){
				muteki=false;
				Shot ();
				shotf=true;
			}
			float time = 1;
			float t = atimer*1.0f/time;
			pos.y=0.5f+1*Mathf.Sin(Mathf.Max(0,t)*Mathf.PI);
			if(atimer>time){
				// Re-arming shotf lets the second hop fire as well.
				shotf=false;
				atimer-=time;
				astep=2;
			}
		}
		break;
		case 2:
		{
			float time = 1;
			float t = atimer*1.0f/time;
			pos.y=0.5f;
			pos.z=6-3*t;
			pos.x=game.calc_x(0.95f*Mathf.Lerp(-pos0.x,pos0.x,t),pos.z);
			if(atimer>time){
				atimer-=time;
				astep=3;
			}
		}
		break;
		case 3:
		{
			if(atimer>0.5f && !shotf){
				muteki=false;
				Shot ();
				shotf=true;
			}
			float time = 1;
			float t = atimer*1.0f/time;
			pos.y=0.5f+1*Mathf.Sin(Mathf.Max(0,t)*Mathf.PI);
			if(atimer>time){
				atimer-=time;
				astep=4;
			}
		}
		break;
		case 4:
		{
			float time = 1;
			float t = atimer*1.0f/time;
			pos.y=0.5f;
			pos.z=3-3*t;
			pos.x=game.calc_x(0.95f*Mathf.Lerp(pos0.x,-pos0.x,t),pos.z);
			if(atimer>time){
				r=true;
			}
		}
		break;
		}
		atimer+=Time.deltaTime;
		return r;
	}

	private bool AL100()
	{
		bool r=false;
		switch(astep){
		case 0:
		{
			float time = 6;
			float t = atimer*1.0f/time;
			// AL100 never returns true, so a boss moves until it is destroyed. z ranges from 4 to
			// 24, and shots come every 0.2 s only while z > 20, that is while the sine is below
			// -0.6.
			pos.z=14-10*Mathf.Sin(t*Mathf.PI*2.41f);
			pos.x=game.calc_x(0.85f*pos0.x*Mathf.Cos(t*Mathf.PI),pos.z);
			pos.y=2.5f+2*Mathf.Sin(t*Mathf.PI*1.41f);
			shot_timer-=Time.deltaTime;
			if(pos.z>20 && shot_timer<0 && !game.playerdeath){
				Shot ();
				shot_timer=0.2f;
			}
		}
		break;
		}
		atimer+=Time.deltaTime;
		return r;
	}

	/// <summary>
	/// The bullet starts at the transform position, which includes the animation offset rather than
	/// the bare path position.
	/// </summary>
	private void Shot()
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("HARRIER/prefab_e2x2"),this.transform.position,Quaternion.Euler(new Vector3(0,0,0)));
		obj.transform.localScale=ctransform.localScale;
		obj.AddComponent(typeof(ebullet));
		obj.GetComponent<ebullet>().Init();
		this.GetComponent<AudioSource>().PlayOneShot (ac_shot);
	}

	void attack()
	{
		// Example: opos.z = 10 and pos.z = 8 give opt_dist = 2, so the player's z must lie between
		// 8.2 and 9.8. The test can only pass when z decreased this frame.
		float opt_dist = Mathf.Abs (pos.z - opos.z);

		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		Vector3 playerpos = player.transform.position;
		
		if (playerpos.z > pos.z + opt_dist * 0.1f && playerpos.z < opos.z - opt_dist * 0.1f) {
			// On contact the player takes damage and this enemy is removed.
			if (MathExt.distance_line_and_point (opos, pos, playerpos) < 64 * ctransform.localScale.x) {
				player.GetComponent<hplayer> ().SetDamage ();
				Destroy (this.gameObject);
			}
		}		
	}

	void Update () {
		if (delwait) {
			return;
		}
		
		// This must come before anything changes pos, or the sweep in attack would have zero
		// length.
		opos = pos;
		
		if (playerhost) {
			this.GetComponent<Renderer>().enabled = true;
			return;
		}
		
		if (opt) {
			// A part is moved by its boss, so its path is read back from the transform.
			pos = ctransform.position;
			attack ();
			return;
		}
		if (firstframe) {
			this.GetComponent<Renderer>().enabled = true;
			firstframe = false;
		}
		int ano = 0;
		float dx = 0;
		float dy = 0;
		float rot=0;
		switch (motion_type) {
		case 0:
			// Fly frames loop: with a length of 4 they go 0→1→2→3→0. Attack frames stop on the
			// last one.
			anime_frame = (anime_frame + 1) % ed.len_anime_fly;
			ano = ed.anime_fly [anime_frame].frame;
			dx = ed.anime_fly [anime_frame].dx;
			dy = ed.anime_fly [anime_frame].dy;
			rot = ed.anime_fly [anime_frame].rot;
			break;
		case 1:
			anime_frame = Mathf.Min (anime_frame + 1, ed.len_anime_attack - 1);
			ano = ed.anime_attack [anime_frame].frame;
			dx = ed.anime_attack [anime_frame].dx;
			dy = ed.anime_attack [anime_frame].dy;
			rot = ed.anime_attack [anime_frame].rot;
			break;
		}
		this.gameObject.GetComponent<Quad2D> ().UV (MainStep.CharaUV (Mathf.Max (1, ed.tex_nr_w), ano));
		bool delete_f = false;
		// Algorithms 0–4 use their own paths and 100–105 share AL100. Any other value leaves pos
		// unchanged and never ends.
		switch (algorithm) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
			switch (algorithm) {
				case 0:
					delete_f = AL0 ();
					break;
				case 1:
					delete_f = AL1 ();
					break;
				case 2:
					delete_f = AL2 ();
					break;
				case 3:
					delete_f = AL3 ();
					break;
				case 4:
					delete_f = AL4 ();
					break;
			}
			break;
		case 100:
			delete_f = AL100 ();
			break;
		case 101:
			delete_f = AL100 ();
			break;
		case 102:
			delete_f = AL100 ();
			break;
		case 103:
			delete_f = AL100 ();
			break;
		case 104:
			delete_f = AL100 ();
			break;
		case 105:
			delete_f = AL100 ();
			break;
		}
		// Each surviving part explodes where it is; destroying this object then removes the parts
		// through OnDestroy.
		if (delete_f) {
			for (int i = 0; i < nr_child; i++) {
				if (!obj_child [i]) continue;
				GameObject obj = (GameObject)Instantiate (Resources.Load ("HARRIER/prefab_e2x2"), obj_child [i].transform.position, Quaternion.Euler (new Vector3 (0, 0, 0)));
				obj.transform.localScale = ctransform.localScale;
				obj.AddComponent (typeof(animeeff));
				obj.GetComponent<animeeff> ().Init ("exps", 2, 4, 8);
			}
			Destroy (this.gameObject);
		}
		timer+=Time.deltaTime;
		Vector3 pos2=pos;
		// Animation offsets move only the sprite; the shadow follows the bare path position.
		pos2.x+=dx*this.transform.localScale.x*game.defc;
		pos2.y+=dy*this.transform.localScale.y*game.defc;
		ctransform.rotation=Quaternion.Euler(new Vector3(0,0,rot));
		ctransform.position=pos2;
		spos=pos;
		spos.y=0.1f;
		obj_shadow.transform.position=spos;

		attack ();
		if(host){
			// With 120 entries, an index of 0 wraps to 119.
			hist_top--;
			if(hist_top<0){
				hist_top=nr_hist-1;
			}
			history_pos[hist_top]=ctransform.position;
			switch (algorithm) {
				// 64 parts rotate slowly, at 0.3π rad/s, each with its own phase tilt, in a layer
				// set r toward lower z.
				case 104:
					for (int i =0; i< nr_child; i++){
						if(!obj_child[i]) continue;
						Vector3 calc_pos =this.transform.position;
						float r = 2*this.transform.localScale.x*game.defc;
						float ss = i * Mathf.PI * 2 / nr_child+timer*3.141592f*0.3f;
						float ss1=1;
						calc_pos.x+=ss1*r*Mathf.Sin(ss+i*Mathf.PI*0.23f);
						calc_pos.y+=r*Mathf.Sin(ss+i*Mathf.PI*0.43f);
						calc_pos.z-=r*1;
						obj_child[i].transform.position = calc_pos;
					}
					break;
				case 102:
					for (int i =0; i< nr_child; i++){
						if(!obj_child[i]) continue;
						Vector3 calc_pos =this.transform.position;
						float r = 2*this.transform.localScale.x*game.defc;
						// Each part spins 10% faster per index, so the cloud keeps changing shape.
						float ss = i * Mathf.PI * 2 / nr_child+timer*3.141592f*1.0f*(1+i*0.1f);
						calc_pos.x+=r*Mathf.Sin(ss+i*Mathf.PI*0.2f);
						calc_pos.y+=r*Mathf.Sin(ss+i*Mathf.PI*0.5f);
						calc_pos.z+=r*Mathf.Cos(ss+i*Mathf.PI*0.3f);
						obj_child[i].transform.position = calc_pos;
					}
					break;
				case 101:
					// Two rings of nr_child/2 parts each (8 for 16 parts): an inner ring of radius
					// 2 turning one way and an outer ring of radius 3 turning the other way,
					// slightly raised.
					for (int i =0; i< nr_child/2; i++){
						if(!obj_child[i]) continue;
						Vector3 calc_pos =this.transform.position;
						float r = 2*this.transform.localScale.x*game.defc;
						float ss = i * Mathf.PI * 2 / (nr_child/2)+timer*3.141592f*1.0f;
						calc_pos.x+=r*Mathf.Sin(ss);
						calc_pos.z+=r*Mathf.Cos(ss);
						obj_child[i].transform.position = calc_pos;
					}
					for (int i =nr_child/2; i< nr_child; i++){
						if(!obj_child[i]) continue;
						Vector3 calc_pos =this.transform.position;
						float r = 3*this.transform.localScale.x*game.defc;
						float ss = i * Mathf.PI * 2 / (nr_child/2)+timer*3.141592f*1.0f;
						calc_pos.x+=r*Mathf.Sin(-ss);
						calc_pos.y+=0.2f*this.transform.localScale.x*game.defc;
						calc_pos.z+=r*Mathf.Cos(-ss);
						obj_child[i].transform.position = calc_pos;
					}
					break;
				case 100:
				default:
					// Parts spread evenly on a horizontal ring of radius 2 that turns at π rad/s.
					for (int i =0; i< nr_child; i++){
						if(!obj_child[i]) continue;
						Vector3 calc_pos =this.transform.position;
						float r = 2*this.transform.localScale.x*game.defc;
						float ss = i * Mathf.PI * 2 / nr_child+timer*3.141592f*1.0f;
						calc_pos.x+=r*Mathf.Sin(ss);
						calc_pos.z+=r*Mathf.Cos(ss);
						obj_child[i].transform.position = calc_pos;
					}
					break;
			}
		}
	}

	/// <summary>
	/// Returns whether the hit counted. A boss's fifth hit brings life to 0, which plays the big
	/// explosion, stops the music and raises game.stage_clear_f.
	/// </summary>
	public bool SetDamage()
	{
		if (muteki == false) {
			life--;
			this.GetComponent<AudioSource> ().PlayOneShot ((boss == false || life != 0) ? ac_exp : ac_expb);
			GameObject obj = (GameObject)Instantiate(Resources.Load("HARRIER/prefab_e2x2"),ctransform.position,Quaternion.Euler(new Vector3(0,0,0)));
			obj.transform.localScale=ctransform.localScale;
			obj.AddComponent(typeof(animeeff));
			obj.GetComponent<animeeff>().Init("exps",2,4,8);
			if(life<=0){
				this.tag="Untagged";
				if(boss){
					bgm.StopBGM();
					this.GetComponent<AudioSource>().PlayOneShot(ac_clear);
					game.stage_clear_f=true;
				}
				// A normal enemy is removed after 2 s, while a part is only hidden and left for
				// its boss to destroy.
				if(opt==false){
					this.GetComponent<Renderer>().enabled=false;
					Destroy(this.gameObject,2);
				}else{
					this.GetComponent<Renderer>().enabled=false;
				}
				Destroy(obj_shadow);
				delwait=true;
			}
		}
		return (!muteki);
	}

	public int get_eid()
	{
		return enemy_id;
	}

	/// <summary>
	/// The sprite is placed from spos as last set by Init or Update, not from vpos. Its y is raised
	/// to at least minh before dy is added. ed must already be set, as it is after Init.
	/// </summary>
	public void SetAnime(int ano,float dx,float dy,float rot,Vector3 vpos,float minh)
	{
		pos = vpos;
		this.gameObject.GetComponent<Quad2D> ().UV (MainStep.CharaUV (Mathf.Max (1, ed.tex_nr_w), ano));
		Vector3 pos2 = spos;
		pos2.x += dx * this.transform.localScale.x * game.defc;
		if (pos2.y < minh) {
			pos2.y=minh;
		}
		pos2.y += dy * this.transform.localScale.y * game.defc;
		pos2.z += 0.01f;
		ctransform.rotation=Quaternion.Euler(new Vector3(0,0,rot));
		ctransform.position=pos2;
		return ;
	}
	public void set_opt()
	{
		opt = true;
	}
}
