/*
 * Plain data records with no behaviour: animation frames and per-enemy animation sets, timed enemy
 * and obstacle spawn entries, falling-object slots, saved user progress and menu button images.
 * Their meaning comes from the code that fills and reads them.
 */
using UnityEngine;


// --------------

public struct t_animeframe {
	public int frame; public float dx, dy, rot;
}

public struct t_enemydata {
	public int tex_nr_w;
	public int algorithm;
	public int life;
	public int boss;
	
	public int len_anime_fly;
	public t_animeframe[] anime_fly;

	public int len_anime_attack;
	public t_animeframe[] anime_attack;

	public int len_anime_play;
	public t_animeframe[] anime_play;
	public t_animeframe[] anime_playp;
	
	public int len_anime_finish;
	public t_animeframe[] anime_finish;
	public t_animeframe[] anime_finishp;
}

struct t_enemy_pat{
	public float sec;
	public float posx;
	public int type;
	public bool created;
	public int iv0;
	public float fv0;
	public float fv1;
}

public struct t_enemygen{
	public bool created;
	public float progress;
	public int type;
	public int algorithm;
	public int nr;
	public float interval;
	public float x, y;
	public float speed;
	public float fparam1, fparam2, fparam3;
	public int iparam1, iparam2, iparam3;
}

public struct t_obsgen{
	public bool created;
	public float progress;
	public int type;
	public float x, y;
	public float fparam1, fparam2, fparam3;
	public int iparam1, iparam2, iparam3;
}


struct t_fallobj_slot{
    public int type;
	public float timer;
	public float past;
}

public struct t_userdata
{
    public int cur_level;
	public int cur_level_old;
    public int stage_challenge_nr;
	public int sound_f;
	public int life;
    /// <summary>
    /// shopwin reads items[0] and items[1]; a nonzero entry marks that item as already owned, and
    /// its buttons start greyed out and disabled.
    /// </summary>
    public int[] items;
	public int total_buy_life;
	/// <summary>
	/// winnolife subtracts this from DateTime.Now.Ticks and divides by 10,000,000, so it holds a
	/// tick count and the result is seconds elapsed.
	/// </summary>
	public long base_time_lifeup;
}

struct t_menu_btn_info
{
	public int image_id;
	public int image_id_false;	
}
