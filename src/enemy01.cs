/*
 * Runs one climbing enemy from spawn to removal. SetType has to be called before Start: it adds a
 * sphere collider, a kinematic rigidbody and an audio source sized from the skinned mesh, and for
 * a boss it spawns ring options and a life-lamp object. Start adds a shadow. Update runs the trap
 * open/close cycle, death and top-of-building checks, pop-in scaling and life-lamp sync.
 * FixedUpdate moves the body and places the options. FallObj hits and SetExplode lower life, and
 * SetDeath hands the body to physics until it falls below y = 0 and is destroyed.
 */
using UnityEngine;

public class enemy01 : MonoBehaviour {

    /// <summary>
    /// climbing covers every live state, including trap enemies that do not move; dead is entered
    /// only through SetDeath.
    /// </summary>
    private enum e01step{
        climbing,
        dead,
    };
    public int life;
    /// <summary>
    /// Last life value sent to the life lamp, so SetNr is called only when life changes.
    /// </summary>
    public int life_old;
    public bool bossf;
    public float base_speed;
    public float shadow_r;
    /// <summary>
    /// Set on reaching the top; makes the mesh blink.
    /// </summary>
    public bool attacked;
	/// <summary>
	/// Trap enemies stay in place, cycle open/close animations and only have a collider while open.
	/// </summary>
	public bool trap;

    public GameObject prefab_option;
    private GameObject[] obj_option;
    private GameObject obj_lifelamp;
    private int nr_options;
    private float timer;
    private bool explode;
    private Vector3 explode_vec;
    /// <summary>
    /// Units digit 9 selects the ring patterns and blocks sideways motion; tens digit 2 or 3 picks
    /// a sway in FixedUpdate; the value also indexes MainStep.enemy_nr.
    /// </summary>
    private int mytype;
    private Vector3 base_pos;
    private Vector3 pos;
    private Vector3 npos;
    /// <summary>
    /// Advances only while the enemy is moving, so sway phase pauses during hit stun.
    /// </summary>
    private float mtimer;
    private e01step step;
    private Transform ctransform;
    private Animation canimation;
    private bool trapstat0;
    private bool trapstat;
    /// <summary>
    /// Time since the last trap state change; leftover time is carried over, not zeroed, so the
    /// cycle does not drift.
    /// </summary>
    private float traptimer;

    private float sx = 1.0f;
    private float appear_timer;
    private GameObject obj_shadow;
    /// <summary>
    /// Hit-stun countdown: movement and animation pause while it is above 0, and it drives the
    /// squash term in Update.
    /// </summary>
    private float wait_timer;
    private float wait_time = 0.3f;
    private float speed;
    /// <summary>
    /// Starts at -0.5, so after the end condition it takes about 1.67 s at 0.3 per second before
    /// Max(0, ...) adds any speed.
    /// </summary>
    private float end_speed_acc = (-0.5f);
    /// <summary>
    /// Makes the boss attack animation play once.
    /// </summary>
    private bool lastattack;

    private int[] iparam = new int[1];
    private float[] fparam = new float[2];

	/// <summary>
	/// For traps: fv0 is the delay before the first opening, iv0 the open time and fv1 the closed
	/// time. For type 3x: fv0 adds to the sway amplitude and fv1 shifts its phase by fv1
	/// half-turns.
	/// </summary>
	public void SetVal(int iv0,float fv0,float fv1){
		iparam[0]=iv0;
		fparam[0]=fv0;
		fparam[1]=fv1;
	}

    private int OptionNr9()
    {
        return 15;
    }

    /// <summary>
    /// Puts option id on a radius-6 circle at id/(2*nr_options) of a turn, plus 1/6 turn per group
    /// of five passed, so the groups sit in separate arcs; it turns at 0.3π rad/s. With 15 options,
    /// id 4 is at 0.133 turn and id 5 at 5/30 + 1/6 = 0.333.
    /// </summary>
    private Vector3 OptionPos9(int id,float ttimer)
    {
        Vector3 ret;
        float a;

        a = (float)id / (float)(nr_options * 2);
        if (id >= 5)
        {
            a += 1.0f / 6.0f;
        }
        if (id >= 10)
        {
            a += 1.0f / 6.0f;
        }
        a = 2.0f * Mathf.PI * a;
        a = a + ttimer*Mathf.PI*0.3f;
        float b;
        b = 6.0f ;
        ret.x = b * Mathf.Sin(a);
        ret.y = b * Mathf.Cos(a);
        ret.z = -1.0f * 0.55f;

        return ret;
    }

    private int OptionNr19()
    {
        return 15;
    }

    /// <summary>
    /// Same arcs as pattern 9, but instead of spinning the ring swings back and forth by up to a
    /// full turn on a 20 s period.
    /// </summary>
    private Vector3 OptionPos19(int id, float ttimer)
    {
        Vector3 ret;
        float a;

        a = (float)id / 30.0f;
        if (id >= 5)
        {
            a += 1.0f / 6.0f;
        }
        if (id >= 10)
        {
            a += 1.0f / 6.0f;
        }
        a = 2.0f * Mathf.PI * a;
        a = a + 2.0f * Mathf.PI * Mathf.Sin(ttimer * Mathf.PI * 0.1f);
		float b;
		b=6.0f;
        ret.x = b * Mathf.Sin(a);
        ret.y = b * Mathf.Cos(a);
        ret.z = -1.0f * 0.55f;

        return ret;
    }

    private int OptionNr29()
    {
        return 30;
    }

    /// <summary>
    /// 30 options in six groups of five. Ids 0–14 sit on radius 6 and turn at +0.2π rad/s. Ids
    /// 15–29 sit on radius 8 and turn at -0.1π rad/s. Example: id 15 gets 15/30 + 3/6 = 1 turn, the
    /// same arc start as id 0.
    /// </summary>
    private Vector3 OptionPos29(int id, float ttimer)
    {
        Vector3 ret;
        float a;

        a= (float)id / 30.0f;
        if (id >= 5){
            a += 1.0f / 6.0f;
            }
        if (id >= 10){
            a += 1.0f / 6.0f;
            }
        if (id >= 15){
            a += 1.0f / 6.0f;
            }
        if (id >= 20){
            a += 1.0f / 6.0f;
            }
        if (id >= 25){
            a += 1.0f / 6.0f;
            }
		float b;
		b=6.0f;
        if (id >= 15)
        {
            a = 2.0f * Mathf.PI * a;
            a = a - ttimer*Mathf.PI*0.1f;
			b=8.0f;
        }
        else
        {
            a = 2.0f * Mathf.PI * a;
            a = a + ttimer*Mathf.PI*0.2f;
        }
        ret.x = b * Mathf.Sin(a);
        ret.y = b * Mathf.Cos(a);
        ret.z = -1.0f * 0.55f;

        return ret;
    }

    /// <summary>
    /// Five spokes at id/5 turn; each later group of five lands on the same spokes at radius 7,
    /// 7.5, 8 and 8.5 and lags by a growing angle. Example: id 12 is at radius 7.5, lagging 0.03π
    /// behind id 2.
    /// </summary>
    private Vector3 OptionPos49(int id, float ttimer)
    {
        Vector3 ret;
        float a,b;

        a = (float)id / 5.0f;
        b = 6.0f;
        a = 2.0f * Mathf.PI * a;
        a = a + ttimer * Mathf.PI * 0.3f;
        if (id >= 5)
        {
            b = 7.0f;
            a -= Mathf.PI * 0.01f;
        }
        if (id >= 10)
        {
            b = 7.5f;
            a -= Mathf.PI * 0.02f;
        }
        if (id >= 15)
        {
            b = 8.0f;
            a -= Mathf.PI * 0.03f;
        }
        if (id >= 20)
        {
            b = 8.5f;
            a -= Mathf.PI * 0.04f;
        }
        ret.x = b * Mathf.Sin(a);
        ret.y = b * Mathf.Cos(a);
        ret.z = -1.0f * 0.75f;

        return ret;
    }

    private int OptionNr49()
    {
        return 25;
    }
    
    /// <summary>
    /// Types other than 9, 19 and 29 get 25 options, while OptionPos only uses pattern 49 for type
    /// 49.
    /// </summary>
    private int OptionNr()
    {
        switch (mytype)
        {
            case 9: return OptionNr9();
            case 19: return OptionNr19();
            case 29: return OptionNr29();
            default: return OptionNr49();
        }
    }
    private Vector3 OptionPos(int id, float ttimer)
    {
        switch (mytype)
        {
            case 9: return OptionPos9(id, ttimer);
            case 19: return OptionPos19(id, ttimer);
            case 29: return OptionPos29(id, ttimer);
            case 49: return OptionPos49(id, ttimer);
            default: return OptionPos9(id, ttimer);
        }
    }

    void	Awake(){
    }

    public void SetType(int vtype){

        mytype=vtype;

        tag="Enemy";
        // Matches life so the first Update does not push a change to the lamp.
        life_old = life;

        speed = MainStep.base_speed * base_speed;

        SphereCollider sph;

        gameObject.AddComponent("SphereCollider");
        sph=GetComponent<SphereCollider>();
        sph.radius=transform.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.bounds.size.x * ((!bossf)?(1.0f):(0.7f));
        gameObject.AddComponent("Rigidbody");
        rigidbody.mass = 20.0f;
        rigidbody.isKinematic = true;

        // Starts invisible; Update grows the scale to full over 0.5 s.
        transform.localScale = new Vector3(0, 0, 0);

        Bounds bd=GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.bounds;
        Vector3 sz=bd.size;
        // Collider radius and shadow radius are 0.8 of the mesh width; Start doubles shadow_r to
        // scale the shadow.
        float a = sz.x * 0.8f;
        sph.radius = a;
        shadow_r = a;

        animation.Play(((!trap)?("climb00"):("stay")));

        gameObject.AddComponent("AudioSource");
        // ac[0] plays on death, ac[1] on each hit.
        ac[0] = Resources.Load(MainStep.PathSe + "v_pain1") as AudioClip;
        ac[1] = Resources.Load(MainStep.PathSe + "e_damage02") as AudioClip;
        audio.volume = 1.0f;
        audio.minDistance = 5.0f;
        audio.maxDistance = 1000.0f;

        ctransform = transform;
        canimation = animation;
        // Reference point for sideways sway.
        base_pos = transform.position;

        if (bossf)
        {
            nr_options = OptionNr();
            obj_option = new GameObject[nr_options];
            for (int i = 0; i < nr_options; i++)
            {
            	Quaternion rot=Quaternion.Euler(new Vector3(180,0,0));
                // Options start at their ttimer-0 positions around the enemy, flipped 180° about X
                // like the shadow.
                obj_option[i] = (GameObject)Instantiate(prefab_option, OptionPos(i, 0.0f) + transform.position, rot);
                obj_option[i].tag = "Enemy";
                obj_option[i].AddComponent(typeof(enemyoption));
            }
            obj_lifelamp=new GameObject();
            obj_lifelamp.AddComponent(typeof(elife));
            obj_lifelamp.GetComponent<elife>().InitNr(life);
        }
    }

    /// <summary>
    /// Reads ctransform and shadow_r, which only SetType sets.
    /// </summary>
    void	Start () {
        
        pos = ctransform.position;

        sx = ((Random.Range(0,1000) & 1) == 0) ? 1.0f : -1.0f;

        obj_shadow= (GameObject)GameObject.Instantiate(GameObject.Find("MainStep").GetComponent<MainStep>().prefab_shadow, 
        	ctransform.position , Quaternion.Euler(new Vector3(180,0,0)));
        float s=shadow_r*2;
        obj_shadow.transform.localScale = new Vector3(s, s, s);
    }

    void OnDestroy()
    {
        // For non-bosses nr_options stays 0, so the option loop does nothing.
        Destroy(obj_shadow);
        if (obj_lifelamp)
        {
            Destroy(obj_lifelamp);
        }
        for (int i = 0; i < nr_options; i++)
        {
            Destroy(obj_option[i]);
        }
    }

    void	Update () {
		// Cycle trace with fparam[0]=1, iparam[0]=2, fparam[1]=3: closed 1 s, open 2 s, closed 3
		// s, then open 2 s and so on.
		if(trap){
			if(!trapstat0){
				if(traptimer>=fparam[0]){
					trapstat=true;
					trapstat0=true;
					traptimer-=fparam[0];
					animation.Play("open");
				}
			}else{
				if(trapstat){
					float clo;
					// A negative iparam[0] counts hundredths of a second: -150 gives 1.5 s.
					clo=((iparam[0]<0)?(-0.01f*iparam[0]):(iparam[0]));
		            if (traptimer >= clo)
		            {
		            	animation.Play("close");
		                traptimer-=clo;
		                trapstat=!trapstat;
		            }
	            }else{
		            if (traptimer >= fparam[1])
		            {
		            	animation.Play("open");
		                traptimer-=fparam[1];
		                trapstat=!trapstat;
		            }
				}
			}
            // FallObj hits can only register while the trap is open.
            collider.enabled=trapstat;
            traptimer+=Time.deltaTime;
		}

        switch (step)
        {
            case e01step.climbing:
                if (wait_timer > 0.0f)
                {
                    wait_timer -= Time.deltaTime;
                }
                if (explode)
                {

                    // Life drops by one on every Update while explode is set; a non-boss dies at
                    // once, a boss once life reaches 0.
                    life--;
                    if ((!bossf) || (life <= 0))
                    {
                        SetDeath(explode_vec * 5.0f);
                    }
                }
                break;

            case e01step.dead:
                // Animation may have been paused by hit stun, so it is turned back on for the
                // death animation.
                canimation.enabled = true;
                break;
        }

        // A live boss plays attack00 once when it comes within 6 units of the building top.
        if ((bossf) && (!lastattack) && ((life >= 1) && (pos.y > (MainStep.building_height - 6.0f))))
        {
            animation.Play("attack00");
            lastattack = true;
        }

        float a;
        // Normal enemies end the game at building_height, bosses 5 units lower.
        a = (!bossf) ? (0.0f) : (5.0f);
        if (pos.y > (MainStep.building_height - a))
        {
            // Only a live body is kinematic, so a dead enemy thrown upward does not trigger game
            // over.
            if (rigidbody.isKinematic)
            {
                MainStep.gameoverf = true;
                MainStep.gameover_type = mytype;
                collider.enabled = false;
                attacked = true;
            }
        }
        else
        {
            if (step == e01step.dead)
            {
                // A dead body is removed with a particle effect once it falls to y ≤ 0.
                if (transform.position.y <= 0.0f)
                {
                    GameObject.Find("MainStep").GetComponent<MainStep>().particle_appear(transform.position);
                    Destroy(gameObject);
                }
            }
        }
        if (MainStep.gameoverf)
        {
            // Game over freezes the body and stops collisions.
            rigidbody.isKinematic = true;
            collider.enabled = false;
        }

        if (attacked)
        {
            // Parity of timer*15 toggles visibility every 1/15 s.
            GetComponentInChildren<SkinnedMeshRenderer>().enabled = (((int)(timer * 15.0f) & 1) == 0);
        }

        appear_timer += Time.deltaTime;
        float ss;
        float sy;
        // ss reaches 1 after 0.5 s. sy bumps z scale by up to 0.3 over the first second. sw adds
        // up to 0.5 mid-stun, peaking 0.15 s into the 0.3 s wait.
        ss = Mathf.Min(1.0f, appear_timer * 2.0f);
        sy = Mathf.Sin(Mathf.PI * Mathf.Min(1.0f, appear_timer * 1.0f));

        float sw;
        sw = 0.5f * Mathf.Sin(Mathf.Clamp(wait_timer / wait_time, 0.0f, 1.0f)*Mathf.PI);

        transform.localScale = new Vector3(ss, ss, ss + sy * 0.3f + sw);
        Vector3 pa;
        pa = transform.position;
        // Shadow follows x and y at a fixed depth.
        pa.z = 0.05f;
        obj_shadow.transform.position = pa;

        timer += Time.deltaTime;
        
        if (life_old != life)
        {
            if (obj_lifelamp)
            {
                obj_lifelamp.GetComponent<elife>().SetNr(life);
            }
            life_old = life;
        }
    }

    private AudioClip[] ac=new AudioClip[2];
    void	FixedUpdate () {

        switch (step)
        {
            case e01step.climbing:
                // Moves only when not stunned and not at game over.
                if (wait_timer <= 0.0f && (!MainStep.gameoverf))
                {
                    canimation.enabled = true;
                    if (!trap)
                    {
                        // Once both conditions hold, the climb speed is pushed toward full speed.
                        if (MainStep.slot_progress_end && MainStep.GetThrowObj() < 0)
                        {
                            end_speed_acc += Time.deltaTime * 0.3f;
                        }
                        // Rate is 10*(speed + (1-speed)*max(0,acc)); with speed 0.2 and acc 0.5
                        // that is 6 units/s, and at acc 1 it is 10 units/s.
                        pos.y += 10.0f * (speed + (1.0f - speed) * Mathf.Max(0.0f, end_speed_acc)) * Time.deltaTime;
                        if ((mytype % 10) != 9)
                        {
                            switch (mytype / 10)
                            {
                                case 2:
                                    // Sway of ±half max_move_x with a period of about 6.7 s.
                                    pos.x = base_pos.x + MainStep.max_move_x * 0.5f * Mathf.Sin(Mathf.PI * mtimer * 0.3f);
                                    break;
                                case 3:
                                    float a;
                                    a = 0.5f;
                                    a = a + fparam[0];
                                    // Doubling before the clamp makes the body dwell at the edges;
                                    // the period is 4 s, the amplitude (0.5+fparam[0])*max_move_x.
                                    pos.x=base_pos.x + MainStep.max_move_x * a *
                                    	Mathf.Clamp(Mathf.Sin(Mathf.PI * mtimer * 0.5f + Mathf.PI * fparam[1]) * 2.0f, -1.0f, 1.0f);
                                    break;
                                case 4:
                                    break;
                            }
                        }
                        mtimer += Time.deltaTime;
                        // Kinematic body, so it is moved by MovePosition rather than forces.
                        rigidbody.MovePosition(pos);
                    }
                }
                else
                {
                    // Animation freezes during stun, except for a boss at game over.
                    if (!(bossf && MainStep.gameoverf))
                    {
                        canimation.enabled = false;
                    }
                }
                break;
            case e01step.dead:
                break;
        }
        for (int i = 0; i < nr_options; i++)
        {
            // Options follow the enemy, with their pattern advancing on timer.
            obj_option[i].transform.position = OptionPos(i, this.timer) + ctransform.position;
        }
    }

    /// <summary>
    /// Only FallObj objects hurt the enemy, and only while it is climbing.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("FallObj"))
        {
            if (step == e01step.climbing)
            {
                Instantiate(GameObject.Find("MainStep").GetComponent<MainStep>().prefab_particle_star,transform.position,transform.rotation);
                bool f=col.gameObject.GetComponent<FallObj>().heavy;

                life--;

                audio.PlayOneShot(ac[1]);

                // A heavy FallObj kills a normal non-trap enemy in one hit; otherwise a surviving
                // non-trap enemy is stunned for wait_time.
                if ((life <= 0) || ((f) && (!bossf) && (!trap)))
                {
                        SetDeath(new Vector3(0, -10, 0));
                }
                else
                {
					if(!trap){
		                wait_timer = wait_time;
		            }
                }
            }
        }
    }

    void SetDeath(Vector3 vvec)
    {
        // The step check makes repeat calls harmless, so the MainStep counters drop only once.
        if (step == e01step.climbing)
        {
            canimation.CrossFade("d00", 0.3f);
            collider.enabled=false;
            // Releases the body to physics, flung by vvec.
            rigidbody.isKinematic = false;
            rigidbody.velocity = vvec;
            MainStep.nr_enemy_active--;
            MainStep.enemy_nr[mytype]--;

            audio.PlayOneShot(ac[0]);
            step = e01step.dead;
        }
    }

    /// <summary>
    /// Only records the request; Update applies the damage.
    /// </summary>
    public void SetExplode(Vector3 vvec)
    {
        explode = true;
        explode_vec = vvec;
    }
}
