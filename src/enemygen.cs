/*
 * Spawns eg.nr enemies of one type at a fixed position, the i-th once the timer reaches i times
 * eg.interval seconds, then destroys itself.
 */
using UnityEngine;

public class enemygen: MonoBehaviour {
	private t_enemygen eg;
	private t_enemydata ed;

	private string name_prefab;
	private bool [] created;
	private float timer;
	private int nr_created;
	private Vector3 pos;
	
	float defs = game.defs;
	
	public void Init (t_enemygen veg, Vector3 ipos) {
		eg = veg;
		ed = game.enemydata [eg.type];

		// Chooses the prefab by the texture sheet width; a tex_nr_w of 4 gives prefab_e4x4.
		name_prefab = "HARRIER/prefab_e" + ed.tex_nr_w + "x" + ed.tex_nr_w;
		created = new bool[eg.nr];

		pos = ipos;
	}
	
	void Update () {
		for (int i=0; i<eg.nr; i++) {
			if (!created[i]) {
				if (timer >= eg.interval*i) {
					GameObject obj = (GameObject)Instantiate (Resources.Load(name_prefab), new Vector3(0.0f,0.0f, 64.0f), Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f)));
					obj.transform.localScale = new Vector3(defs,defs,defs);
					obj.AddComponent(typeof(henemy));
					obj.GetComponent<henemy>().Init(eg.type, eg.algorithm, pos,false);
					obj.tag = "Enemy";
					obj.name = "enemy";
					created[i] = true;
					nr_created++;
					// When every enemy has been spawned, the spawner has no work left.
					if (nr_created==eg.nr) {
						Destroy (gameObject);
					}
				}
			}
		}
		
		// The timer is advanced after the loop, so enemy 0 spawns on the first Update while the
		// timer is still zero.
		timer+= Time.deltaTime;
	}
}
