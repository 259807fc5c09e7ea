using UnityEngine;

/// <summary>
/// A ground object riding the floor: it comes toward the player by game.scroll_speed each frame,
/// shifts with game.scroll_x, downs the player when its path crosses it, and is removed once
/// behind the camera.
/// </summary>
public class obstacle : MonoBehaviour {
	private Transform ctransform;
	private Vector3 pos;
	private float scroll_x;

	public void Init()
	{
		ctransform = transform;
		pos = ctransform.position;
		scroll_x = game.scroll_x;
	}

	void Update () {
		Vector3 opos = pos;
		pos.z -= game.scroll_speed;
		pos.x += game.scroll_x - scroll_x;
		scroll_x = game.scroll_x;
		ctransform.position = pos;

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Vector3 playerpos = player.transform.position;
		// The path from the last position to this one crosses the player's depth.
		if (playerpos.z <= opos.z && playerpos.z > pos.z) {
			if (MathExt.distance_line_and_point(opos, pos, playerpos) < 64 * ctransform.localScale.x) {
				player.GetComponent<hplayer>().SetDamage();
			}
		}

		if (pos.z < game.maincamera.transform.position.z) {
			Destroy(gameObject);
		}
	}
}
