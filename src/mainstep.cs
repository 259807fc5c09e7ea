/*
 * Runs the whole game as a per-frame state machine on the `step` field: the title screen, a
 * looping stage run, the level-select map, a stage demo, play, the result screen, an ad, and the
 * error, login and restore dialogs. Each state has an init case that builds its objects and then
 * moves to a step case, which polls buttons or timers and tears the objects down on exit. Many
 * fields are public statics, so other components (player, enemies, fall objects, menus, windows)
 * can set flags such as gameoverf, slot_req_id, connection_error or menu_exitf, and Update reads
 * them on its next pass. Awake must run before the first Update: it finds the cameras, sizes the
 * logical screen, allocates the item array and loads saved progress from PlayerPrefs. Lives refill
 * over wall-clock time, both while running and across restarts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Most state is static so other scripts can reach it through the class name; instance fields hold
/// what belongs to the current step.
/// </summary>
public class MainStep : MonoBehaviour {
	//debug info
	bool			debugf = false;
	/// <summary>
	/// Set in Awake from how the screen's aspect compares with the 640x960 reference.
	/// </summary>
	public static int				VHeight				= 0;
	public static int				VWidth				= 0;

	/// <summary>
	/// Logical screen size chosen in Awake; 2D objects are placed with x running 0..ScreenWidth and
	/// y running 0..-ScreenHeight.
	/// </summary>
	public static int				ScreenHeight		= 0;
	public static int				ScreenWidth			= 0;

	/// <summary>
	/// Limits the title-started stage loop to stage 0 alone instead of stages 0..4.
	/// </summary>
	public static bool			trialver = true;
	/// <summary>
	/// When set, Update counts FPS, OnGUI draws the memory overlay, and the map lets locked stages
	/// be started.
	/// </summary>
	public	static	bool		debugbtn_state = false;
	/// <summary>
	/// Chooses how MountThrowObj picks a lane: by screen thirds of the pointer, or by the world x
	/// passed in.
	/// </summary>
	public	static	bool		touchmode = true;
	/// <summary>
	/// Switches the io_ helpers between mouse input and touch 0.
	/// </summary>
	public	static	bool		io_touchf = false;

	/// <summary>
	/// Reference layout size; the GUI matrix, the FOV widening and the lane thresholds are all
	/// worked out against 640x960.
	/// </summary>
	public	static	int			Width = 640;
	public	static	int			Height = 960;

	int					life_max_old;

	/// <summary>
	/// Either 3 or 10 (see GetLifeMax); Update refills life to the new value whenever this changes.
	/// </summary>
	public	static	int	life_max = 3;
	/// <summary>
	/// Seconds per regained life, so 900 is one life every 15 minutes.
	/// </summary>
	public	static	long	lifeup_time = 900;

	/// <summary>
	/// Saved progress; items must be allocated (Awake does this) before load_userdata or GetLifeMax
	/// read it.
	/// </summary>
	public static t_userdata userdata;

	/// <summary>
	/// Share state: 0 idle, 1 requested, 2 waiting for the share to end; the map ignores input
	/// while it is not 0.
	/// </summary>
	public static int ss_step = 0;
	public static float ss_timer = 0.0f;
	public GameObject	prefab_social;

	public static GUISkin skin24;		// ゲーム番号表示用。

	public GameObject	prefab_player;
	GameObject			obj_player;

	public GameObject[] prefab_enemy;
	GameObject			obj_map;
	GameObject			obj_map_camera;

	/// <summary>
	/// Capacities of the fall-object pattern list and the enemy pattern list filled by StageInit.
	/// </summary>
	static	int					max_fallobj_pat		= 256;
	static	int					max_enemy_pat		= 256;

	public GameObject[] prefab_fallobj;
	public GameObject prefab_fallline;

	GameObject			obj_btnpause;
	int[]				fallobj_pat = new int[max_fallobj_pat];
	t_enemy_pat[]		enemy_pat = new t_enemy_pat[max_enemy_pat];

	/// <summary>
	/// The fall line's width and colour ease toward these targets by 30% each play frame; other
	/// components set the targets.
	/// </summary>
	public static GameObject obj_fallline;
	public static float		scale_fallline		= 0.0f;
	public static Color		color_fallline		= new Color(0.0f, 0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Per enemy type count of enemies still to appear, used for the HUD icons; a type index must
	/// stay below 100.
	/// </summary>
	public static	int[]	enemy_nr			= new int[100];

	/// <summary>
	/// Horizontal half range: the three fall-object lanes sit at x = -2, 0 and 2, and enemy posx
	/// values are scaled by it.
	/// </summary>
	public static	float	max_move_x			= 2.0f;

	public static	GameObject	obj_mount		= null;

	public GameObject prefab_bird;

	public GameObject prefab_shadow;

	/// <summary>
	/// Elapsed play time in hundredths of a second, published for other components.
	/// </summary>
	public static float		game_past_time		= 0.0f;
	static	bool			pause				= false;
	static	float			pause_timer			= 0.0f;

	/// <summary>
	/// An instance array sized by a static field; statics are initialised before any instance
	/// exists, so the later declaration order does not matter.
	/// </summary>
	private GameObject [] obj_slot = new GameObject [nr_fallobj_slot];

	public GameObject [] prefab_pusher = new GameObject [3];
	public GameObject [] obj_itemlamp = new GameObject [2];

	GameObject			obj_menu;
	GameObject			obj_shop;
	GameObject			obj_shopwin;
	GameObject			obj_winnolife;

	public GameObject 	prefab_particle_appear;
	public GameObject	prefab_particle_star;

	bool		map_cut = false;

	/// <summary>
	/// Number of fall-object lanes; it sizes slot and obj_slot and bounds every slot loop.
	/// </summary>
	static	int			nr_fallobj_slot		= 3;

	/// <summary>
	/// UI-facing sound flag; Update copies it into userdata, sets the listener volume and saves
	/// when the two differ.
	/// </summary>
	public	static	int sound_f				= 1;

	public static string PathBgm			= "sound/bgm/";
	public static string PathSe				= "sound/se/";

	GameObject			obj_cerror;
	GameObject			obj_lreq;
	GameObject			obj_restore;
	GameObject			obj_ok;

	/// <summary>
	/// When set, the pause and quit handlers delete all PlayerPrefs right after saving them.
	/// </summary>
	public static bool	debug_all_del		= false;

	/// <summary>
	/// Flags raised by menus and dialogs and consumed by the select case of Update; menu_exitf is
	/// cleared at the end of every Update.
	/// </summary>
	public static bool	menu_block			= false;
	public static bool	menu_exitf			= false;
	public static bool	ssfacebook			= false;
	public static bool	sstwitter			= false;

	public static bool	connection_error	= false;
	public static bool	login_req			= false;
	public static bool	restore_f			= false;

	/// <summary>
	/// Scratch position reused by spawn code; zrot is the zero rotation used for 2D objects.
	/// </summary>
	Vector3				pos					= new Vector3(0.0f, 0.0f, 0.0f);
	Vector3				zrot				= new Vector3(0.0f, 0.0f, 0.0f);

	bool				debug_camera		= false;
	Matrix4x4			debug_cam_mat;

	/// <summary>
	/// Stage camera, set to Camera.main by StageInit; the play camera motion and the debug camera
	/// move it.
	/// </summary>
	Camera				tcam				= null;

	float				camtimer			= 0.0f;

	/// <summary>
	/// Time spent in go_step; teardown happens after 3 seconds.
	/// </summary>
	float				step_timer			= 0.0f;

	float				stage_timer			= 0.0f;

	/// <summary>
	/// Current state of the Update state machine.
	/// </summary>
	mainstep			step;

	/// <summary>
	/// 0-based stage index, or -1 when none is chosen; the map sets it when it starts a stage, and
	/// stage data loads from "stage/" + (stage_id+1).
	/// </summary>
	public static int	stage_id		= 0;
	public static bool	last_stage		= false;

	int					map_id				= -1;
	string				stage_bgm			= "";

	float				stage_fov			= 0.0f;
	float				ground_height		= 0.0f;
	public static float	building_height		= 0.0f;
	public static float	base_speed			= 0.0f;

	/// <summary>
	/// Entries read by StageInit into fallobj_pat and enemy_pat.
	/// </summary>
	int					nr_fallobj_pat		= 0;
	int					nr_enemy_pat		= 0;
	/// <summary>
	/// Enemies placed so far this stage, counting both traps placed up front and timed spawns; the
	/// stage clears once it reaches nr_enemy_pat.
	/// </summary>
	int					nr_enemy_created	= 0;
	/// <summary>
	/// Enemies currently alive; play raises it on each timed spawn and other components lower it.
	/// </summary>
	public static int	nr_enemy_active		= 0;

	public static Vector3	fall_pos;
	/// <summary>
	/// Index of the next fallobj_pat entry to hand to an empty lane.
	/// </summary>
	int						slot_progress		= 0;
	/// <summary>
	/// Fall-object type the player is holding, or -1 when the player is holding none.
	/// </summary>
	public static int		fall_type			= -1;

	public static int		nr_fallobj			= 0;

	/// <summary>
	/// Lane requested by MountThrowObj; the play step consumes it and resets it to -1 on every
	/// frame.
	/// </summary>
	public static int		slot_req_id			= -1;
	/// <summary>
	/// One lane's state: type -1 means empty, timer counts down to the next refill, and past ramps
	/// 0..1 over half a second once filled.
	/// </summary>
	struct t_fallobj_slot
	{
		public	int type;
		public	float timer;
		public	float past;
	};

	t_fallobj_slot[]		slot				= new t_fallobj_slot[nr_fallobj_slot];

	/// <summary>
	/// Cleared by StageInit when the pattern list ends in -2; then lanes stop refilling once the
	/// list runs out, instead of repeating the last entry.
	/// </summary>
	bool					slot_loop			= true;

	float					slot_progress_end_timer = 0.0f;

	/// <summary>
	/// Set once a lane wants a refill but the non-looping pattern list is used up.
	/// </summary>
	public static bool		slot_progress_end	= false;

	/// <summary>
	/// Raised by other components to end play; gameover_type picks the failure picture and clearf
	/// marks a clear.
	/// </summary>
	public static bool		gameoverf			= false;
	public static int		gameover_type		= 0;
	public static bool		clearf				= false;

	float					birds_timer			= 0.0f;
	/// <summary>
	/// DateTime ticks at play start, used only by the debug PAST readout.
	/// </summary>
	long					base_time			= 0;
	int						page				= 0;

	float					fps_calc_total		= 0.0f;
	int						fps_frame_count		= 0;
	float					fps_now				= 0.0f;

	GameObject				obj_demo;

	/// <summary>
	/// Stage camera base position and look target, read from the map prefab in play_init.
	/// </summary>
	Vector3					stage_campos;
	Vector3					stage_lookpos;

	GameObject				obj_gamemain;

	string					tag_title			= "Title";

	public static void set_stage_id(int id)
	{
		stage_id = id;
	}

	/// <summary>
	/// Returns the pixel offset of a 256-pixel cell in a wnr x wnr sheet, row-major, wrapping the
	/// id modulo wnr squared. Example with wnr 4 and id 21: 21 becomes 5, which gives (1*256,
	/// 1*256) = (256, 256).
	/// </summary>
	public static	Vector2		CharaUV(int wnr, int id)
	{
		while (id >= wnr * wnr)
			id -= wnr * wnr;

		return new Vector2((float)(id % wnr) * 256, (float)(id / wnr) * 256);
	}
	/// <summary>
	/// Which sheet an id falls on, with the same grid size as CharaUV; with wnr 4 and id 21 this
	/// gives 1.
	/// </summary>
	public static	int			CharaPage(int wnr, int id)
	{
		return id / (wnr * wnr);
	}

	/// <summary>
	/// Needs a live object tagged StageCamera that has a camera.
	/// </summary>
	public	static	void	BackGroundColor(Color bcol)
	{
		GameObject scam = GameObject.FindGameObjectWithTag("StageCamera");

		scam.camera.backgroundColor = bcol;
	}

	/// <summary>
	/// Scales the given field of view by the screen's height-to-width ratio, then widens it further
	/// when the logical screen is wider than 640:960. Example at 768x1024: sar 0.75 &gt; par 0.667,
	/// so ad = 1.125, and fov = vf * 1.333 * 1.125 = vf * 1.5. The same value goes to the main
	/// camera and to every direct child, each of which must have a camera.
	/// </summary>
	public	static	void	SetFov(float vf)
	{
		float fov = vf * Screen.height / Screen.width ;

		float sar = (float)ScreenWidth / ScreenHeight;
		float par = (float)Width / Height;

		float ad = 1.0f;
		if (sar > par)
		{
			ad = sar/par;
		}

			fov *= ad;

		Camera.main.fov = fov;

		for (int i = 0; i < Camera.main.transform.childCount ; i ++)
			Camera.main.transform.GetChild(i).camera.fov  = fov;
	}	

	/// <summary>
	/// Adds the AudioSource that the later audio.PlayOneShot calls rely on, so it has to run before
	/// Update plays any clip.
	/// </summary>
	void AudioClipLoad()
	{
		gameObject.AddComponent("AudioSource");

		ac_gameover = (AudioClip)Resources.Load(PathSe+"d_daaan");
		ac_clear    = (AudioClip)Resources.Load(PathSe+"d_sweeping");
		ac_start    = (AudioClip)Resources.Load(PathSe+"cursor33");
	}

	AudioClip			ac_gameover;
	AudioClip			ac_start;
	AudioClip			ac_clear;

	/// <summary>
	/// Builds a GUI matrix that fits the 640x960 canvas inside the screen at uniform scale,
	/// centred. At 640x1136 the ratio 1.775 &gt; 1.5, so the scale is 1 and the y offset is
	/// (1136-960)/2 = 88. At 768x1024 the scale is 1024/960 = 1.067 and the x offset is
	/// (768-682.7)/2 = 42.7.
	/// </summary>
	public static	Matrix4x4 get_guimatrix()
	{
		Matrix4x4 t;
		
		if (Screen.height / (float)Screen.width > 1.5f)
			t = Matrix4x4.TRS (new Vector3 (0.0f, (Screen.height-960.0f*Screen.width/640.0f)*0.5f, 0.0f), new Quaternion (0, 0, 0, 1), new Vector3 (Screen.width/640.0f, Screen.width/640.0f, 1.0f));
		else
			t = Matrix4x4.TRS (new Vector3 ((Screen.width-640.0f*Screen.height/960.0f)*0.5f, 0.0f, 0.0f), new Quaternion (0, 0, 0, 1), new Vector3 (Screen.height/960.0f, Screen.height/960.0f, 1.0f));
		
		return t;
	}
	/// <summary>
	/// Applies the tag and layer to o and, by recursion, to every descendant.
	/// </summary>
	public static	void	SetTagAndLayer(GameObject o, int tlayer, string ttag)
	{
		o.tag   = ttag;
		o.layer = tlayer;
		
		for (int i = 0; i < o.transform.childCount; i ++) 
		{
			MainStep.SetTagAndLayer(o.transform.GetChild (i).gameObject, tlayer, ttag);
		}
	}
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so found objects still exist for the
	/// rest of this Update.
	/// </summary>
	static	void	DestroyGameobjWithTag(string ttag)
	{
		GameObject [] oo = GameObject.FindGameObjectsWithTag(ttag);
		
		foreach (GameObject o in oo)
		{
			Object.Destroy(o);
		}
	}

	/// <summary>
	/// Pointer in the 2D camera's world space; in touch mode it reads touch 0, so a touch must be
	/// active.
	/// </summary>
	public static	Vector3		io_get_pos()
	{
		Vector3	ret;

		if (!io_touchf)
			ret = ccam2d.ScreenToWorldPoint(Input.mousePosition);
		else
			ret = ccam2d.ScreenToWorldPoint(Input.GetTouch(0).position);

		return ret;
	}	
	/// <summary>
	/// Same as io_get_pos but through the main camera.
	/// </summary>
	public static	Vector3		io_get_pos_w()
	{
		Vector3	ret;

		if (!io_touchf)
			ret = ccam.ScreenToWorldPoint(Input.mousePosition);
		else
			ret = ccam.ScreenToWorldPoint(Input.GetTouch(0).position);

		return ret;
	}	

	/// <summary>
	/// Reads only the mouse. The pointer's y is replaced by the player's screen y and its depth by
	/// 1, so only the pointer's horizontal position counts. The point found at that depth is then
	/// moved along the camera-to-point line by the factor (building_height - dpos.y) / dcam.y,
	/// measured from the camera.
	/// </summary>
	public	static	Vector3		io_get_pos_player(Vector3 ppos)
	{
		Vector3 dpos;
		Camera cam = ccam.camera;

		Vector3 m = Input.mousePosition;
		
		m.y = cam.WorldToScreenPoint(ppos).y;
		m.z = 1.0f;

		dpos = cam.ScreenToWorldPoint(m);

		Vector3 dcam = cam.transform.position - dpos;

		// 適当な物体の高さまで？
		float rr = (building_height - dpos.y) / dcam.y;

		dpos = cam.transform.position + dcam * rr;

		return dpos;
	}
	/// <summary>
	/// Mouse mode reports only the frame the button goes down; touch mode reports every frame any
	/// finger is down.
	/// </summary>
	public	static	bool		io_get_trg()
	{
		if (!io_touchf)
		{
			return Input.GetMouseButtonDown(0);
		}
		else
		{
			return Input.touchCount != 0;
		}
	}

	Vector3				mouse_pos_at_down;

	/// <summary>
	/// Records where a press happened; in touch mode this updates on every frame a finger stays
	/// down.
	/// </summary>
	void io_step()
	{
		if (io_get_trg())
		{
			mouse_pos_at_down = io_get_pos();
		}
	}

	// select
	GameObject			obj_selmap			= null;

	/// <summary>
	/// Number of stage nodes on the map, recounted by MapInit.
	/// </summary>
	int					nr_selmap_node		= 10;
	Vector3				map_start			= new Vector3(0.0f, 0.0f, 0.0f);
	Vector3				map_end				= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// The camera sits at map_center + map_diff; map_diff.z is the scroll offset that dragging
	/// changes.
	/// </summary>
	Vector3				map_diff			= new Vector3(0.0f, 0.0f, 0.0f);
	Vector3				map_mouse			= new Vector3(0.0f, 0.0f, 0.0f);
	Vector3				map_mouse_at_down	= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Seconds the button has been held, and seconds since the map opened; taps count only after
	/// 0.5 s and when held under 2 s.
	/// </summary>
	float				map_move			= 0.0f;
	float				map_timer			= 0.0f;

	GameObject			obj_mapplayer		= null;
	int					nr_mob				= 0;

	/// <summary>
	/// Scroll limits: the start and end markers padded by the select camera's orthographic size.
	/// </summary>
	float				map_minz			= 0.0f;
	float				map_maxz			= 0.0f;
	Vector3				map_center			= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Extra z offset at the map's opening, decaying by 30% per frame so the camera glides in.
	/// </summary>
	float				map_start_diff		= 0.0f;

	Vector3				map_marker_pos		= new Vector3(0.0f, 0.0f, 0.0f);
	float				map_marker_timer	= 0.0f;

	int					layer_select		= -1;

	/// <summary>
	/// Total pointer travel during the current press; 10 units or more turns a tap into a drag.
	/// </summary>
	float				map_move_dist		= 0.0f;

	GameObject			obj_lifegauge;

	/// <summary>
	/// Builds the level-select map and places the player token. It loads the map prefab and counts
	/// the stage nodes st1, st2, ... until one is missing. It then dims or animates the mob
	/// decorations, adds colliders and mapnode parts to the nodes, and lays a road between each
	/// pair of neighbouring nodes. Finally it places the player between the previously reached
	/// level and the current one. The clear window appears only when the level changed since the
	/// last visit.
	/// </summary>
	void MapInit()
	{
		GameObject.FindGameObjectWithTag ("StageCamera").camera.backgroundColor = new Color (0.15294118f, 0.0f, 0.5019608f, 1.0f);
		GameObject.Find("Main Camera select").transform.position = new Vector3(0.0f, -10.0f, 0.0f);

		int slayer = LayerMask.NameToLayer("Select");
		layer_select = slayer;
		string stag = "Select";

		RenderSettings.fog = false;

		obj_lifegauge = (GameObject)Instantiate(Resources.Load("select/lifegauge"));
		obj_lifegauge.tag = stag;
		
		// マップロード
		obj_selmap = (GameObject)Instantiate(Resources.Load("select/map00"));

		obj_selmap.layer = slayer;
		// Only direct children get the Select layer; the root's tag is set again on each pass.
		for (int i = 0 ; i < obj_selmap.transform.childCount ; i ++)
		{
			obj_selmap.transform.GetChild(i).gameObject.layer = slayer;
			obj_selmap.tag = stag;
		}

		map_start = obj_selmap.transform.FindChild("mapstart").transform.position;
		map_end   = obj_selmap.transform.FindChild("mapend").transform.position;
		map_minz  = map_start.z - GameObject.FindWithTag("SelectCamera").camera.orthographicSize;
		map_maxz  = map_end.z   + GameObject.FindWithTag("SelectCamera").camera.orthographicSize;
		map_center = (map_start + map_end) * 0.5f;

		// ゲーム場所の数がわかるはずね。
		bool searching = true;
		int nr_node = 0;

		// Probes names in order: if st1..st12 exist and st13 does not, nr_node ends at 12.
		while (searching)
		{
			Transform ttf = obj_selmap.transform.FindChild("st"+(nr_node+1));

			if (ttf != null)
				nr_node++;
			else
				searching = false;
		}
		Debug.Log ("selmap node nr:" + nr_node);
		nr_selmap_node = nr_node;

		nr_mob = 0;

		// モブキャラ
		for (int i = -1 ; i <= nr_selmap_node ; i ++)
		{
			Transform mob = obj_selmap.transform.FindChild("mobj"+(i+1));

			if (mob != null)
			{
				if (userdata.cur_level < i)
				{
					mob.gameObject.renderer.material.color = new Color (0.0f, 0.0f, 0.0f, 0.5f);
				}
				else
				{
					mob.gameObject.AddComponent(typeof(mapmob));
				}
				nr_mob++;
			}
		}

		// あたり
		for (int i = 1 ; i <= nr_selmap_node ; i ++)
		{
			GameObject thit = obj_selmap.transform.FindChild("st"+(i)).gameObject;

			thit.AddComponent("BoxCollider");
			thit.AddComponent (typeof (mapnode));
			// Node ids are 0-based; a node counts as cleared up to and including the current
			// level, which is the one that can be played.
			thit.GetComponent<mapnode> ().SetId (i-1);
			thit.GetComponent<mapnode> ().SetClear (i-1 <= userdata.cur_level);
		}

		// 道！

		float ystd = 0.0f;
		// Builds one road per neighbouring pair and forces every later node to st1's height, so
		// the roads lie flat.
		for (int i = 1 ; i < nr_selmap_node ; i ++)
		{
			Vector3 p1 = obj_selmap.transform.FindChild("st"+(i)).transform.position;
			Vector3 p2 = obj_selmap.transform.FindChild("st"+(i+1)).transform.position;

			if (i == 1)
				ystd = p1.y;

			p2.y = ystd;
			obj_selmap.transform.FindChild("st"+(i+1)).transform.position = p2;

			// Yaw of the segment in radians from its x and z deltas; the road mesh is turned 270
			// degrees about x and stretched along its y by the segment length.
			float angr = Mathf.Atan2((p2.x - p1.x), (p2.z - p1.z));

			float dis  = Vector3.Distance(p1, p2);

			// 道追加
			GameObject xroad;

			// Every tenth segment (i = 10, 20, ...) uses the second road prefab.
			xroad = (GameObject) Instantiate(Resources.Load((i%10 != 0)?"select/road00":"select/road01"), p1, Quaternion.Euler(new Vector3(270.0f, 0.0f, 180.0f + Mathf.Rad2Deg * angr)));
			xroad.transform.localScale = new Vector3(0.6f, dis, 1.0f);

			// UV調整
			Vector2 []uvs = xroad.GetComponent<MeshFilter>().mesh.uv;

			for (int j = 0; j < uvs.Length; j ++)
			{
				uvs[j].x *= 1.0f;
				// Stretches the texture's v coordinate with the length, so the road texture
				// repeats about every 3.3 units instead of stretching.
				uvs[j].y *= dis * 0.3f;
			}

			xroad.GetComponent<MeshFilter>().mesh.uv = uvs;

			xroad.layer = slayer;
			xroad.tag = stag;

			// Blackens node i+1 when its 0-based id i is past cur_level; with cur_level 2 this
			// blackens st4 onward.
			if (i > userdata.cur_level)
			{
				obj_selmap.transform.FindChild("st"+(i+1)).gameObject.renderer.material.color = new Color (0.0f, 0.0f, 0.0f, 1.0f);
			}
		}

		Vector3 pleveold = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 plevecu  = new Vector3(0.0f, 0.0f, 0.0f);

		// Raises each node by 0.5, and keeps the position of the last node at or below cur_level
		// and at or below cur_level_old; past the final node, both stay on the last node.
		for (int i = 0 ; i < nr_selmap_node; i ++)
		{
			Transform st = obj_selmap.transform.FindChild("st"+(i+1));
			st.transform.position = new Vector3(st.transform.position.x, st.transform.position.y+0.5f, st.transform.position.z);

			if (userdata.cur_level >= i)
			{
				plevecu = st.transform.position;
			}
			if (userdata.cur_level_old >= i)
			{
				pleveold = st.transform.position;
			}
		}

		GameObject tplayer = obj_selmap.transform.FindChild("player").gameObject;

		tplayer.AddComponent(typeof(mapplayer));
		// The third argument is true only when the two levels give different nodes, meaning the
		// token has a step to walk.
		tplayer.GetComponent<mapplayer>().SetPos(pleveold, plevecu, (pleveold != plevecu));

		map_marker_pos = plevecu;
		map_marker_pos.y -= 0.1f;

		map_diff = new Vector3(0.0f, 0.0f, 0.0f);

		map_mouse = io_get_pos();
		map_move  = 0.0f;
		map_timer = 0.0f;

		MapPosCur = plevecu;

		// Starts the camera offset by -map_maxz; MapStep decays this to zero so the view slides
		// in.
		map_start_diff = -map_maxz;

		// Centres the first view on the current level's node.
		map_diff.z = plevecu.z - map_center.z;

		Debug.Log ("MAPDIFF:"+plevecu.z+":"+map_center.z);

		map_marker_timer = 0.0f;

		Debug.Log ("MAP PLAYER MOVE: "+userdata.cur_level_old + " -> " + userdata.cur_level);

		// マーカ
		GameObject tmarker = (GameObject)Instantiate(Resources.Load("select/marker00"), map_marker_pos, Quaternion.Euler(new Vector3(270.0f, 0.0f, 0.0f)));
		tmarker.AddComponent(typeof(mapmarker));
		tmarker.layer = layer_select;
		tmarker.tag = "Select";

		// カメラ
		GameObject.Find("Main Camera select").transform.position = new Vector3 (0.0f, -10.0f, 0.0f);
		GameObject.Find("Main Camera select").transform.rotation = Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f));

		cstagecam = GameObject.Find ("Main Camera select").camera;

		obj_winclear = null;
		// Shows the clear window only when the level moved since the last visit; syncing
		// cur_level_old right after makes it show once.
		if (userdata.cur_level_old != userdata.cur_level)
			obj_winclear = (GameObject)Instantiate(Resources.Load("vram/winclear"));

		userdata.cur_level_old = userdata.cur_level;

		save_userdata();
	}
	Camera cstagecam;
	Vector3 MapPosCur;
	GameObject obj_winclear;

	/// <summary>
	/// Runs each select frame: drag scrolling with spring-back limits, camera placement,
	/// tap-to-start on a stage node, and handling of the no-life and clear windows. Sets stage_id
	/// to 0 or above when a stage is started, which the select case in Update turns into a scene
	/// change.
	/// </summary>
	void MapStep()
	{
		Camera scam = cstagecam;
		scam.fov = 7.0f;
		scam.transform.rotation = Quaternion.Euler(new Vector3(90.0f, 0.0f, 180.0f));

		if (Input.GetMouseButtonDown(0))
		{
			map_mouse_at_down = io_get_pos();
			map_mouse = io_get_pos();
			map_move = 0.0f;
			map_move_dist = 0.0f;
		}

		if (Input.GetMouseButton(0)
		 && obj_winnolife == null && obj_shopwin == null && ss_step == 0&& obj_winclear == null
		  )
		{
			// Vertical pointer motion in 2D-camera units scrolls the map; moving 50 units changes
			// map_diff.z by 2.
			map_diff.z += 0.04f * (io_get_pos().y - map_mouse.y);
			map_move += Time.deltaTime;
			map_move_dist += Vector3.Distance(map_mouse, io_get_pos());
		}

		map_mouse = io_get_pos();

		// Out-of-range scroll springs back 30% per frame normally, and snaps fully while a share
		// is running.
		float ff = (ss_step == 0)?0.3f:1.0f;

		if (ss_step != 0)
		{
			// 追いかけるようにしよう
			map_diff.z = MapPosCur.z - map_center.z;
		}

		Vector3 cp = map_center + map_diff;	// マップの中心位置か
		// Past map_minz or map_maxz the offset is pulled back toward that limit, so the view stays
		// within the band between the two.
		if (cp.z > map_minz)
		{
			map_diff.z += (map_minz - map_center.z - map_diff.z) * ff;
		}
		if (cp.z < map_maxz)
		{
			map_diff.z += (map_maxz - map_center.z - map_diff.z) * ff;
		}

		// カメラ更新
		if (ss_step != 0)
			cp = map_center + map_diff;	// マップの中心位置か
		// Camera hovers 300 above the map plane, shifted by the decaying opening offset.
		cp.y += 300.0f;
		cp.z += map_start_diff;

		map_start_diff *= 0.7f;

		// みぎ、ひだり
		scam.transform.position = cp;

		// タップ
		// タップはワールド変換関係ねぇ。
		RaycastHit hit;

		// A tap needs the map open over 0.5 s, no window, menu or share, a release this frame, a
		// hold under 2 s, and under 10 units of movement in x, z and total path.
		if (map_timer > 0.5f
		 && obj_winnolife == null && menu_block == false && ss_step == 0 && obj_winclear == null
		 && Input.GetMouseButtonUp(0)
		 && map_move < 2.0f
		 )
		{
			if (Mathf.Abs (map_mouse_at_down.x - io_get_pos ().x) < 10.0f
			 && Mathf.Abs (map_mouse_at_down.z - io_get_pos ().z) < 10.0f
			 && map_move_dist < 10.0f
			)
			{
				{
					// ゲーム！
					var ray = scam.ScreenPointToRay (Input.mousePosition);

					if (Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity))
					{
						if (hit.collider != null)
						{
							// Collider names st1..st999 map to stage index i; the stage is
							// playable when i <= cur_level, or in debug.
							for (int i = 0 ; i < 999 ; i ++)
							{
								if (hit.collider.name == "st" + (1+i))
								{
									if (userdata.life >= 1)
									{
										if (debugbtn_state || userdata.cur_level >= i)
										{
											stage_id = i;

											// Leaving full life starts the regen clock now, so the
											// first regained life comes 900 s after this spend.
											if (userdata.life == life_max)
												userdata.base_time_lifeup = System.DateTime.Now.Ticks;

											// Each start costs one life and is saved at once;
											// stage_id >= 0 then makes Update leave the map.
											userdata.life--;
											save_userdata();
										}
									}
									else
									{
										obj_winnolife = (GameObject)Instantiate(Resources.Load("vram/winnolife"));
										obj_winnolife.AddComponent(typeof(winnolife));
										obj_winnolife.transform.position = new Vector3(0.5f * ScreenWidth, -0.4f * ScreenHeight, -35.0f);
										obj_winnolife.tag = "Select";
									}
									// ノーコンティニュー
									// ライフが足りません。
									break;
								}
							}
						}
					}
				}
			}
		}

		// win no life test
		if (obj_winnolife != null)
		{
			// A purchase fills lives to life_max, is logged, saved, and closes the window.
			if (obj_winnolife.GetComponent<winnolife>().CheckBuyed())
			{
				SendLogAtBuyLife();
				userdata.life = life_max;
				save_userdata();

				Destroy(obj_winnolife);
				obj_winnolife = null;
			}
			else if (obj_winnolife.GetComponent<winnolife>().CheckCanceled())
			{
				Destroy(obj_winnolife);
				obj_winnolife = null;
			}
		}

		if (bool.Equals (obj_winclear, null) == false
		 && obj_winclear.GetComponent<winclear>().CheckClose())
		 {
			Destroy(obj_winclear);
			obj_winclear = null;
		}
		map_timer += Time.deltaTime;

		// Keeps stage_id at -1 while a share runs, so the select case does not leave the map.
		if (ss_step != 0)
			stage_id = -1;
	}
	/// <summary>
	/// Removes everything tagged Select, which includes the map, marker, gauge and no-life window,
	/// plus the clear window.
	/// </summary>
	void MapFinish()
	{
		// マーカ
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("Select"))
			GameObject.Destroy(o);

		if (bool.Equals (obj_winclear, null) == false)
			Destroy(obj_winclear);
	}
	/// <summary>
	/// O toggles a free camera when debugf is set. WASD and the up/down arrows move it 0.03 per
	/// frame; the left/right arrows, C and Z rotate it. Rotate takes degrees, so each step is
	/// 0.1*pi, about 0.31 degrees.
	/// </summary>
	void DebugCamera()
	{
		// Oキーで。
		if (debugf && Input.GetKeyDown (KeyCode.O))
		{
			if (debug_camera)
			{
				debug_camera = false;
			}
			else
			{
				debug_camera = true;
				debug_cam_mat = tcam.projectionMatrix;
			}
		}
		if (debug_camera)
		{
			// カメラ移動で。
			float mv = 0.03f;

			if (Input.GetKey (KeyCode.D))
			{
				tcam.transform.Translate (new Vector3 (mv, 0.0f, 0.0f));
			}
			if (Input.GetKey (KeyCode.A))
			{
				tcam.transform.Translate (new Vector3 (-mv, 0.0f, 0.0f));
			}
			if (Input.GetKey (KeyCode.S))
			{
				tcam.transform.Translate (new Vector3 (0.0f, 0.0f, -mv));
			}
			if (Input.GetKey (KeyCode.W))
			{
				tcam.transform.Translate (new Vector3 (0.0f, 0.0f, +mv));
			}
			if (Input.GetKey (KeyCode.UpArrow))
			{
				tcam.transform.Translate (new Vector3 (0.0f, +mv, 0.0f));
			}
			if (Input.GetKey (KeyCode.DownArrow))
			{
				tcam.transform.Translate (new Vector3 (0.0f, -mv, 0.0f));
			}
			if (Input.GetKey (KeyCode.RightArrow))
			{
				tcam.transform.Rotate (new Vector3 (0.0f, 0.1f * Mathf.PI, 0.0f));
			}
			if (Input.GetKey (KeyCode.LeftArrow))
			{
				tcam.transform.Rotate (new Vector3 (0.0f, -0.1f * Mathf.PI, 0.0f));
			}
			if (Input.GetKey (KeyCode.C))
			{
				tcam.transform.Rotate (new Vector3 (0.1f * Mathf.PI, 0.0f, 0.0f));
			}
			if (Input.GetKey (KeyCode.Z))
			{
				tcam.transform.Rotate (new Vector3 (-0.1f * Mathf.PI, 0.0f, 0.0f));
			}
		}
	}

	GameObject			obj_title;
	GameObject			obj_btnstart;

	float				title_h				= 0.0f;

	/// <summary>
	/// Scales the title art by ScreenHeight/240 (4 at a height of 960), centres it, and puts the
	/// start button 200 units below and 10 nearer in z. Both get the Title tag so TitleFinish can
	/// remove them.
	/// </summary>
	void TitleInit()
	{
		float sm = ScreenHeight / 240.0f;

		obj_title = (GameObject)Instantiate(Resources.Load("vram/title"));
		obj_title.transform.position = new Vector3(ScreenWidth / 2.0f, -ScreenHeight / 2.0f, 0.0f);
		obj_title.transform.localScale = new Vector3(sm, sm, sm);

		obj_btnstart = (GameObject)Instantiate(Resources.Load("vram/startbtn"));
		obj_btnstart.AddComponent(typeof(btn2d));
		obj_btnstart.transform.position = new Vector3(obj_title.transform.position.x, obj_title.transform.position.y - 200.0f, obj_title.transform.position.z - 10.0f);
		obj_btnstart.transform.localScale = new Vector3(sm, sm, sm);

		obj_title.tag = obj_btnstart.tag = tag_title;

		RenderSettings.fog = false;
		
		title_h = 0.0f;

		bgm.PlayBGM(PathBgm + "zigokuezu");
	}

	/// <summary>
	/// Returns true on the frame the start button reports a press; until then it repaints the
	/// background and advances title_h by 10 per second, wrapping at 360.
	/// </summary>
	bool TitleStep()
	{
		if (obj_btnstart.GetComponent<btn2d>().CheckPressed())
			return true;

		GameObject scam = GameObject.FindGameObjectWithTag("StageCamera");
		scam.camera.backgroundColor = new Color (0.15294118f, 0.0f, 0.5019608f, 1.0f);

		title_h += Time.deltaTime * 10.0f;
		if (title_h > 360.0f)
			title_h -= 360.0f;

		return false;
	}
	void TitleFinish()
	{
		DestroyGameobjWithTag(tag_title);
		bgm.StopBGM();
	}


	// static 
	public static Camera ccam2d;
	public static Camera ccam;

	/// <summary>
	/// Other components must set this every frame, since Update clears it at the end; while set,
	/// play skips removing the map's demo object.
	/// </summary>
	public static bool		camera_override = false;

	/// <summary>
	/// The order matters: index i of this list maps to userdata.items[i] when purchases are
	/// restored.
	/// </summary>
	string []InAppProductIdentifiers = new string[]{"MCLifeMax10", "MCSpeedItem"};

	/// <summary>
	/// Runs before Start and before any Update: finds the cameras, sizes the virtual and logical
	/// screens, loads saved data, prepares audio and the GUI skin.
	/// </summary>
	void Awake()
	{
		ccam2d = GameObject.FindWithTag("2DCamera").camera;
		ccam   = GameObject.FindWithTag("MainCamera").camera;

		userdata.items = new int[2]; 

		// どのサイズで作られてもVWidthとVHeightは240で作られたものと丸める
		float sar = (float)Screen.height / (float)Screen.width;
		float par = (float)Height        / (float)Width;

		// sar > par ... 上下が切れる
		// sar < par ... 横が切れる
		if (sar >= par) // 上下が切れる(高い場合)
		{
			// Taller than 2:3 keeps width 640 and stretches the height: at 640x1136, sar 1.775 /
			// par 1.5 gives VHeight 1136. The else branch ends by setting 768x1024.
			VHeight = (int)((float)Height * sar       / par);
			VWidth  = Width;
		}
		else       // 横が切れる
		{
			sar = (float)Screen.width  / (float)Screen.height;
			par = (float)Width         / (float)Height;

			VHeight = Height;
			VWidth  = (int)((float)Width  * sar       / par);
			VHeight= 1024;
			VWidth = 768;
		}

		ScreenWidth  = Screen.width;
		ScreenHeight = Screen.height;

		// Snaps to known layouts within 2 units of height: 1242x2208 gives 1137.7, so 640x1136;
		// 1536x2048 gives 768x1024. Other screens keep width 640 with a scaled height: 1080x2340
		// gives 1386.
		if (Mathf.Abs(1136.0f - ((float)Screen.height * 640.0f / (float)Screen.width)) < 2.0f)
		{
			ScreenWidth  = 640;
			ScreenHeight = 1136;
		}
		else if (Mathf.Abs(960.0f - ((float)Screen.height * 640.0f / (float)Screen.width)) < 2.0f)
		{
			ScreenWidth  = 640;
			ScreenHeight = 960;
		}
		else if (Mathf.Abs(1024.0f - ((float)Screen.height * 768.0f / (float)Screen.width)) < 2.0f)
		{
			ScreenWidth  = 768;
			ScreenHeight = 1024;
		}
		else
		{
			ScreenWidth  = 640;
			ScreenHeight = Screen.height * ScreenWidth / Screen.width;
		}

		Debug.Log ("VWidth,VHeight:" + VWidth + "," + VHeight + "  sar:" + sar + "  par:" + par);

		// load_userdata reads into the items array allocated above, and AudioClipLoad must run
		// before any clip plays.
		load_userdata();
		AudioClipLoad();

		// フォント
		skin24 = (GUISkin)Instantiate(Resources.Load("Font/GuiSkin_LuckiestGuy24"));

		nr_fallobj = prefab_fallobj.Length;

		ssfacebook = false;
		sstwitter  = false;
	}
	void Start()
	{
		// The first Update runs title_init.
		step = mainstep.title_init;
	}

	float						peakallocMem		= 0.0f;
	/// <summary>
	/// True when the last clear raised cur_level; it decides whether the ad state sends the clear
	/// log.
	/// </summary>
	bool						clear_new_stage		= false;

	/// <summary>
	/// One frame: time scale, debug FPS, sound flag, life regen and life cap, then the current
	/// state's case, then the debug camera, the share sequence and the per-frame flag reset.
	/// </summary>
	void Update()
	{
		// Time scale is recomputed every frame; the play case may set it to 0 for pause and the
		// debug Z key to 4.
		Time.timeScale = 1.0f;

		if (debugbtn_state)
		{
			fps_calc_total += Time.deltaTime;
			fps_frame_count ++;

			if (fps_calc_total > 0.5f)
			{
				// Average over a window of at least 0.5 s: 31 frames in 0.51 s gives about 60.8.
				fps_now = fps_frame_count / fps_calc_total;
				fps_calc_total = 0.0f;
				fps_frame_count = 0;
			}
		}

		// sound
		if (sound_f != userdata.sound_f)
		{
			userdata.sound_f = sound_f;
			if (sound_f != 0)
				AudioListener.volume = 1f;
			else
				AudioListener.volume = 0f;

			save_userdata();
		}

		if (userdata.life < life_max)
		{
			System.DateTime dt   = System.DateTime.Now;
			// Ticks are 100 ns, so 10^7 ticks make a second.
			long            past = (dt.Ticks - userdata.base_time_lifeup)/(10 * 1000 * 1000);	// 秒単位

			// Adds at most one life per frame and restarts the clock from now, not from the moment
			// the life was due.
			if (past >= lifeup_time)
			{
				userdata.life ++;
				userdata.base_time_lifeup = System.DateTime.Now.Ticks;
				save_userdata();
			}
		}

		// ライフ回復とかのい状況を反映するため
		if (life_max != GetLifeMax ())
		{
			life_max_old = life_max = GetLifeMax ();
			userdata.life = life_max;
			save_userdata();
		}


		io_step();

		switch (step)
		{
		case mainstep.title_init:
			bgm.StopBGM ();
			Resources.UnloadUnusedAssets ();
			TitleInit();
			stage_id = -1;
			menu_block = false;
			
			step = mainstep.titie_step;
			break;
		case mainstep.titie_step:
			menu_block = false;

			bool tf = TitleStep();
			if (tf)
			{
				stage_id = 0;
				TitleFinish();
				menu_block = false;

				System.GC.Collect ();
				step = mainstep.hgame_init;
				audio.PlayOneShot(ac_start);

				// Runs the whole Update again at once, including the shared per-frame work, so
				// hgame_init also runs this frame.
				Update ();	// おまじない
			}
			break;

		case mainstep.hgame_init:
			obj_gamemain = new GameObject();
			obj_gamemain.AddComponent(typeof(game));
			obj_gamemain.name = "gamemain";

			// The final stage is 0 in the trial and 4 otherwise, matching the loop bound below.
			last_stage = (stage_id == (trialver?0:4));

			step = mainstep.hgame_step;
			break;

		case mainstep.hgame_step:
			{
				if (obj_gamemain.GetComponent<game>().CheckEnd())
				{
					Destroy(obj_gamemain);
					stage_id ++;
					// Stages advance one by one: the trial plays only stage 0, the full version
					// 0..4, then the game returns to the title.
					if (stage_id < (trialver?1:5))
						step = mainstep.hgame_init;
					else
						step = mainstep.title_init;
				}
			}
			break;


		// Frees the previous stage's assets, builds the map and its menu and shop button, starts
		// the select music, and clears stage_id and the dialog flags.
		case mainstep.select_init:
			{
				// Stage系のリソースをアンロード
				Resources.UnloadUnusedAssets ();

				menu_block = false;
				MapInit();
				
				obj_menu = (GameObject)Instantiate(Resources.Load("menu/menu"));
				obj_menu.GetComponent<_2Dmenu>().SetType(MenuType.sound);
				obj_menu.GetComponent<_2Dmenu>().AddType(MenuType.facebook);
				obj_menu.GetComponent<_2Dmenu>().AddType(MenuType.twitter);
				obj_menu.GetComponent<_2Dmenu>().AddType(MenuType.restore);
				obj_menu.GetComponent<_2Dmenu>().AddType(MenuType.exit);
				
				if (debugf)
				{
					obj_menu.GetComponent<_2Dmenu>().AddType(MenuType.debug);
					obj_menu.GetComponent<_2Dmenu>().AddType(MenuType.reset);
				}

				// shopwin
				obj_shop = (GameObject)Instantiate(Resources.Load("vram/btnshop"), new Vector3(ScreenWidth - 37.0f, -ScreenHeight + 37.0f, -35.0f), Quaternion.Euler (zrot));
				obj_shop.AddComponent(typeof(btn2d));

				bgm.PlayBGM (PathBgm+"select");

				stage_id = -1;
				page = 0;

				connection_error = false;
				login_req = false;
				restore_f = false;

				step = mainstep.select;
			}
			break;
		case mainstep.select:
			{
				// A dialog flag tears down the select scene and routes on, checking a connection
				// error first, then restore, then login.
				if (connection_error || login_req || restore_f)
				{
					BackGroundColor (new Color (0.0f, 0.0f, 0.0f, 1.0f));

					menu_block = false;
					
					Destroy (obj_menu);
					Destroy (obj_shop);
					MapFinish ();
					
					if (connection_error)
					{
						step = mainstep.cerror_init;
						connection_error = false;
						break;
					}
					else if (restore_f)
					{
						step = mainstep.restore_init;
						restore_f = false;
						break;
					}
					else if (login_req)
					{
						step = mainstep.lreq_init;
						login_req = false;
						break;
					}
				}
		
				// menu_block is rebuilt each frame from the menu being open, the shop button being
				// hovered, or the shop window existing; MapStep reads it to drop taps.
				menu_block = obj_menu.GetComponent<_2Dmenu>().CheckActive();
				if (obj_shop.GetComponent<btn2d>().CheckPressed()
				 && obj_shopwin == null && menu_block == false && obj_winnolife == null && obj_winclear == null && ss_step == 0
				 )
				{
					obj_shopwin = (GameObject)Instantiate(Resources.Load("vram/winshop"), new Vector3 ((float)(ScreenWidth / 2), (float)(-ScreenHeight * 2/5), -35.0f), Quaternion.Euler (zrot));
				}
				menu_block |= obj_shop.GetComponent<btn2d>().CheckMouseover();
				menu_block |= obj_shopwin != null;


				// win shop test
				if (bool.Equals (obj_shopwin, null) == false)
				{
					if (obj_shopwin.GetComponent<shopwin>().CheckCanceled())
					{
						Destroy(obj_shopwin);
						obj_shopwin = null;
					}
					else if (obj_shopwin.GetComponent<shopwin>().CheckBuyed())
					{
						// 購入イベント！
						int id = obj_shopwin.GetComponent<shopwin>().BuyedItem();
						SendLogAtBuyItem(id);
						// The bought item's flag persists; it raises the life cap through
						// GetLifeMax.
						userdata.items[id] = 1;
						save_userdata();
					}
				}

				MapStep();
				
				if (stage_id >= 0 || menu_exitf == true)
				{
					BackGroundColor (new Color (0.0f, 0.0f, 0.0f, 1.0f));

					menu_block = false;
					
					Destroy (obj_menu);
					Destroy (obj_shop);
					MapFinish ();
					
					if (menu_exitf == false)
					{
						// A stage demo plays only for stage ids that are multiples of 10 below 20,
						// so 0 and 10; stage 10 loads demo/demo_s11op, while stage 20 goes
						// straight to play.
						if (stage_id%10 != 0 || stage_id >= 20)
						{
							step = mainstep.play_init;
						}
						else
						{
							step = mainstep.demo_init;
						}
					}
					else
					{
						step = mainstep.title_init;
					}
				}
			}
			break;

		case mainstep.demo_init:
			obj_demo = (GameObject)Instantiate(Resources.Load("demo/demo_s"+(stage_id+1)+"op"));
			step = mainstep.demo_step;
			break;
		case mainstep.demo_step:
			if (obj_demo.GetComponent<sceneplay>().CheckEnd())
			{
				BackGroundColor (new Color (0.0f, 0.0f, 0.0f, 1.0f));

				Destroy(obj_demo);
				step = mainstep.play_init;
				// Runs play_init in this same frame.
				Update (); // 謎おまじない
			}
			break;
		
		// Loads the stage file, spawns the player, fall line and pause button, sets up the lanes,
		// places trap enemies, builds the HUD icons, and starts the music.
		case mainstep.play_init:
			{
				pause = false;
				clear_new_stage = false;

				Resources.UnloadUnusedAssets ();
	
				StageInit();

				// ポジションいるねぇ...
				obj_player = (GameObject)Instantiate(prefab_player, new Vector3(0.0f, building_height, 0.3f), Quaternion.Euler(zrot));
				obj_player.AddComponent(typeof(Player));
				
				obj_fallline = (GameObject)Instantiate(prefab_fallline, new Vector3(0.0f, building_height, -0.1f), Quaternion.Euler(new Vector3(-90.0f, 0.0f, 180.0f)));
				obj_fallline.transform.localScale = new Vector3 (0.0f, 1.0f, building_height);

				// wolrd
				scale_fallline = 0.0f;
				color_fallline = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				
				fall_type = -1;

				// Empties every lane and staggers the first refills at 1, 2 and 3 seconds.
				for (int i = 0; i < nr_fallobj_slot; i ++)
				{
					slot[i].type = -1;
				}

				base_time = System.DateTime.Now.Ticks;

				slot_progress = 0;
				for (int i = 0; i < nr_fallobj_slot; i ++)
				{
					if (slot[i].type < 0)
					{
						slot[i].timer = 1.0f + 1.0f * i;
					}
				}
				slot_req_id = -1;

				gameoverf = false;
				clearf    = false;
				nr_enemy_created = 0;
				nr_enemy_active = 0;

				{
					int cnt = 0;

					// Counts pattern entries per enemy type, then creates every entry once. A trap
					// stays placed at once, at a height interpolated by its sec value (ground 0,
					// building 10, sec 0.3 gives y 3). Any other copy is destroyed, to spawn later
					// in play.
					for (int j = 0 ; j < enemy_nr.Length ; j ++)
					{
						enemy_nr[j] = 0;
					}

					for (int i= 0 ; i < nr_enemy_pat ; i ++)
					{
						enemy_nr[enemy_pat[i].type] ++;
					}

					for (int i= 0 ; i < nr_enemy_pat ; i ++)
					{
						pos.z = 0.0f;
						pos.y = ground_height + (building_height - ground_height) * enemy_pat[i].sec;
						pos.x = max_move_x * enemy_pat[i].posx;

						GameObject tenemy = (GameObject)Instantiate(prefab_enemy[enemy_pat[i].type], pos, Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f)));

						Debug.Log ("TRAP?? "+i+"/"+nr_enemy_pat);
						if (tenemy.GetComponent<enemy01>().trap)
						{
							tenemy.GetComponent<enemy01>().SetType(enemy_pat[i].type);
							tenemy.GetComponent<enemy01>().SetVal (enemy_pat[i].iv0, enemy_pat[i].fv0, enemy_pat[i].fv1);
							nr_enemy_created ++;

							enemy_nr[enemy_pat[i].type] --;
							enemy_pat[i].created = true;
							Debug.Log ("TRAP!!");
						}
						else
						{
							Destroy(tenemy);
						}
					}
				
					for (int i = 0 ; i < enemy_nr.Length ; i ++)
					{
						if (enemy_nr[i] != 0)
							cnt ++;
					}

					int cnt2 = 0;

					// One icon per type still to appear, 128 units apart from x 34; types whose id
					// ends in 9 are centred lower at y -64. Remaining types 2 and 5 give icons at
					// x 34 and 162.
					for (int i = 0 ; i < enemy_nr.Length ; i ++)
					{
						if (enemy_nr[i] != 0)
						{
							pos.x = 34.0f + cnt2 * 128.0f;
							pos.y = -34.0f;
							pos.z = -30.0f;


							if (i%10 == 9)
							{
								pos.x = ScreenWidth / 2;
								pos.y = -64.0f;
							}

							GameObject ticon = (GameObject)Instantiate(Resources.Load("vram/cicon"), pos, Quaternion.Euler(zrot));
							ticon.AddComponent(typeof(cicon));
							ticon.GetComponent<cicon>().SetId(i, cnt2);
							ticon.tag = "Stage";

							cnt2 ++;
						}	
					}
				}

				game_past_time = 0.0f;

				// 黒よ。
				GameObject openobj = (GameObject)Instantiate(Resources.Load("vram/blackfade"));
				// The 64-unit-wide fade quad is scaled to 110% of the screen width.
				openobj.transform.localScale = new Vector3 (ScreenWidth * 1.1f / 64.0f, 1.0f, 1.0f);
				openobj.tag = "Stage";

				// bgmでよ。
				Debug.Log ("BGM:"+stage_bgm);
				bgm.PlayBGM(PathBgm+stage_bgm);

				stage_campos = obj_map.transform.FindChild("Camera001").transform.position;
				stage_lookpos = obj_map.transform.FindChild("Camera001.Target").transform.position;

				slot_progress_end_timer = 0.0f;
				slot_progress_end = false;

				map_cut = false;

				tcam.transform.position = new Vector3(0.0f, 0.0f, 0.0f);

				// 一時停止ボタン生成
				obj_btnpause = (GameObject)Instantiate(Resources.Load("vram/btnpause"));
				obj_btnpause.AddComponent(typeof(btn2d));
				obj_btnpause.transform.position = new Vector3 (ScreenWidth-32.0f, -40.0f, -35.0f);
				// UV (193,512) is the running image and (129,512) the paused one.
				obj_btnpause.GetComponent<Quad2D>().UV(new Vector2 (193.0f, 512.0f));

				stage_timer = 0.0f;
				birds_timer = Random.Range(0.5f, 10.0f);

				step = mainstep.play;
			}
			break;
		
		// Per play frame: pause toggle, timed enemy spawns, the clear check, camera sway, lane
		// refills, mount requests, birds, the game-over check and fall-line easing.
		case mainstep.play:
			{
				stage_timer += Time.deltaTime;
				// The pause button works only after 1 s of play. Time.deltaTime stops while
				// paused, so stage_timer freezes too.
				long past = (long)(stage_timer * 100);

				game_past_time = past;

				if (past > 100)
				{
					// 一時停止ボタン押されたかな
					if (obj_btnpause.GetComponent<btn2d>().CheckPressed ())
					{
						if (pause == true)
						{
							// 一時停止解除
							obj_btnpause.GetComponent<Quad2D>().UV(new Vector2 (193.0f, 512.0f));
							pause = false;

						}
						else
						{
							// 一時停止させる
							obj_btnpause.GetComponent<Quad2D>().UV(new Vector2 (129.0f, 512.0f));
							pause = true;
							pause_timer = 1.0f;
						}
					}

					if (pause)
					{
						Time.timeScale = 0.0f;
					}
					else
					{
						Time.timeScale = 1.0f;
					}
				}
				
				// An enemy spawns at ground height on the first frame after its sec; an entry at
				// 2.5 s appears once tsec passes 2.5.
				float tsec = (past) / 100.0f;
				
				for (int i = 0 ; i < nr_enemy_pat ; i ++)
				{
					if (enemy_pat[i].created == false && enemy_pat[i].sec < tsec)
					{
						enemy_pat[i].created = true;
						
						pos.z = 0.0f;
						pos.y = ground_height;
						pos.x = max_move_x * enemy_pat[i].posx;
						
						GameObject tenemy = (GameObject)Instantiate(prefab_enemy[enemy_pat[i].type], pos, Quaternion.Euler(zrot));
						tenemy.GetComponent<enemy01>().SetType(enemy_pat[i].type);
						tenemy.GetComponent<enemy01>().SetVal(enemy_pat[i].iv0, enemy_pat[i].fv0, enemy_pat[i].fv1);
						nr_enemy_created ++;
						nr_enemy_active ++;
					}
				}

				// Playステップランク判定
				if (nr_enemy_created >= nr_enemy_pat
				 && nr_enemy_active <= 0)
				{
					clearf = true;
					step = mainstep.go_init;
				}
				
				if (debug_camera == false)
				{
					Vector3 ccp = stage_campos;
					// The sway phase grows 0.3 rad/s, one full circle about every 21 s, with 0.2
					// amplitude in x and 0.1 in z.
					camtimer += 0.3f * Time.deltaTime;
					
					ccp.x += 0.2f * Mathf.Sin (camtimer);
					ccp.z += 0.1f * Mathf.Cos (camtimer);
					tcam.transform.position = ccp;
					
					tcam.transform.LookAt(stage_lookpos, Vector3.down);
					// Keeps only the pitch from LookAt and forces yaw 0 and roll 180.
					tcam.transform.rotation = Quaternion.Euler(new Vector3(tcam.transform.eulerAngles.x, 0.0f, 180.0f));

					// Same FOV widening as SetFov with a base of 30.
					float fov = 30.0f * Screen.height / Screen.width;

					float sar = (float)ScreenWidth / ScreenHeight;
					float par = (float)Width / Height;

					float ad = 1.0f;
					if (sar > par)
					{
						ad = sar/par;
					}

					tcam.fov = fov * ad;
					for (int i = 0; i < tcam.transform.childCount ; i ++)
						tcam.transform.GetChild(i).camera.fov  = fov * ad;

					// Once per stage, unless camera_override is set this frame, deletes the
					// "s<n>_demo" child under the map's "s<n>" child. With map_id 2 it looks for
					// s3 and then s3_demo.
					if (camera_override == false && map_cut == false)
					{
						map_cut = true;
						
						string name = "s"+(map_id+1);
						GameObject p = null;
						for (int j = 0 ; j < obj_map.transform.childCount ; j ++)
						{
							if (obj_map.transform.GetChild(j).gameObject.name == name)
							{
								p = obj_map.transform.GetChild(j).gameObject;
								break ;
							}
						}
						// obj_map
						if (p != null)
						{
							bool ff = false;
							string name2 = "s"+(map_id+1)+"_demo";
							
							for (int j = 0 ; j < p.transform.childCount ; j ++)
							{
								if (p.transform.GetChild(j).gameObject.name == name2)
								{
									p = p.transform.GetChild(j).gameObject;
									ff = true;
									break;
								}
							}
							if (ff)
								Object.Destroy(p);
						}
					}
				}
				
				// Empty lanes count down; when a timer crosses zero the lane takes the next
				// pattern entry and spawns a fall object at x = -2, 0 or 2, 0.5 above the
				// building. A looping list repeats its last entry: with [4,7] the third refill
				// uses index min(2,1), giving 7.
				for (int slot_id = 0 ; slot_id < nr_fallobj_slot ; slot_id ++)
				{
					if (slot[slot_id].type < 0)
					{
						if (slot[slot_id].timer > 0.0f)
						{
							slot[slot_id].timer -= Time.deltaTime;
							if (slot[slot_id].timer < 0.0f)
							{
								if (slot_loop || slot_progress < nr_fallobj_pat)
								{
									slot[slot_id].type = fallobj_pat[Mathf.Min(slot_progress, nr_fallobj_pat-1)];
									slot[slot_id].past = 0.0f;

									pos.x = -max_move_x + max_move_x * slot_id;
									pos.y = building_height + 0.5f;
									pos.z = 3.0f;

									slot_progress ++;
									obj_slot[slot_id] = (GameObject)Instantiate(prefab_fallobj[0], pos, Quaternion.Euler(new Vector3 (0.0f, 0.0f, 0.0f)));
									obj_slot[slot_id].GetComponent<FallObj>().SetType(slot[slot_id].type);
								}
								else
								{
									slot_progress_end = true;
								}
							}
						}
					}
					else
					{
						// A filled lane's ramp reaches 1 within half a second.
						slot[slot_id].past = Mathf.Min(slot[slot_id].past + Time.deltaTime * 2.0f, 1.0f);
					}
				}
				// A mount request needs a filled lane whose object agrees to mount. The type then
				// moves to the player, the object is kept for ThrowObj, and the lane empties with
				// a 3 s refill.
				if (slot_req_id >= 0
					&& slot[slot_req_id].type >= 0
					&& obj_slot[slot_req_id].GetComponent<FallObj>().Mount()
				  )
				{
					fall_type = slot[slot_req_id].type;
					obj_player.GetComponent<Player>().Mount();
					obj_mount = obj_slot[slot_req_id];

					slot[slot_req_id].type = -1;
					slot[slot_req_id].timer =  (userdata.items[1] == 0) ? 3.0f : 3.0f;
					slot_req_id = -1;

					
				}
				// A request only lasts for this frame's check.
				slot_req_id = -1;

				birds_timer -= Time.deltaTime;
				
				if (birds_timer <= 0.0f)
				{
					// Birds enter from x = +20 or -20 at 40-100% of the building height; the
					// integer Random.Range(3, 8) gives z between -3 and -7. The next bird comes
					// 0.5 to 10 s later.
					pos.x = (Random.Range(0, 100) >= 50)?20.0f:-20.0f;
					pos.y = Random.Range(building_height*40.0f/100.0f, building_height);
					pos.z = -Random.Range(3, 8);
					
					GameObject tbird = (GameObject)Instantiate(prefab_bird, pos, Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f)));
					tbird.tag = "Stage";
					
					birds_timer = Random.Range(0.5f, 10.0f);
				}
				
				if (gameoverf == true && step != mainstep.go_init)
				{
					pause = false;
					step = mainstep.go_init;
				}
				
				// Width and colour each move 30% of the way to their targets per frame.
				obj_fallline.transform.localScale = new Vector3 (obj_fallline.transform.localScale.x + 0.3f * (scale_fallline - obj_fallline.transform.localScale.x), 1.0f, building_height);
				obj_fallline.renderer.material.color = Color.Lerp(obj_fallline.renderer.material.color, color_fallline, 0.3f); 
			}
			break;
		
		// A clear that beats cur_level unlocks the next stage and resets the failure count; any
		// clear gives back one life, capped at life_max. Clearing stage 4 at level 4 sets
		// cur_level to 5.
		case mainstep.go_init:
			if (clearf == true)
			{
				if (userdata.cur_level < stage_id+1)
				{
					userdata.stage_challenge_nr = 0;
					userdata.cur_level = stage_id+1;
					clear_new_stage = true;
				}
				userdata.life = Mathf.Min (life_max, userdata.life+1);

				Debug.Log ("cur lev"+userdata.cur_level);
				clearf = true;
				
				save_userdata();
				
				bgm.StopBGM();
				audio.PlayOneShot(ac_clear);
				
				// リザルト。
				GameObject fo = (GameObject)Instantiate(Resources.Load((stage_id%10 != 9)?"vram/clear":"vram/cleararea"),
				                                      new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight / 2), -10.0f), Quaternion.Euler (zrot));
				fo.tag = "Result";
			}
			else
			{
				// リベンジ回数を....
				if (userdata.cur_level == stage_id)
				{
					userdata.stage_challenge_nr ++;
					Debug.Log ("challenge num: " + userdata.stage_challenge_nr);
				}
				
				save_userdata();
				
				bgm.StopBGM();
				audio.PlayOneShot(ac_gameover);
				
				// リザルト。
				GameObject fo = (GameObject)Instantiate(Resources.Load("vram/gameover"), new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight / 2), -10.0f), Quaternion.Euler (zrot));
				fo.AddComponent(typeof(_2Dgameover));
				// Picks the failure picture by gameover_type written in two digits: type 3 loads
				// vram/fail_e03.
				fo.renderer.material.mainTexture = (Texture)Resources.Load ("vram/fail_e"+string.Format("{0:D2}", gameover_type));
				fo.tag = "Result";
			}
			step_timer = 0.0f;
			step = mainstep.go_step;
			break;
		// After 3 s, deletes all stage objects; clears at stage_id 3 or above go through the ad,
		// everything else returns to the map.
		case mainstep.go_step:
			step_timer += Time.deltaTime;
			if (step_timer > 3.0f)
			{
				DestroyGameobjWithTag("Enemy");
				DestroyGameobjWithTag("Stage");
				DestroyGameobjWithTag("FallObj");
				DestroyGameobjWithTag("Result");
				Destroy(obj_player);
				Destroy(obj_fallline);
				Destroy(obj_btnpause);

				if (stage_id >= 3 && clearf == true)
				{
					step = mainstep.ad_init;
				}
				else
				{
					step = mainstep.select_init;
				}
			}
			break;
		
		case mainstep.ad_init:
			// log
			if (true == clear_new_stage)
			{
				// ステージを始めてクリアしたとき
				SendLogAtClear ();
			}

			// call next
			AdCtrl.show_fullscreen (AdCtrl.ADtype.AUTO);
			
			step = mainstep.ad_step;
			break;
		// Polls until the fullscreen ad has closed.
		case mainstep.ad_step:
			if (AdCtrl.is_fullscreen_showing()== false)
			{
				step = mainstep.select_init;
			}
			break;

		// Shows the error text and an OK button; pressing OK goes back to the map.
		case mainstep.cerror_init:
			// win connection error test
			obj_cerror = (GameObject)Instantiate(Resources.Load("vram/vram_cerror"));
			obj_cerror.transform.position = new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight * 4/10), -10.0f);
			
			obj_ok = (GameObject)Instantiate(Resources.Load("vram/vram_ok"));
			obj_ok.transform.position = new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight * 6/10), -10.0f);
			obj_ok.AddComponent(typeof(btn2d));
			
			step = mainstep.cerror_step;

			break;
		case mainstep.cerror_step:
			if (obj_ok.GetComponent<btn2d>().CheckPressed() == true)
			{
				Destroy(obj_ok);
				Destroy(obj_cerror);
				step = mainstep.select_init;
			}

			break;
		// Shows the login text with the same OK button, then continues in cerror_step, which
		// handles that button.
		case mainstep.lreq_init:
			obj_cerror = (GameObject)Instantiate(Resources.Load("vram/vram_lreq"));
			obj_cerror.transform.position = new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight * 4/10), -10.0f);
			
			obj_ok = (GameObject)Instantiate(Resources.Load("vram/vram_ok"));
			obj_ok.transform.position = new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight * 6/10), -10.0f);
			obj_ok.AddComponent(typeof(btn2d));
			
			step = mainstep.cerror_step;

			break;
		case mainstep.lreq_step:
			if (obj_ok.GetComponent<btn2d>().CheckPressed() == true)
			{
				Destroy(obj_ok);
				Destroy(obj_cerror);
				step = mainstep.select_init;
			}

			break;
		// Starts a restore for every product id; restore_step polls for the outcome.
		case mainstep.restore_init:
			obj_restore = (GameObject)Instantiate(Resources.Load("vram/vram_restore"));
			obj_restore.transform.position = new Vector3((float)(ScreenWidth / 2), (float)(-ScreenHeight * 4/10), -10.0f);

			// アイテム復元
			GetComponent<inAppPurchase>().request_restore_item(InAppProductIdentifiers);
			step = mainstep.restore_step;
			break;

		case mainstep.restore_step:
		{			
			inAppPurchase pp = GetComponent<inAppPurchase>();
			if (pp.restore_status_completed())
			{
				if (pp.restore_succeeded())
				{					
					// A restored product i sets userdata.items[i]; a failed restore shows the
					// error dialog instead.
					for (int i = 0; i < InAppProductIdentifiers.Length; i ++)
					{
						Debug.Log ("Restored "+InAppProductIdentifiers[i]+":"+pp.get_restored_item(InAppProductIdentifiers, i));
						if (pp.get_restored_item (InAppProductIdentifiers, i) == true)
						{
							userdata.items[i] = 1;
							save_userdata();
						}
					}

					Destroy(obj_restore);
					step = mainstep.select_init;
				}
				else
				{
					Destroy(obj_restore);
					step = mainstep.cerror_init;
				}
			}

			break;
		}
		}
		
		DebugCamera();

		// After the 0.1 s delay, step 1 calls ss_init and step 2 waits for ss_wait, then clears
		// both share flags and returns to 0.
		if (sstwitter == true || ssfacebook == true)
		{
			if (ss_timer > 0.0f)
				ss_timer -= Time.deltaTime;
			else
			{
				switch (ss_step)
				{
				case 1:
					ss_init ();
					ss_step = 2;
					break;
				case 2:
					if (ss_wait())
					{
						ss_finish ();
						sstwitter  = false;
						ssfacebook = false;
						ss_step    = 0;
					}
					break;
				}
			}
		}

		if (debugf)
		{
			// Runs after the play case, so Z overrides pause as well.
			if (Input.GetKey (KeyCode.Z))
			{
				Time.timeScale = 4.0f;
			}
		}

		camera_override = false;
		menu_exitf = false;
	}
	
	/// <summary>
	/// Parses "stage/&lt;id+1&gt;" as one comma-separated list. It holds map id, BGM, FOV, ground
	/// and building heights and base speed, then fall-object types ended by a negative number (-2
	/// before the end stops looping), then enemy records of sec, posx, type, iv0, fv0, fv1 until a
	/// negative sec. For example "3,b,30,0,10,0.5,1,2,-1,0.5,0,3,0,0,0,-1" gives pattern [1,2]
	/// looping and one type-3 enemy at 0.5 s.
	/// </summary>
	void StageInit()
	{
		Debug.Log ("stage/"+(stage_id+1));

		TextAsset ta = (TextAsset)Resources.Load ("stage/"+(stage_id+1));

		string []line = ta.text.Split (","[0]);

		RenderSettings.fog = false;

		map_id        = int.Parse(line[0]);
		stage_bgm     = string.Copy(line[1]);
		// Removes line breaks that would end up in the BGM resource path.
		stage_bgm     = stage_bgm.Replace("\r", string.Empty).Replace("\n",string.Empty);
		// Invariant culture keeps '.' as the decimal mark on any device locale.
		stage_fov     = float.Parse(line[2], CultureInfo.InvariantCulture);
		ground_height = float.Parse(line[3], CultureInfo.InvariantCulture);
		building_height = float.Parse(line[4], CultureInfo.InvariantCulture);
		base_speed    = float.Parse(line[5], CultureInfo.InvariantCulture);

		if (debugf == false)
		{
			// リベンジということは。速度を下げるのかよ。
			if (userdata.cur_level >= stage_id)
			{
				// Replaying or retrying loses 0.002 speed per recorded failure, capped at 0.1: 20
				// failures give -0.04, 50 or more give -0.1. A stage beyond the frontier loses a
				// flat 0.05.
				base_speed = base_speed - Mathf.Min(0.1f, 0.002f * userdata.stage_challenge_nr);
			}
			else
			{
				base_speed -= 0.05f;
			}

			Debug.Log ("BaseSpeed:"+base_speed);
		}

		nr_fallobj_pat = 0;
		nr_enemy_pat = 0;

		slot_loop = true;
		int si = 6;
		{
			int q = int.Parse(line[si]);

			while (q >= 0)
			{
				fallobj_pat[nr_fallobj_pat] = q;
				nr_fallobj_pat ++;

				si ++;
				q = int.Parse(line[si]);

				// -2 is checked only as the entry after a value, and it also ends the loop because
				// it is negative.
				if (q == -2)
				{
					slot_loop = false;
				}
			}
		}
		si ++; // skip -1

		{
			float f = float.Parse(line[si], CultureInfo.InvariantCulture);

			while (f >= 0.0f)
			{
				enemy_pat[nr_enemy_pat].created = false;
				enemy_pat[nr_enemy_pat].sec = f;
				si ++;

				f = float.Parse(line[si], CultureInfo.InvariantCulture);
				enemy_pat[nr_enemy_pat].posx = f;
				si ++;
				
				int p = int.Parse(line[si]);
				enemy_pat[nr_enemy_pat].type = p;
				si ++;

				enemy_pat[nr_enemy_pat].iv0 = int.Parse(line[si]);
				si ++;

				enemy_pat[nr_enemy_pat].fv0 = float.Parse(line[si], CultureInfo.InvariantCulture);
				si ++;
				enemy_pat[nr_enemy_pat].fv1 = float.Parse(line[si], CultureInfo.InvariantCulture);
				si ++;
				Debug.Log ("ep " + enemy_pat[nr_enemy_pat].sec + "/" + enemy_pat[nr_enemy_pat].posx + "/" + enemy_pat[nr_enemy_pat].type);
				nr_enemy_pat ++;

				f = float.Parse(line[si], CultureInfo.InvariantCulture);
			}
		}

		tcam = Camera.main;

		obj_map = (GameObject)Instantiate(Resources.Load("stageprefab/s"+(map_id+1)));

		// The Stage tag lets go_step remove the map and the demo object along with the other stage
		// objects.
		SetTagAndLayer(obj_map, LayerMask.NameToLayer("stage"), "Stage");

		GameObject demoobj = (GameObject)Instantiate(Resources.Load("stageprefab/s"+(map_id+1)+"_demo00"));
		SetTagAndLayer(demoobj, LayerMask.NameToLayer("stage"), "Stage");
		demoobj.AddComponent(typeof(CameraAnime));
		
		tcam.transform.position = obj_map.transform.FindChild("Camera001").transform.position;
		tcam.transform.LookAt(obj_map.transform.FindChild("Camera001.Target").transform.position, Vector3.down);
		tcam.fov = 80.0f;
	}

	/// <summary>
	/// The type the player holds, or -1.
	/// </summary>
	public	static	int GetThrowObj()
	{
		return fall_type;
	}
	
	/// <summary>
	/// Drops the held type and tells the mounted object to throw; a mount must have happened first
	/// so obj_mount is set.
	/// </summary>
	public	static	void ThrowObj(Vector3 tpos)
	{
		fall_type = -1;
		obj_mount.GetComponent<FallObj>().Throw ();
	}
	
	/// <summary>
	/// Presses with |y| under 480 in 2D-camera space are ignored. Touch mode splits the screen into
	/// thirds: x above 426 picks lane 0, above 213 lane 1, else lane 2, so x 500 picks lane 0.
	/// Otherwise tpos.x below -1.32 picks lane 0, below 1.32 lane 1, else lane 2.
	/// </summary>
	public	static	void MountThrowObj(Vector3 tpos)
	{
		int slot = 2;

		Vector3 pos = io_get_pos();

		if (Mathf.Abs(pos.y) < Height / 2)
			return ;

		if (touchmode)
		{
			Vector3 pp = io_get_pos ();

			if (pp.x > Width * 2 / 3)
			{
				slot = 0;
			}
			else if (io_get_pos ().x > Width * 1 / 3)
			{
				slot = 1;
			}
		}
		else
		{
			if (tpos.x < -max_move_x * 0.66f)
			{
				slot = 0;
			}
			else if (tpos.x < max_move_x * 0.66f)
			{
				slot = 1;
			}
		}

		slot_req_id = slot;
	}

	public		void particle_appear(Vector3 pos)
	{
		Instantiate(prefab_particle_appear, pos, Quaternion.Euler(new Vector3 (0.0f, 0.0f, 0.0f)));
	}

	/// <summary>
	/// Saves on every pause event.
	/// </summary>
	void OnApplicationPause()
	{
		save_userdata();

		if (debug_all_del == true)
		{
			PlayerPrefs.DeleteAll();
		}
	}
	
	void OnApplicationQuit()
	{
		save_userdata ();

		if (debug_all_del == true)
		{
			PlayerPrefs.DeleteAll();
		}
	}

	/// <summary>
	/// bootcount 1 marks that a save exists; tick counts are stored as strings because PlayerPrefs
	/// holds only int, float and string.
	/// </summary>
	void save_userdata()
	{
		PlayerPrefs.SetInt("bootcount", 1);
		PlayerPrefs.SetInt("cur_level", userdata.cur_level);
		PlayerPrefs.SetInt("cur_level_old", userdata.cur_level);
		PlayerPrefs.SetInt("stage_challenge_nr", userdata.stage_challenge_nr);
		PlayerPrefs.SetInt("sound_f", userdata.sound_f);
		PlayerPrefs.SetInt("life", userdata.life);
		PlayerPrefs.SetString("datetime", System.DateTime.Now.Ticks.ToString());
		PlayerPrefs.SetString("timelife", userdata.base_time_lifeup.ToString());
		PlayerPrefs.SetInt ("totalbuylife", userdata.total_buy_life);
		
		for (int i = 0; i < 2 ; i ++)
		{
			PlayerPrefs.SetInt("item"+i, userdata.items[i]);
		}

		if (debugf)
		{
			if (debugbtn_state == true)
				PlayerPrefs.SetInt("debugstat", 1);
			else
				PlayerPrefs.SetInt("debugstat", 0);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// A bootcount of 0, the default when absent, means first run: 3 lives and the regen clock
	/// starting now. Otherwise it restores progress and adds one life per whole 900 s elapsed,
	/// moving the clock forward by those periods so the rest carries over. After 2000 s that is 2
	/// lives and 200 s kept.
	/// </summary>
	void load_userdata()
	{
		if (PlayerPrefs.GetInt("bootcount") == 0)
		{
			// 新規起動
			sound_f = userdata.sound_f = 1;
			userdata.life = 3;
			userdata.base_time_lifeup = System.DateTime.Now.Ticks;

			Debug.Log("First Boot");
		}
		else
		{
			// 更新
			long dt_s   = System.Convert.ToInt64(PlayerPrefs.GetString("datetime"));

			System.DateTime dt   = System.DateTime.Now;
			long            past = (dt.Ticks - dt_s)/(10 * 1000 * 1000);	// 秒単位

			{
				// とりあえず、書き込みの最低限のフラグを　ロード。

				userdata.cur_level    = PlayerPrefs.GetInt ("cur_level");
				userdata.cur_level_old= PlayerPrefs.GetInt ("cur_level_old");
				userdata.stage_challenge_nr = PlayerPrefs.GetInt("stage_challenge_nr");
				userdata.sound_f      = PlayerPrefs.GetInt("sound_f");
				userdata.life		  = PlayerPrefs.GetInt("life");
				userdata.base_time_lifeup    = System.Convert.ToInt64(PlayerPrefs.GetString("timelife"));
				userdata.total_buy_life    = PlayerPrefs.GetInt ("totalbuylife");

				sound_f               = userdata.sound_f;

				// レベルアップ基準時刻から経過時間取得
				long dt2     = System.DateTime.Now.Ticks;
				Debug.Log ("LifeUpTimerPast:" + ((dt2 - userdata.base_time_lifeup)/(10 * 1000 * 1000)));
				while (dt2 - userdata.base_time_lifeup >= lifeup_time * 10 * 1000 * 1000)
				{
					userdata.base_time_lifeup += lifeup_time * 10 * 1000 * 1000;
					userdata.life ++;
				}

				for (int i = 0; i < 2 ; i ++)
				{
					userdata.items[i] = PlayerPrefs.GetInt("item"+i);
				}

				// The cap depends on the items just loaded, so it is computed before life is
				// clamped to it.
				life_max_old = life_max = GetLifeMax ();
				if (userdata.life >= life_max)
					userdata.life  = life_max;

				Debug.Log("timepast sec: "+past);

				if (debugf)
				{
					debugbtn_state = PlayerPrefs.GetInt("debugstat") != 0;
				}
			}
		}

		if (sound_f != 0) AudioListener.volume = 1f;
		else AudioListener.volume = 0f;
	}

	/// <summary>
	/// Owning item 0 raises the cap from 3 to 10.
	/// </summary>
	int GetLifeMax()
	{
		return (userdata.items[0] == 0)?3:10;
	}

	void OnGUI ()
	{
		// Scales the GUI so a width of 1280 pixels maps to scale 1.
		var s = (Screen.width * 0.5f / MainStep.Width);
		GUI.skin    = skin24;
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), new Quaternion (0, 0, 0, 1), new Vector3 (s, s, 1f));

		if (debugbtn_state)
		{
			GUI.color = new Color(0f, 1f, 0f, 1f);

			float allocMem = System.GC.GetTotalMemory(false) / 1024.0f;
			if (peakallocMem < allocMem)
			{
				peakallocMem = allocMem;
			}
			uint usedTotalMem = UnityEngine.Profiler.usedHeapSize / (1024 * 1024);
			int virtualMem = UnityEngine.SystemInfo.graphicsMemorySize;
			// 一秒あたりどのくらいのピクセルを描けるか?
			int pixelRate = UnityEngine.SystemInfo.graphicsPixelFillrate;
			float fps = fps_now;
			
			// Shows FPS, managed memory and its peak in KB, the used heap in MB, system memory,
			// graphics memory and fill rate.
			string text = string.Format("{0:F2} M:{1:F1}/{2:F1}[{3:00}/{4:D}] G:{5:D}/{6:D}", fps, allocMem, peakallocMem, usedTotalMem, UnityEngine.SystemInfo.systemMemorySize, virtualMem, pixelRate);
			GUI.Label(new Rect(0, 0, 640, 32), "MEM  " + text);
			
			if (step == mainstep.play)
			{
				// Ticks / 100000 gives hundredths of a second, shown as seconds:hundredths; 12345
				// reads as 123:45.
				long past_time = (System.DateTime.Now.Ticks - base_time) / 100000;
				GUI.Label(new Rect(10, 130, 256, 32), "PAST " + past_time/100+":"+past_time%100);
			}
		}
	}

	void ss_init ()
	{

	}
	/// <summary>
	/// Returning true lets Update finish the share on the frame after ss_init.
	/// </summary>
	bool ss_wait ()
	{

		return true;
	}
	/// <summary>
	/// Destroys any social object and drops both references.
	/// </summary>
	void ss_finish ()
	{
		if (bool.Equals(oSocialObject, null) == false)
			Destroy (oSocialObject);
		oSocialScript = null;
		oSocialObject = null;
	}
	GameObject	oSocialObject;
	Social		oSocialScript;

	/// <summary>
	/// Ignored while a share runs; otherwise it asks Update to start one after 0.1 s.
	/// </summary>
	public	static	void ss_facebook ()
	{
		if (ss_step == 0)
		{
			MainStep.ssfacebook = true;	// クリックされた。
			MainStep.ss_timer   = 0.1f;
			MainStep.ss_step    = 1;
		}

	}	
	public	static	void ss_twitter ()
	{
		if (ss_step == 0)
		{
			MainStep.sstwitter = true;	// クリックされた。
			MainStep.ss_timer  = 0.1f;
			MainStep.ss_step   = 1;
		}
	}

	/// <summary>
	/// Sends the level and both item flags as strings with AdCtrl.SendCustomEvent.
	/// </summary>
	void SendLogAtClear()
	{
		Debug.Log ("SendLogAtClear");
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("Level", userdata.cur_level.ToString());
		dic.Add("ItemLmax", userdata.items[0].ToString());
		dic.Add("ItemSpeed", userdata.items[1].ToString());
		
		AdCtrl.SendCustomEvent ("Clear", dic);
	}
	/// <summary>
	/// Raises the lifetime purchase count; the caller saves it with the refilled lives.
	/// </summary>
	void SendLogAtBuyLife()
	{
		Debug.Log ("SendLogAtBuyLife");
		userdata.total_buy_life ++;

		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("buyLife", userdata.total_buy_life.ToString());

		AdCtrl.SendCustomEvent ("Clear", dic);
	}
	/// <summary>
	/// Item 0 and item 1 each add their own key; any other id sends an empty dictionary.
	/// </summary>
	void SendLogAtBuyItem(int id)
	{
		Debug.Log ("SendLogAtBuyItem"+id);

		Dictionary<string,string> dic = new Dictionary<string, string>();
		switch (id)
		{
		case 0:
			dic.Add("buyItemLifeMax", "1");
			break;
		case 1:
			dic.Add("buyItemSpeed", "1");
			break;
		}
		AdCtrl.SendCustomEvent ("Clear", dic);
	}
}
