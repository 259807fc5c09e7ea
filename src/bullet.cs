/*
 * Moves a player bullet by a fixed vector each frame, spinning it, cycling four sprite cells and
 * keeping a ground shadow beneath it. Init must run before Update because it caches the transform
 * and creates the shadow. In step 0 the bullet sweeps the segment it covered this frame against
 * every Enemy-tagged object and hits the one nearest in z. If henemy.SetDamage returns true the
 * bullet is destroyed; otherwise step 1 sends it up and sideways until it is removed above y 8.
 */
using UnityEngine;

public class bullet : MonoBehaviour {
	private Transform ctransform;
	private Vector3 pos;
	private Vector3 vec;
	private Vector3 rot;
	private Vector3 spos;
    private int anime_frame;
	private GameObject obj_shadow;
	private bool shadow_f;
	private int step;
	
	public void Init (Vector3 vvec) {
		ctransform = transform;

		pos = transform.position;
		vec = vvec;

		renderer.material.mainTexture = (Texture)Resources.Load("HARRIER/bullet");
		
		spos = pos;
		spos.y = 0.1f;
		obj_shadow = (GameObject)Instantiate (Resources.Load("HARRIER/prefab_hshadow"), spos, Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f)));
		obj_shadow.transform.localScale = transform.localScale*0.7f;
	}
	
	void Start() {
	}
    
	void OnDestroy() {
		// The shadow is a separate object, so it is removed together with the bullet.
		Destroy(obj_shadow);
	}
    
	void Update () {
		Vector3 ppos = pos;
    	
		switch (step) {

      	case 0:
			pos+= vec;
		
			rot.z-=3.0f;
			ctransform.rotation = Quaternion.Euler(rot);
			ctransform.position = pos;
			
			if (pos.z>20.0f) {
        		Destroy(gameObject);
        	}

	    	anime_frame = (anime_frame+1)%4;
		    gameObject.GetComponent<Quad2D>().UV(MainStep.CharaUV(2,anime_frame));

			GameObject[] obj = GameObject.FindGameObjectsWithTag("Enemy");

			float nearest = 9999.0f;
			int nidx = -1;

			for (int i=0; i<obj.Length; i++) {
				Vector3 epos = obj[i].transform.position;
				// With a positive vec.z this is the z span from the previous to the new position,
				// widened by half a step at each end.
				if (epos.z>ppos.z-vec.z*0.5f && epos.z<pos.z+vec.z*0.5f) {
					if (MathExt.distance_line_and_point (ppos, pos, epos)<256.0f*ctransform.localScale.x) {
						float L = Mathf.Abs(epos.z - pos.z);
						// Picks the closest enemy in z, so only one enemy is damaged per frame.
						if (L<nearest) {
							nearest = L;
							nidx = i;
						}
					}
				}
			}
			
			bool d = false;
			
			if (nidx>=0) {
				d = obj[nidx].GetComponent<henemy>().SetDamage();
				if (d) {
        			Destroy(gameObject);
				}
				else {
		        	step = 1;
				}
			}
			
			break;
		
		case 1:
			pos.x+= 0.2f;
			pos.y+= 0.2f;
			rot.z-=3.0f;
			ctransform.rotation = Quaternion.Euler(rot);
			ctransform.position = pos;
			if (pos.y>8.0f) {
        		Destroy(gameObject);
        	}
        	
        	break;
        }    	

		spos = ctransform.position;
		spos.y = 0.1f;
		obj_shadow.transform.position = spos;
	}
}
