/*
 * Spawns a falling object chosen from modellist and steps it through appear, wait, falldown and
 * falldown2. Mount moves it into wait and Throw into falldown. SetType must run before the first
 * Update, because Update uses obj_disp. A separate display object, a pusher and a shadow follow
 * this object's transform and are cleaned up in OnDestroy. The object shares state with MainStep's
 * statics: building height, fall line position, scale and color. When it hits an enemy, it either
 * explodes as a bomb or breaks into FallObjParts pieces.
 */
using UnityEngine;

[System.Serializable]
public class t_model {
	public Mesh mesh;
	public Material mat;
	/// <summary>
	/// Meshes for the pieces spawned on impact. An empty array spawns nothing, unless the hit enemy
	/// is a boss or trap; then one piece with the whole mesh is spawned.
	/// </summary>
	public Mesh[] parts = null;
	public float mass;
	/// <summary>
	/// Heavy objects also freeze X, so they drop straight down. They break only on boss or trap
	/// enemies.
	/// </summary>
	public bool heavy = false;
	public fallobj_type type;
}

[System.Serializable]
public class FallObj : MonoBehaviour {
	public t_model[] modellist;
	public GameObject prefab_particle_falldown;
	GameObject obj_shadow;
	public GameObject prefab_particle_bombfire;
	GameObject obj_bombfire;
	public GameObject prefab_particle_exp;
	public GameObject obj_disp;
	float timer = 0.0f;
	float pasttime = 0.0f;
	/// <summary>
	/// The ordered comparisons in Update rely on istep's declared order.
	/// </summary>
	istep step = istep.appear;
	float adz = 0f;
	/// <summary>
	/// Negative z offset equal to 0.6 of the collider height, set in SetType. The falldown step
	/// ends when z reaches it.
	/// </summary>
	float dz;
	float scale = 0.7f;
	GameObject obj_pusher;
	bool pusherend = false;
	int type;
	public bool heavy;
	/// <summary>
	/// The alpha of 0.3 applies to the fall line tint that Mount publishes.
	/// </summary>
	Color col_heavy = new Color(1f,0f,0f,0.3f);
	Color col_normal= new Color (0f,1f,0f,0.3f);
	Vector3 oldpos = new Vector3(0f,0f,0f);

	void SetShaderWithOutline(Color c){
		Material m = obj_disp.renderer.material;
		m.SetColor("_OutlineColor", c);
	}
	void SetShaderDefault(){
		Material m = obj_disp.renderer.material;
		m.shader = Shader.Find ("Toon/Lighted");
	}
	/// <summary>
	/// Builds the object for modellist[vtype]. It creates a display object with the mesh and
	/// material, and adds a kinematic, gravity-free box collider sized to the mesh bounds. It also
	/// places a pusher and a shadow taken from MainStep, plus a fire effect for bombs.
	/// </summary>
	public void SetType(int vtype){
		type = vtype;
		obj_disp = new GameObject ();
		obj_disp.AddComponent<MeshFilter> ();
		obj_disp.AddComponent<MeshRenderer> ();
		obj_disp.GetComponent<MeshFilter> ().mesh = modellist [type].mesh;
		obj_disp.GetComponent<MeshFilter> ().mesh.RecalculateBounds ();
		obj_disp.renderer.material = modellist [type].mat;
		// The display object stays hidden until the first Update has placed it.
		obj_disp.renderer.enabled = false;

		obj_disp.transform.localScale = new Vector3 (scale, scale, scale);
		this.gameObject.AddComponent<BoxCollider> ();
		this.gameObject.AddComponent<Rigidbody> ();
		GetComponent<BoxCollider> ().size = obj_disp.GetComponent<MeshFilter> ().mesh.bounds.size;
		GetComponent<BoxCollider> ().center = obj_disp.GetComponent<MeshFilter> ().mesh.bounds.center;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		rigidbody.mass = modellist [type].mass;
		heavy = modellist [type].heavy;
		if (heavy) {
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX |
				RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		} else {
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX |
				RigidbodyConstraints.FreezePositionZ;
			   
		}
		  
		// For example, a collider 2 tall gives dz=-1.2, so the object starts 1.2 further back on
		// z.
		dz = -collider.bounds.size.y *0.6f;
		transform.position = new Vector3(transform.position.x,transform.position.y, transform.position.z+ dz);

        obj_pusher = Instantiate(GameObject.Find("MainStep").gameObject.GetComponent<MainStep>().prefab_pusher[0] , transform.position, Quaternion.Euler(0,180,0)) as GameObject;
		obj_pusher.AddComponent (typeof(Pusher));
		adz = 5.0f;
		obj_shadow = Instantiate (GameObject.Find ("MainStep").GetComponent<MainStep> ().prefab_shadow, transform.position, Quaternion.Euler (new Vector3 (-90, 0, 0))) as GameObject;
		obj_shadow.transform.localScale = collider.bounds.size;
		transform.rotation = Quaternion.Euler (new Vector3 (-90, 0, 0));
		if (modellist [type].type == fallobj_type.bomb) {
			obj_bombfire = Instantiate (prefab_particle_bombfire, transform.position, Quaternion.Euler (0f, 0f, 0f)) as GameObject;
		}
		SetShaderWithOutline (heavy ? new Color (1f, 0f, 0f) : new Color (0f, 1f, 0f));
	}
	Transform ctransform;
	Renderer crenderer;
	void Awake(){
		ctransform = transform;
	}
	/// <summary>
	/// The helper objects are separate GameObjects, so they must be released here. The pusher is
	/// told to end rather than destroyed.
	/// </summary>
	void OnDestroy(){
		if(obj_pusher!=null){
		obj_pusher.GetComponent<Pusher>().SetEnd();
			obj_pusher = null;
		}
		if (obj_shadow != null) {
			Destroy (obj_shadow);
		}
		if (obj_bombfire != null) {
			Destroy (obj_bombfire);
		}
		if (obj_disp != null) {
			Destroy (obj_disp);
		}
	}
	// Use this for initialization
	void Start () {
	}
	float fallvel = 0;
	/// <summary>
	/// Applies a manual fall while in falldown2: speed starts at 11.1 and gains 9.81 per second.
	/// With a 0.02 step, speed becomes 11.296 and y drops about 0.226 per step.
	/// </summary>
	void FixedUpdate(){
		switch (step) {
		case istep.falldown2:
			fallvel += 9.81f*Time.deltaTime;
			rigidbody.MovePosition(new Vector3(ctransform.position.x, ctransform.position.y-fallvel*Time.deltaTime,ctransform.position.z));
			break;
		}
	}
	// Update is called once per frame
	bool parts_created = false;
	void Update () {

		obj_disp.renderer.enabled = true;
		switch (step) {
		case istep.appear:
			// Over 0.5 s, pasttime reaches 1 and z eases from 3.5 (t=0) to 1.5 (t=1).
			pasttime = Mathf.Min (pasttime + Time.deltaTime*2, 1.0f);
			adz = 1.5f + 2.0f* (1.0f-Mathf.Sin (Mathf.PI * 0.5f*pasttime));
			ctransform.position = new Vector3 (ctransform.position.x, ctransform.position.y, adz);
			if (!pusherend) {
				// The pusher tracks the object at building height until appear finishes, and is
				// then released once.
				obj_pusher.transform.position = new Vector3 (ctransform.position.x, MainStep.building_height, ctransform.position.z - dz + 0.4f);
				if (pasttime >= 1.0f) {
					obj_pusher.GetComponent<Pusher> ().SetEnd ();
					obj_pusher = null;
					pusherend = true;
				}
			}
			obj_shadow.transform.position = new Vector3 (ctransform.position.x, MainStep.building_height - 0.2f, ctransform.position.z);
			break;
		case istep.wait:
			Vector3 pos = MainStep.obj_fallline.transform.position;
			pos.y += 2.5f;
			pos.z = 0.1f;
			// Each frame closes 20% of the gap, then snaps at 0.99 once z is within 0.05 of the
			// target.
			ctransform.position = Vector3.Lerp (ctransform.position, pos, Mathf.Abs(pos.z-ctransform.position.z)<0.05f?0.99f:0.2f);
			obj_shadow.transform.position = new Vector3 (ctransform.position.x, MainStep.building_height - 0.2f, ctransform.position.z);
			break;
		case istep.falldown:
			pos = MainStep.obj_fallline.transform.position;
			pos.z = -0.1f + dz;
			ctransform.position = Vector3.Lerp (ctransform.position, pos, 0.3f);
			Vector3 opos = ctransform.position;
			// Reaching dz hands over to FixedUpdate's fall and lets collisions move the body.
			if (opos.z <= dz) {
					obj_shadow.transform.rotation = Quaternion.Euler(new Vector3(180,0,0));
				rigidbody.isKinematic = false; 
				fallvel = 11.1f;
				step = istep.falldown2;
			}
			obj_shadow.transform.position = new Vector3 (ctransform.position.x, MainStep.building_height - 0.2f, ctransform.position.z);
			break;
		case istep.falldown2:
			pasttime += Time.deltaTime;
			opos = ctransform.position;
			// pasttime carries over from appear (up to 1), so the 10 s timeout comes early in
			// falldown2.
			if (opos.y < 0.5f) {
			Instantiate (prefab_particle_falldown, transform.position, Quaternion.Euler (new Vector3 (0, 0, 0)));
				Destroy (gameObject);
			}
			if (pasttime > 10.0f) {
				Destroy (this.gameObject);
			}
			obj_shadow.transform.position = new Vector3 (ctransform.position.x, ctransform.position.y, 0.1f);
			break;
		}

		if (obj_bombfire) {
			obj_bombfire.transform.position = ctransform.position;
			obj_bombfire.transform.rotation = ctransform.rotation;
			obj_bombfire.transform.Translate (new Vector3 (0, 0, 0.5f));
		}
		// Heavy objects pulse between white and light red until they are thrown.
		if (step <= istep.wait && heavy) {
			obj_disp.renderer.material.color = Color.Lerp (new Color (1, 1, 1,1),new Color (1f,0.3f,0.3f,1), 0.5f + 0.5f * Mathf.Sin (timer * 12));
		}
		if (step >= istep.wait) {
			// From wait on, the display scale grows from 0.7 toward 1.
			obj_disp.transform.localScale = Vector3.Lerp (obj_disp.transform.localScale, new Vector3 (1, 1, 1), 0.2f);
		}

		obj_disp.transform.position = ctransform.position;
		obj_disp.transform.rotation = ctransform.rotation;

		timer += Time.deltaTime;

	}
	/// <summary>
	/// Accepted only during appear after 0.3 s. It publishes the collider width and the heavy or
	/// normal tint for MainStep's fall line, and returns whether the mount happened.
	/// </summary>
	public bool Mount(){
		if (step == istep.appear && timer>0.3f) {
			if(obj_pusher!=null){
				obj_pusher.GetComponent<Pusher>().SetEnd();
				obj_pusher = null;
			}
			MainStep.scale_fallline = GetComponent<BoxCollider> ().size.x;
			MainStep.color_fallline = heavy?col_heavy:col_normal;
			step = istep.wait;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Only a mounted object can be thrown. Setting the scale to 0 clears the fall line.
	/// </summary>
	public void Throw(){
		if (step == istep.wait) {
			MainStep.scale_fallline = 0;
			step = istep.falldown;

		}
	}
	/// <summary>
	/// The object breaks unless it is heavy and the enemy is neither a boss nor a trap.
	/// parts_created stops a second contact from spawning pieces again before Destroy takes effect.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if (col.gameObject.CompareTag ("Enemy")) {
			bool bossf = col.gameObject.GetComponent<enemy01> ()!=null && col.gameObject.GetComponent<enemy01> ().bossf;
			bool trap =  col.gameObject.GetComponent<enemy01> ()!=null && col.gameObject.GetComponent<enemy01> ().trap;
			if (!heavy || bossf || trap) {
				if (!parts_created){
					parts_created = true;
					if(modellist[type].type == fallobj_type.bomb){
						
						GameObject obj = Instantiate(prefab_particle_exp,ctransform.position,Quaternion.Euler(0,0,0)) as GameObject;	
					Destroy(obj , 5.0f);
						// Every Enemy within 25 units gets SetExplode with a direction pointing
						// away from this object.
						GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
						foreach(GameObject e in enemys){
							float dist = Vector3.Distance(e.transform.position , transform.position);
							float suichokuDist = 25;
							if(dist < suichokuDist){
								if( e.GetComponent<enemy01>()!=null)
									e.GetComponent<enemy01>().SetExplode(Vector3.Normalize(e.transform.position-ctransform.position));
							}
						}
						Destroy(obj , 1f);
					}else{
						int n = modellist[type].parts.Length;
						// Breaking with no part meshes on a boss or trap falls back to a single
						// piece that uses the whole mesh.
						bool fback = (bossf ||  trap)  && n == 0;
						if(fback)n=1;
						for(int i=0;i<n;i++){
							GameObject parts = new GameObject();
							parts.tag = "FallObj";
							parts.AddComponent<MeshFilter>();
							parts.AddComponent<MeshRenderer>();
							parts.AddComponent<Rigidbody>();
							parts.AddComponent<FallObjParts>();
							parts.GetComponent<MeshFilter>().mesh = !fback?modellist[type].parts[i]:modellist[type].mesh;
							parts.transform.position = ctransform.position;
							parts.transform.rotation = ctransform.rotation;
							parts.renderer.material = modellist[type].mat;
							parts.rigidbody.mass = 1f;
							if(!fback){
								float t = Random.Range(200f,500f);
								// t is 200–500; x and y force are within ±t, and z is pushed
								// negative by 0.5t–t.
								parts.rigidbody.AddForce(Random.Range(-t,t),Random.Range(-t,t),-Random.Range(0.5f*t,t));
								parts.rigidbody.angularVelocity = new Vector3(Random.Range(-t,t),Random.Range(-t,t),-Random.Range(-t,t));
							}else{
								// The fallback piece is flung left or right at 3t–5t, with t in
								// 50–100.
								float fxproc = Random.Range(0,100)>=50?1f:-1f;
								float t = Random.Range(50f,100f);
								parts.rigidbody.AddForce(fxproc*Random.Range(t*3,t*5),Random.Range(-t,t),-Random.Range(1*t,1.5f*t));
								parts.rigidbody.angularVelocity = new Vector3(Random.Range(-t*0.3f,t*0.3f),0,-Random.Range(-t*0.3f,t*0.3f));
							}
						}
					}
	
					Destroy(gameObject);
				}
			}
		}
	}
}
