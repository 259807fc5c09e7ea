/*
 * Shows an icon with the text x<count> for the MainStep.enemy_nr entry of its type. SetId sets the
 * type and a start delay. After the delay, the icon pops in from scale 6 at the lower center and,
 * from 0.5 s, slides to where it was placed, with the text following. A count change pulses the
 * icon to double size, and a count of zero darkens it.
 */
using UnityEngine;

public class cicon : MonoBehaviour {
	private	int	id;
	private GameObject obj_txtnum;
	private TextMesh txtnum;
	private int step;
	private float timer;
	private float scl;
	private float sclf;
	
	private float change_scale = 1.0f;
	
	private float wait_timer;
	private	Vector3	pos;
	private int nr_left;

	private int mytype;		// 自分は何の情報を表示するアイコンか
	

	Transform ctransform;
	Transform ctxttransform;

	//----------------------------------------------------------------------------
	// 初期設定
	//----------------------------------------------------------------------------
	void Awake () {
		string font_file = "Font/LuckiestGuy24";

		// テキストメッシュ描画用オブジェクト生成
		obj_txtnum = new GameObject();
		obj_txtnum.AddComponent("TextMesh");
		obj_txtnum.AddComponent("MeshRenderer");
		
		// テキストメッシュ初期設定
		obj_txtnum.layer = gameObject.layer;
		obj_txtnum.GetComponent<MeshRenderer>().material = (Material)Resources.Load(font_file, typeof(Material));
		obj_txtnum.renderer.material.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		obj_txtnum.tag = tag;
		txtnum = obj_txtnum.GetComponent<TextMesh>();
		txtnum.font = (Font)Resources.Load(font_file);
		txtnum.text = "";
		// Size 0 hides the text until sclf starts growing.
		txtnum.characterSize = 0.0f;
		txtnum.anchor = TextAnchor.MiddleCenter;
		txtnum.alignment = TextAlignment.Center;
		
		// カウンタ初期設定
		scl = 6.0f;
		sclf = 0.0f;
		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
    		
		// 座標位置の設定
		pos = transform.position;
		// pos keeps the placed position before the icon is moved here to start.
		transform.position		= new Vector3(MainStep.ScreenWidth/2, -MainStep.ScreenHeight*2/5, transform.position.z);
        obj_txtnum.transform.position  = new Vector3(transform.position.x + 44, transform.position.y - 16, transform.position.z - 10);
		
		ctransform = transform;
		ctxttransform = txtnum.transform;
    }
    		void OnDestroy()
		{
		Destroy(obj_txtnum);
		}
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		int newr = MainStep.enemy_nr[mytype];
		// Checked before the delay, so a change while waiting still starts the pulse.
		if(nr_left != newr){
			change_scale = 2.0f;
		}
		nr_left = newr;
		
		if(wait_timer>0.0f){
			wait_timer -= Time.deltaTime;
			return;
		}
		
		// テキストメッシュ初期設定
		txtnum.text = "x"+newr;
		
		// scl eases 20 percent per frame from 6: 6, 5, 4.2, and so on toward 1. change_scale eases
		// down from 2 the same way further below.
		scl += (1.0f-scl)*0.2f; 
		float tscl = change_scale*scl;
		ctransform.localScale = new Vector3(tscl, tscl, tscl);
		
		// timer only advances after the delay, so the text grows 0.1 s after the icon appears and
		// the slide starts 0.5 s after.
		if(timer>0.1f){
			sclf += (1.0f-sclf)*0.2f;
		}
		txtnum.characterSize = 16.0f*sclf*change_scale;
		
		if(timer>0.5f){
			ctransform.position = Vector3.Lerp(ctransform.position, pos, 0.2f);
			ctxttransform.position = new Vector3(ctransform.position.x+44, ctransform.position.y-16, ctransform.position.z-30);
		}

		if(newr<=0){
			obj_txtnum.renderer.material.color = Color.Lerp(obj_txtnum.renderer.material.color, new Color(0.3f, 0.0f, 0.0f, 1.0f), 0.2f);
			renderer.material.color = Color.Lerp(renderer.material.color, new Color(0.2f, 0.2f, 0.2f, 1.0f), 0.2f);
		}
		
		change_scale += (1.0f-change_scale)*0.2f;
		timer += Time.deltaTime;
	}
	
	public void SetId(int vtype, int vid){id=vid;mytype=vtype;
		// The delay is 1 s plus 0.8 s per id: id 2 waits 2.6 s.
		wait_timer = 1.0f + vid*0.8f;
		
		int ty = mytype;
		// A type ending in 9 uses tile 3 of its row: 19 becomes 13, which gives UV (192, 64) in
		// 64-pixel cells.
		if(mytype%10==9){
			ty = mytype/10*10 + 3;
		}
		gameObject.GetComponent<Quad2D>().UV(new Vector2((ty%10)*64, (ty/10)*64));
		
		nr_left = MainStep.enemy_nr[mytype];
	}
}
