/*
 * Shows a stage node's 1-based number in a floating label and turns its collider off while
 * MainStep.menu_block is set and for 0.1 s after. SetId must run before Start, which sizes the
 * label from id. SetClear colours the label white when cleared and dark grey otherwise.
 */
using UnityEngine;

public class mapnode : MonoBehaviour {


    private Camera cam;
    private int id;
    private Color c0= new Color(1.0f, 0.5f, 0);
    private Color c1=new Color(0.0f, 0, 0);
    private bool clearf;

    private float coll_timer;
    private float timer;

    private GameObject obj_txtnum;
    private TextMesh txtnum;

    void Awake()
    {

        string fontpath="Font/LuckiestGuy24";

        obj_txtnum = new GameObject();
        obj_txtnum.AddComponent("TextMesh");
        obj_txtnum.AddComponent("MeshRenderer");
        obj_txtnum.layer=gameObject.layer;
        obj_txtnum.GetComponent<MeshRenderer>().material=Resources.Load(fontpath, typeof(Material)) as Material;
        obj_txtnum.renderer.material.color = new Color(1, 0.5f, 0, 1);
        obj_txtnum.tag = tag;
        txtnum = obj_txtnum.GetComponent<TextMesh>();
        txtnum.font = (Font)Resources.Load(fontpath);
        txtnum.text = "";
        // Zero size hides the label until Start knows the id.
        txtnum.characterSize = 0;
        txtnum.anchor = TextAnchor.MiddleCenter;
        txtnum.alignment = TextAlignment.Center;
        obj_txtnum.transform.position = new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z + 0.2f);
        obj_txtnum.transform.rotation=Quaternion.Euler(new Vector3(90,0,180));
        obj_txtnum.name="seln";
    }

    void OnDestroy()
    {
        Destroy(obj_txtnum);
    }

	// Use this for initialization
	void Start () {
        cam=GameObject.FindWithTag("SelectCamera").camera;
        float s = 1.0f;
        // Ids ending in 9 get a 1.5× label: id 9 shows "10" at size 0.75.
        if ((id%10) ==9){
        	s*=1.5f;
        	}
        txtnum.text = "" + (id + 1);
        txtnum.characterSize = 0.5f*s;
    }
	
	// Update is called once per frame
	void Update () {
        if (MainStep.menu_block)
        {
            // Refreshed every blocked frame, so input is re-enabled only 0.1 s after blocking
            // ends.
            coll_timer = 0.1f;
        }
        collider.enabled = (coll_timer <= 0.0f);
        coll_timer-=Time.deltaTime;
        timer += Time.deltaTime;
    }

    public void SetId(int vid)
    {
        id = vid;
    }
    public void SetClear(bool f)
    {
        clearf = f;
        obj_txtnum.renderer.material.color = (!clearf) ? (new Color(0.1f, 0.1f, 0.1f, 1.0f)) : (new Color(1.0f, 1.0f, 1.0f, 1.0f));
    }
}
