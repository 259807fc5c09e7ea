using UnityEngine;

/// <summary>
/// The shooter's player: follows the pointer in x and fires while the left button is held. When
/// hit it goes down and plays the shoot-down animation of the last enemy type, with that enemy's
/// frames shown on a player-hosted henemy, then it is back in play.
/// </summary>
public class hplayer : MonoBehaviour {
	private Transform ctransform;
	private Vector3 pos;
	private hplayerstat stat;

	private float shot_timer;

	private t_enemydata ed;
	private GameObject obj_enemy;
	private int anime_frame;
	private int astep;

	public void Init(float z)
	{
		ctransform = transform;
		pos = ctransform.position;
		pos.z = z;
		stat = hplayerstat.play;
	}

	void OnDestroy()
	{
		if (obj_enemy) {
			Destroy(obj_enemy);
		}
	}

	public bool CheckDeath()
	{
		return (stat == hplayerstat.dead);
	}

	public void SetDamage()
	{
		// A hit while already down changes nothing.
		if (stat == hplayerstat.dead)
			return;
		stat = hplayerstat.dead;
		anime_frame = 0;
		astep = 0;
		ed = game.enemydata[game.last_enemy_id];
		obj_enemy = (GameObject)Instantiate(Resources.Load("HARRIER/prefab_e" + ed.tex_nr_w + "x" + ed.tex_nr_w), pos, Quaternion.Euler(new Vector3(0, 0, 0)));
		obj_enemy.transform.localScale = ctransform.localScale;
		obj_enemy.AddComponent(typeof(henemy));
		obj_enemy.GetComponent<henemy>().Init(game.last_enemy_id, 0, pos, true);
		obj_enemy.name = "playerenemy";
	}

	private void Shot()
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("HARRIER/prefab_e2x2"), ctransform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
		obj.transform.localScale = ctransform.localScale;
		obj.AddComponent(typeof(bullet));
		obj.GetComponent<bullet>().Init(new Vector3(0, 0, 0.25f));
	}

	void Update () {
		int ano = 0;
		float dx = 0;
		float dy = 0;
		float rot = 0;
		if (stat == hplayerstat.play) {
			// The same -1..1 pointer position the floor follows, turned into world x at the
			// player's depth.
			float mouse_x = Mathf.Clamp(Input.mousePosition.x, 0, Screen.width);
			pos.x = game.calc_x((mouse_x / Screen.width - 0.5f) * 2, pos.z);

			shot_timer -= Time.deltaTime;
			if (Input.GetMouseButton(0) && shot_timer < 0) {
				Shot();
				shot_timer = 0.2f;
			}
		} else {
			// Play, then finish; each enemy frame is paired with the player's own frame.
			if (astep == 0 && anime_frame >= ed.len_anime_play) {
				astep = 1;
				anime_frame = 0;
			}
			t_animeframe[] fe = (astep == 0) ? ed.anime_play : ed.anime_finish;
			t_animeframe[] fp = (astep == 0) ? ed.anime_playp : ed.anime_finishp;
			if (anime_frame >= fe.Length) {
				Destroy(obj_enemy);
				obj_enemy = null;
				stat = hplayerstat.play;
			} else {
				obj_enemy.GetComponent<henemy>().SetAnime(fe[anime_frame].frame, fe[anime_frame].dx, fe[anime_frame].dy, fe[anime_frame].rot, pos, pos.y);
				ano = fp[anime_frame].frame;
				dx = fp[anime_frame].dx;
				dy = fp[anime_frame].dy;
				rot = fp[anime_frame].rot;
				anime_frame++;
			}
		}
		gameObject.GetComponent<Quad2D>().UV(MainStep.CharaUV(4, ano));
		Vector3 pos2 = pos;
		pos2.x += dx * ctransform.localScale.x * game.defc;
		pos2.y += dy * ctransform.localScale.y * game.defc;
		ctransform.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
		ctransform.position = pos2;
	}
}
