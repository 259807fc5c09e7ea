/*
 * Runs one stage of a forward-scrolling shooter scene. Awake first reads comma-separated enemy
 * definitions and the stage's enemy and obstacle spawn tables from Resources, then sets up the
 * camera, the tiled floor, the player, the stage-title text and the background, and starts the
 * stage's music. Each Update fades the title, eases the scroll speed toward zero while the player
 * is dead, and spawns table rows whose progress time has passed, plus random obstacles. It also
 * shifts the floor UVs and the background from the scroll value and the mouse. Static fields share
 * the camera, enemy data, scroll and death state; CheckEnd reports true five seconds after
 * stage_clear_f is set.
 */
using System.Globalization;
using UnityEngine;

public class game : MonoBehaviour 
{
	/*固定ワールド座標*/
	public static float defz = 1.2f;
	public static float defs = 0.003f;
	public static float defc = 256.0f;
	public static float deffar = 20.0f;

	
	/// <summary>
	/// Spawn tables with a fixed capacity of 1024 rows; only the first nr_enemygen / nr_obsgen rows
	/// are used, and each row's created flag makes it fire once.
	/// </summary>
	public t_enemygen[] enemygen = new t_enemygen[1024] ;
	private t_obsgen[] obsgen = new t_obsgen[1024] ;

	
	/// <summary>
	/// fscl is the floor size in world units (the prefab is scaled by fscl/128 = 0.5), and
	/// repeatscale is how many times the floor texture tiles; both also feed SetScrollSpeed and
	/// scroll_x.
	/// </summary>
	private float fscl = 64.0f;
	private float repeatscale = 32.0f;
	
	/// <summary>
	/// scroll_speed_tc is the UV offset added to scroll each frame; scroll_speed is the same speed
	/// converted to world units.
	/// </summary>
	public static float scroll_speed;
	public static float scroll_speed_tc;
	public static bool stage_clear_f = false;
	private float stage_clear_timer = 0.0f;
	public bool stage_end_f = false;
	
	public static Camera maincamera;
	private GameObject obj_floor;
	private GameObject obj_player;
	
	private float scroll;
	private int step = 0;
	/// <summary>
	/// Seconds of play while the player is alive; spawn rows fire when it reaches their progress
	/// value, so the schedule pauses while the player is dead.
	/// </summary>
	private float enemy_counter = 0.0f;
	private int nr_enemygen = 0;
	private int nr_obsgen = 0;
	
	private int nr_enemy_type;
	public static t_enemydata[] enemydata;
	public static Texture[] eTex;
	
	
	private float floor_mx = 0.0f;
	/// <summary>
	/// Floor UVs after tiling, kept as the base that each frame's scroll and sideways offset are
	/// added to.
	/// </summary>
	private Vector2[] flooruv;
	
	public static int last_enemy_id;
	public static float scroll_x;

	private float stage_timer;
	private int stage_id;
	public static bool playerdeath;
	
	private GameObject obj_bg;
	private GameObject obj_txttime;
	private TextMesh txttime;
	
	
	/// <summary>
	/// Maps x in -1..1 across the screen width to a world x at depth z, at mid screen height: -1
	/// gives the left edge and 1 the right edge. It needs maincamera, which Awake sets.
	/// </summary>
	public static float calc_x(float x, float z)
	{
		Vector3 pos = new Vector3(Screen.width * (x + 1.0f)* 0.5f, MainStep.ScreenHeight * 0.5f, z);
		Vector3 screen_clicked_pos = maincamera.ScreenToWorldPoint(pos);
		return screen_clicked_pos.x;
	}


	/// <summary>
	/// Loads enemy types from files enemy00, enemy01, ... in two passes: the first counts files
	/// until the first missing number, so a gap ends the list; the second parses each one.
	/// </summary>
	void LoadTxtEnemy()
	{
		Debug.Log("LoadTxtEnemy");
		nr_enemy_type = 0;
		while(true)
		{
			string nstr = "HARRIER/txt/enemy"+string.Format("{0:D2}", nr_enemy_type);
			var txt = Resources.Load(nstr) as TextAsset;
			if (txt == null) {
				Debug.Log("Not found(c):"+nstr);
				break;}
			nr_enemy_type++;
		}
		enemydata = new t_enemydata[nr_enemy_type];
		Debug.Log("Nr Enemy Txt:"+nr_enemy_type);
		
		eTex = new Texture[nr_enemy_type];
		for (int i = 0; i < nr_enemy_type; ++i)
			eTex[i] = Resources.Load( "HARRIER/enemy"+string.Format("{0:D2}", i) ) as Texture;
		
		
		
		for (int i = 0; i < nr_enemy_type; ++i)
		{
			Debug.Log( "load enemyt detail "+i);
			string nstr = "HARRIER/txt/enemy"+string.Format("{0:D2}", i);
			var txt = Resources.Load(nstr) as TextAsset;
			if (txt == null) {
				Debug.Log("Not found(l):"+nstr);
				break;}
			// Each file is one comma-separated list. It holds four integer header fields, then
			// four animation lists, and each list ends with a value below -9000.
			string[] para = txt.text.Split(","[0]);
			int pp = 0;
			enemydata[i].tex_nr_w = int.Parse(para[pp++]);
			enemydata[i].algorithm = int.Parse(para[pp++]);
			enemydata[i].life  = int.Parse(para[pp++]);
			enemydata[i].boss = int.Parse(para[pp++]);
			Debug.Log(" "+enemydata[i].tex_nr_w+"/"+enemydata[i].algorithm+"/"+enemydata[i].life+"/"+enemydata[i].boss);
		
			//固定アニメ
			int pn = 0;
			// pl marks where the list starts; list only counts values, and the frames are reparsed
			// from para at pl. For example, 10,0.5,0,0,-9999 gives pn = 4, so one frame with frame
			// 10, dx 0.5, dy 0 and rot 0.
			int pl = pp;
			float[] list = new float[512];
			//飛行
			float val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			// The terminator is consumed by pp++, so pp already points at the start of the next
			// list.
			while (val >= -9000)
			{
				list[pn] = val;
				pn++;
				val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			}
			// Integer division drops a trailing partial group: with 6 values, one frame is made
			// and the last two values are ignored.
			enemydata[i].anime_fly = new t_animeframe[pn/4];
			enemydata[i].len_anime_fly = pn/4;
			for (int j = 0; j < (pn/4); ++j)
			{
				enemydata[i].anime_fly[j].frame =int.Parse(para[pl+ j*4+0]);
				enemydata[i].anime_fly[j].dx	=float.Parse(para[pl+ j*4+1], CultureInfo.InvariantCulture);
				enemydata[i].anime_fly[j].dy	=float.Parse(para[pl+ j*4+2], CultureInfo.InvariantCulture);
				enemydata[i].anime_fly[j].rot	=float.Parse(para[pl+ j*4+3], CultureInfo.InvariantCulture);
			}
			//攻撃
			pn = 0;
			pl = pp;
			val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			while (val >= -9000)
			{
				list[pn] = val;
				pn++;
				val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			}
			enemydata[i].anime_attack = new t_animeframe[pn/4];
			enemydata[i].len_anime_attack = pn/4;
			for (int j = 0; j < (pn/4); ++j)
			{
				enemydata[i].anime_attack[j].frame =int.Parse(para[pl+ j*4+0]);
				enemydata[i].anime_attack[j].dx	=float.Parse(para[pl+ j*4+1], CultureInfo.InvariantCulture);
				enemydata[i].anime_attack[j].dy	=float.Parse(para[pl+ j*4+2], CultureInfo.InvariantCulture);
				enemydata[i].anime_attack[j].rot	=float.Parse(para[pl+ j*4+3], CultureInfo.InvariantCulture);
			}
			
			//撃墜アニメ
			//play機
			pn = 0;
			pl = pp;
			val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			while (val >= -9000)
			{
				list[pn] = val;
				pn++;
				val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			}
			// This list and the next use groups of eight values, split into two parallel frames
			// per step: the first four go to anime_play and the last four to anime_playp.
			enemydata[i].anime_play  = new t_animeframe[pn/8];
			enemydata[i].anime_playp = new t_animeframe[pn/8];
			enemydata[i].len_anime_play = pn/8;
			for (int j= 0; j < (pn/8); ++j)
			{
				enemydata[i].anime_play[j].frame =int.Parse(para[pl+ j*8+0]);
				enemydata[i].anime_play[j].dx	=float.Parse(para[pl+ j*8+1], CultureInfo.InvariantCulture);
				enemydata[i].anime_play[j].dy	=float.Parse(para[pl+ j*8+2], CultureInfo.InvariantCulture);
				enemydata[i].anime_play[j].rot	=float.Parse(para[pl+ j*8+3], CultureInfo.InvariantCulture);
				enemydata[i].anime_playp[j].frame =int.Parse(para[pl+ j*8+4]);
				enemydata[i].anime_playp[j].dx	=float.Parse(para[pl+ j*8+5], CultureInfo.InvariantCulture);
				enemydata[i].anime_playp[j].dy	=float.Parse(para[pl+ j*8+6], CultureInfo.InvariantCulture);
				enemydata[i].anime_playp[j].rot	=float.Parse(para[pl+ j*8+7], CultureInfo.InvariantCulture);
			}
			//finish
			pn = 0;
			pl = pp;
			val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			while (val >= -9000)
			{
				list[pn] = val;
				pn++;
				val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
			}
			enemydata[i].anime_finish  = new t_animeframe[pn/8];
			enemydata[i].anime_finishp = new t_animeframe[pn/8];
			enemydata[i].len_anime_finish = pn/8;
			for (int j = 0; j < (pn/8); ++j)
			{
				enemydata[i].anime_finish[j].frame =int.Parse(para[pl+ j*8+0]);
				enemydata[i].anime_finish[j].dx	=float.Parse(para[pl+ j*8+1], CultureInfo.InvariantCulture);
				enemydata[i].anime_finish[j].dy	=float.Parse(para[pl+ j*8+2], CultureInfo.InvariantCulture);
				enemydata[i].anime_finish[j].rot	=float.Parse(para[pl+ j*8+3], CultureInfo.InvariantCulture);
				enemydata[i].anime_finishp[j].frame =int.Parse(para[pl+ j*8+4]);
				enemydata[i].anime_finishp[j].dx	=float.Parse(para[pl+ j*8+5], CultureInfo.InvariantCulture);
				enemydata[i].anime_finishp[j].dy	=float.Parse(para[pl+ j*8+6], CultureInfo.InvariantCulture);
				enemydata[i].anime_finishp[j].rot	=float.Parse(para[pl+ j*8+7], CultureInfo.InvariantCulture);
			}
		}
	}
	
	
	/// <summary>
	/// Reads stgNN for this stage: rows of 14 values (progress, type, algorithm, nr, interval, x,
	/// y, speed, three floats, three ints). A negative progress ends the table, and a missing file
	/// leaves it empty.
	/// </summary>
	void LoadTxtStg(int stage_id)
	{
		Debug.Log("LoadTxtStg");
		nr_enemygen = 0;
		string nstr = "HARRIER/txt/stg"+string.Format("{0:D2}", stage_id);
		var txt = Resources.Load(nstr) as TextAsset;
		if (txt == null) {
			Debug.Log("Not found:"+nstr);
			return;}
			
		string[] para = txt.text.Split(","[0]);
		
		int pp = 0;
		float val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
		// progress is compared in Update with enemy_counter, so a row with 12.5 spawns after 12.5
		// seconds of alive play.
		while (val >= 0)
		{
			enemygen[nr_enemygen].created = false;
			enemygen[nr_enemygen].progress = val;
			enemygen[nr_enemygen].type 		= int.Parse(para[pp++]);
			enemygen[nr_enemygen].algorithm = int.Parse(para[pp++]);
			enemygen[nr_enemygen].nr 		= int.Parse(para[pp++]);
			enemygen[nr_enemygen].interval 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].x 		= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].y 		= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].speed 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].fparam1 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].fparam2 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].fparam3 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			enemygen[nr_enemygen].iparam1 	= int.Parse(para[pp++]);
			enemygen[nr_enemygen].iparam2 	= int.Parse(para[pp++]);
			enemygen[nr_enemygen].iparam3 	= int.Parse(para[pp++]);
			nr_enemygen++;
			val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Same scheme as LoadTxtStg for obsNN, with 10-value rows (progress, type, x, y, three floats,
	/// three ints) ending at a negative progress.
	/// </summary>
	void LoadTxtObs(int stage_id)
	{
		Debug.Log("LoadTxtObs");
		nr_obsgen = 0;
		string nstr = "HARRIER/txt/obs"+string.Format("{0:D2}", stage_id);
		var txt = Resources.Load(nstr) as TextAsset;
		if (txt == null) {
			Debug.Log("Not found:"+nstr);
			return;}
			
		string[] para = txt.text.Split(","[0]);
		
		int pp = 0;
		float val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
		while (val >= 0)
		{
			obsgen[nr_obsgen].created = false;
			obsgen[nr_obsgen].progress = val;
			obsgen[nr_obsgen].type 		= int.Parse(para[pp++]);
			obsgen[nr_obsgen].x 		= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			obsgen[nr_obsgen].y 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			obsgen[nr_obsgen].fparam1 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			obsgen[nr_obsgen].fparam2 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			obsgen[nr_obsgen].fparam3 	= float.Parse(para[pp++], CultureInfo.InvariantCulture);
			obsgen[nr_obsgen].iparam1 	= int.Parse(para[pp++]);
			obsgen[nr_obsgen].iparam2 	= int.Parse(para[pp++]);
			obsgen[nr_obsgen].iparam3 	= int.Parse(para[pp++]);
			nr_obsgen++;
			val = float.Parse(para[pp++], CultureInfo.InvariantCulture);
		}
	}
	
	/// <summary>
	/// Converts the UV-per-frame speed to world units: 0.08 * 128 * (64/128) / 32 = 0.16.
	/// </summary>
	void SetScrollSpeed(float val)
	{
		scroll_speed_tc =  val;
		scroll_speed = scroll_speed_tc * 128.0f * (fscl/128.0f) / repeatscale;
	}
	

	/// <summary>
	/// Data is loaded before the camera and objects are set up, and the camera is set before
	/// anything calls calc_x.
	/// </summary>
	void Awake ()
	{
		stage_id = MainStep.stage_id;
		LoadTxtEnemy();
		LoadTxtStg(stage_id);
		LoadTxtObs(stage_id);

		// Stored in a static field so calc_x can use it without an instance.
		maincamera = GameObject.FindWithTag("MainCamera").camera;
		maincamera.transform.position = new Vector3(0, 3.0f, 0);
		maincamera.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		maincamera.fov = 74.0f;
		
		// The floor is centred at z = fscl/2 = 32 and rotated 90 degrees about X to lie flat. Its
		// texture is floorNN for this stage.
		obj_floor = Instantiate(Resources.Load("HARRIER/prefab_floor"),new Vector3(0, 0, fscl *0.5f), Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
		obj_floor.transform.localScale = new Vector3(fscl/128.0f, fscl/128.0f, fscl/128.0f);
	
		
		obj_floor.renderer.material.mainTexture = Resources.Load("HARRIER/floor"+string.Format("{0:D2}", stage_id)) as Texture;
		
		
		// UVs are multiplied by repeatscale so the texture repeats 32 times across the floor;
		// writing through .mesh changes a per-object copy, not the shared asset.
		Mesh m = obj_floor.GetComponent<MeshFilter>().sharedMesh;
		Vector2[] uvList = new Vector2[m.uv.Length];
		for (var i = 0; i<uvList.Length; ++i)	{
			uvList[i] = new Vector2(m.uv[i].x * repeatscale, m.uv[i].y * repeatscale);
		}
		obj_floor.GetComponent<MeshFilter>().mesh.uv = uvList;
				
		
		// Copies the tiled UVs once; Update builds each frame's UVs from this copy instead of
		// adding to the last frame's values.
		flooruv = new Vector2[obj_floor.GetComponent<MeshFilter>().mesh.uv.Length];
		for (var i = 0; i<flooruv.Length; ++i)	{
			flooruv[i] = obj_floor.GetComponent<MeshFilter>().mesh.uv[i];
		}


		//player
		obj_player = Instantiate(Resources.Load("HARRIER/prefab_e4x4"),new Vector3(0, 0, defz), Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
		obj_player.transform.localScale = new Vector3(defs, defs, defs);
		// Update asks this component for the player's death state several times each frame.
		obj_player.AddComponent(typeof(hplayer));
		obj_player.GetComponent<hplayer>().Init(defz);
		obj_player.tag = "Player";
		
		// 4.8/60 = 0.08 UV per frame, the normal speed that Update restores each frame while the
		// player is alive.
		SetScrollSpeed(4.8f/60.0f);
		
		
		string fontname = "Font/LuckiestGuy24";
		
		obj_txttime = new GameObject();
		obj_txttime.AddComponent("TextMesh");
		obj_txttime.AddComponent("MeshRenderer");
			obj_txttime.layer = LayerMask.NameToLayer("2d");
		obj_txttime.GetComponent<MeshRenderer>().material = (Material)Resources.Load(fontname, typeof(Material));
		// Starts fully transparent; Update fades it in and out.
		obj_txttime.renderer.material.color = new Color(1, 1, 1, 0);
		obj_txttime.transform.position = new Vector3(MainStep.ScreenWidth/2, -MainStep.ScreenHeight/2, 0);
		obj_txttime.name = "StageName";
		
		txttime = obj_txttime.GetComponent<TextMesh>();
		txttime.font = (Font)Resources.Load(fontname);
		// stage_id counts from 0, so stage 0 shows "STAGE1".
		txttime.text = "STAGE"+(stage_id+1);
		txttime.characterSize = 16;
		txttime.anchor = TextAnchor.MiddleCenter;
		txttime.alignment = TextAlignment.Center;
		txttime.transform.position = new Vector3(MainStep.ScreenWidth/2, -MainStep.ScreenHeight/3, 0);


		//background
		float bg_scl = 0.2f;
		// The background sits at z = fscl = 64, behind the far end of the floor; Update moves only
		// its x.
		obj_bg = Instantiate(Resources.Load("HARRIER/prefab_bg")) as GameObject;
		obj_bg.transform.position = new Vector3(0,0,1.0f*fscl);
		obj_bg.transform.localScale = new Vector3(bg_scl, bg_scl, bg_scl);
		obj_bg.renderer.material.mainTexture = Resources.Load("HARRIER/bg"+string.Format("{0:D2}", stage_id)) as Texture;
		
	
		// The flag is static and outlives this object, so it is reset for each new stage.
		stage_clear_f = false;
		stage_clear_timer = 0.0f;
		
		// Runs one Update pass at once, so the floor UVs are written and rows with progress 0
		// spawn before the first regular frame.
		Update();
		
		//add music
			switch (stage_id)
			{
			// Stages 0 to 4 each have a track; any other stage plays none.
			case 0:
						bgm.PlayBGM( MainStep.PathBgm+"startingride" );
				break;
			case 1:
						bgm.PlayBGM( MainStep.PathBgm+"icerain" );
				break;
			case 2:
						bgm.PlayBGM( MainStep.PathBgm+"magic" );
				break;
			case 3:
						bgm.PlayBGM( MainStep.PathBgm+"solid_infinity" );
				break;
			case 4:
						bgm.PlayBGM( MainStep.PathBgm+"d_impact" );
				break;
			default:
				break;
			}

	}

	/// <summary>
	/// Removes this stage's objects, including every object tagged Enemy or Stage, and stops the
	/// music.
	/// </summary>
	void OnDestroy()
	{
		Destroy(obj_floor);
		Destroy(obj_bg);
		Destroy(obj_player);
		
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject g in objs) {
			Destroy(g);
		}
		
		GameObject[] objs2 = GameObject.FindGameObjectsWithTag("Stage");
		foreach (GameObject g in objs2) {
			Destroy(g);
		}
		
		Destroy(obj_txttime);
		
		bgm.StopBGM();
	}

	// Use this for initialization
	void Start () {
	
	}

	
	// Update is called once per frame
	void Update () {
		
		float alpha;
	//テキストのフェードイン
		if (stage_timer < 5)
		{
			// Title alpha is sin(pi * min(t,3)/3): 0 at t = 0, 1 at 1.5 s and 0 again at 3 s. It
			// stays 0 until 5 s, when updates stop.
			alpha = Mathf.Min(stage_timer, 3.0f)/3.0f;
			alpha =  Mathf.Sin(alpha*Mathf.PI);
			obj_txttime.renderer.material.color = new Color(1, 1, 1, alpha);
		}
		
		//scroll_spped reduce after player death
		var val_scroll_speed = 0.0f;
		// While dead, the speed shrinks by 10% each frame (0.08, 0.072, 0.0648...). Once the
		// player is alive again, it is reset straight to 0.08.
		if (obj_player.GetComponent<hplayer>().CheckDeath())
		{
			val_scroll_speed = scroll_speed_tc;
			val_scroll_speed += (0.0f-val_scroll_speed)*0.1f;
			SetScrollSpeed(val_scroll_speed);
		}else{
			SetScrollSpeed(4.8f/60.0f);			
		}

		//敵出現判定
		Vector3 v3;
		// Creates a generator object for each unfired row whose progress time has passed; the Init
		// call receives that row's data and spawn position.
		for (int i = 0; i < nr_enemygen; ++i)
		{
			if (enemygen[i].created)
				continue;
			if ((enemy_counter >= enemygen[i].progress))
			{
				v3.z = deffar;
				v3.x = enemygen[i].x;
				// Only y is converted by defs * defc; x is passed on as written in the table.
				v3.y = enemygen[i].y * defs * defc;
				
				var newobj = new GameObject();
				newobj.AddComponent(typeof(enemygen));
				newobj.GetComponent<enemygen>().Init(enemygen[i],v3);
				newobj.name = "Gen";
				enemygen[i].created = true;
				
				// Holds the type of the most recently fired row, or 0 when MainStep.trialver is
				// set.
				last_enemy_id = MainStep.trialver ? (0) : ( enemygen[i].type );
			}
		}
		
		
		//障害物
		Vector3 v4;
		GameObject newobj2;
		// Table obstacles are converted on both axes and use texture obsNN chosen by the row's
		// type; the Stage tag lets OnDestroy find them.
		for (int i = 0; i < nr_obsgen; ++i)
		{
			if (obsgen[i].created)
				continue;
				
			if ((enemy_counter >= obsgen[i].progress))
			{
				v4.z = deffar;
				v4.x = (obsgen[i].x ) * defs * defc;
				v4.y = (obsgen[i].y ) * defs * defc;
				
				newobj2 = Instantiate(Resources.Load("HARRIER/prefab_e1x1"),v4, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
				newobj2.transform.localScale = new Vector3(defs, defs, defs);
				newobj2.AddComponent(typeof(obstacle));
				newobj2.GetComponent<obstacle>().Init();
				
				newobj2.renderer.material.mainTexture = Resources.Load("HARRIER/obs"+string.Format("{0:D2}", obsgen[i].type)) as Texture;
				newobj2.name = "objstacle";		
				newobj2.tag = "Stage";
				obsgen[i].created = true;
			}
		}
		
		
		
		//obs random
		//隕石ランダム生成
		if (Random.Range(0, 5 - stage_id) == 0)
		{
			// Random.Range with ints excludes the upper bound, so stage 0 passes with chance 1/5
			// per frame and stage 4 passes every frame. No random obstacle is added while the
			// player is dead.
			if (!obj_player.GetComponent<hplayer>().CheckDeath())
			{
			v4.z = deffar;
			// An integer -16..15 times 0.768 gives x from -12.288 to 11.52.
			v4.x = Random.Range(-16, 16) * defs * defc;
			v4.y = 0 * defs * defc;
			
			var newobj3 = Instantiate(Resources.Load("HARRIER/prefab_e1x1"),v4, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
			newobj3.transform.localScale = new Vector3(defs, defs, defs);
			newobj3.AddComponent(typeof(obstacle));
			newobj3.GetComponent<obstacle>().Init();
			// Picks obs00 or obs01 at random.
			newobj3.renderer.material.mainTexture = Resources.Load("HARRIER/obs"+string.Format("{0:D2}", Random.Range(0,2))) as Texture;
					
			newobj3.name = "objstacle";		
			newobj3.tag = "Stage";
			}
		}


		Mesh m = obj_floor.GetComponent<MeshFilter>().sharedMesh;
		Vector2[] uvList = new Vector2[m.uv.Length];
		
		float mmx;

		//マウス入力
		float mouse_x;
		// Maps the clamped mouse x to -1..1; at three quarters of the width, mmx = 0.5.
		mouse_x = Mathf.Clamp(Input.mousePosition.x, 0, Screen.width);
        mmx = (mouse_x / Screen.width - 0.5f) * 2;
		if (!obj_player.GetComponent<hplayer>().CheckDeath())
		{
        // floor_mx moves 1% of the way toward mmx each frame and is frozen while the player is
        // dead.
        floor_mx += (mmx - floor_mx) * 0.010f;
		}
        
		// Shifts every UV sideways by floor_mx * 5.5 and forward by scroll.
		for (var i = 0; i < uvList.Length; ++i)	{
			uvList[i] = new Vector2(flooruv[i].x + floor_mx*5.5f, flooruv[i].y + scroll);
		}
		
		// Converts the UV shift to world units: -floor_mx * 5.5 * 2, so floor_mx = 0.5 gives -5.5.
		// The background moves twice that, to -11.
		scroll_x = -floor_mx*5.5f * 128.0f * (fscl/128.0f) / repeatscale;
		obj_bg.transform.position = new Vector3(scroll_x*2, obj_bg.transform.position.y, obj_bg.transform.position.z );

		obj_floor.GetComponent<MeshFilter>().mesh.uv = uvList;
		
		// The texture repeats every 1.0 in UV, so wrapping keeps scroll small without a visible
		// jump.
		scroll += scroll_speed_tc;
		if (scroll > 1.0f)
			scroll-=1.0f;
		
	
		stage_timer += Time.deltaTime;
		// enemy_counter advances only while the player is alive, so spawn timing pauses during
		// death.
		if (obj_player.GetComponent<hplayer>().CheckDeath() == false)
		{
			enemy_counter += Time.deltaTime;
		}
		
		// After stage_clear_f is set, the text fades in and out between 1 and 4 s, and stage_end_f
		// becomes true after 5 s.
		if (stage_clear_f)
		{
			stage_clear_timer += Time.deltaTime;
			if (stage_clear_timer > 5.0f)
			{
				stage_end_f = true;
			}
			if (stage_clear_timer > 1.0f && stage_clear_timer < 4.0f)
			{
				alpha = (stage_clear_timer - 1.0f) / (4.0f-1.0f) ;
				// With a = (t - 1)/3, alpha = 0.5 * (sin((2a - 0.5) * pi) + 1): 0 at 1 s, 1 at 2.5
				// s and 0 at 4 s.
				alpha = 0.5f*(Mathf.Sin((-0.5f + (2.0f)*alpha)*Mathf.PI)+1.0f) ;
				obj_txttime.renderer.material.color = new Color(1, 1, 1, alpha);
				if (!MainStep.last_stage)
				{
					txttime.text = "GO TO NEXT STAGE";
				}else{
					txttime.text = "END";
				}
			}
		}
		
		// Mirrors the player's death state into a static field once per frame.
		playerdeath = obj_player.GetComponent<hplayer>().CheckDeath();
	
	}
	
	
	/// <summary>
	/// Returns stage_end_f, which becomes true five seconds after stage_clear_f is set.
	/// </summary>
	public bool CheckEnd()
	{
		return stage_end_f;
	}
	
}
