/*
 * Fires an enemy bullet toward the Player-tagged object's position at Init time. It travels along
 * that fixed direction and shows a spinning four-cell sprite and a ground shadow. Each frame it
 * checks the segment it just covered against the player. On a hit it calls hplayer.SetDamage and
 * destroys itself. It is also destroyed once z drops below zero.
 */
using UnityEngine;

public class ebullet : MonoBehaviour {
	private Transform ctransform;
	private Vector3 pos;
	private Vector3 vec;
	private Vector3 rot;
	private Vector3 spos;
    private int anime_frame;
	private GameObject obj_shadow;
	private bool shadow_f;
	
	
	public void Init () {
		ctransform = transform;

		pos = transform.position;
		vec = GameObject.FindGameObjectWithTag("Player").transform.position - transform.position;
		vec.Normalize();
		// Normalizing before scaling keeps the speed at 0.1 units per frame, whatever the distance
		// to the player.
		vec.Scale(new Vector3(0.1f,0.1f,0.1f));

		renderer.material.mainTexture = (Texture)Resources.Load("HARRIER/bullet01");
		
		spos = pos;
		spos.y = 0.1f;
		obj_shadow = (GameObject)Instantiate (Resources.Load("HARRIER/prefab_hshadow"), spos, Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f)));
		obj_shadow.transform.localScale = transform.localScale*0.7f;
	}
    
	void OnDestroy() {
		Destroy(obj_shadow);

	}
    
	void Update () {
		Vector3 ppos = pos;
    	
		pos+= vec;
		
		rot.z-=3.0f;
		ctransform.rotation = Quaternion.Euler(rot);
		ctransform.position = pos;
		
		if (pos.z<0.0f) {
        	Destroy(gameObject);
        }

    	anime_frame = (anime_frame+1)%4;
	    gameObject.GetComponent<Quad2D>().UV(MainStep.CharaUV(2,anime_frame));
    	
		spos = ctransform.position;
		spos.y = 0.1f;
		obj_shadow.transform.position = spos;
		
		GameObject obj = GameObject.FindGameObjectWithTag("Player");
		Vector3 opos = obj.transform.position;
		
		// With a negative vec.z this is the z span from the new to the previous position, widened
		// by a tenth of a step at each end.
		if (opos.z>pos.z+vec.z*0.1f && opos.z<ppos.z-vec.z*0.1f) {
			if (MathExt.distance_line_and_point (ppos, pos, opos)<64.0f*ctransform.localScale.x) {
				obj.GetComponent<hplayer>().SetDamage();
            	Destroy(gameObject);
				return;
			}
		}
	}
}
