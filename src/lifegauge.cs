/*
 * Shows the player's life count and the countdown to the next life as two orange TextMesh labels.
 * Awake builds them as separate objects at fixed offsets from this object, and OnDestroy removes
 * them. Each frame, Update subtracts the seconds elapsed since MainStep.userdata.base_time_lifeup
 * from MainStep.lifeup_time and clamps the result at zero. It prints the time as m:ss, or MAX when
 * life equals life_max.
 */
using UnityEngine;

public class lifegauge : MonoBehaviour {

    private GameObject obj_main;

    private GameObject obj_txtnum;
    private TextMesh txtnum;

    private GameObject obj_txttime;
    private TextMesh txttime;

	// Use this for initialization
	void	Awake () {
	    obj_main = GameObject.FindGameObjectWithTag("MainStep");
	    // Moving to the origin first makes the label offsets effectively fixed positions:
	    // (100,-86) and (185,-72).
	    transform.position = new Vector3(0.0f,0.0f,0.0f);
        Debug.Log("lgauge:" + transform.position);

        string fontpath = "Font/LuckiestGuy24";
        obj_txtnum = new GameObject();
        obj_txtnum.AddComponent("TextMesh");
        obj_txtnum.AddComponent("MeshRenderer");
        // Labels copy this object's layer and tag so they are treated like the gauge itself.
        obj_txtnum.layer = gameObject.layer;
        obj_txtnum.GetComponent<MeshRenderer>().material = Resources.Load(fontpath, typeof(Material)) as Material;
        obj_txtnum.renderer.material.color = new Color(1, 0.5f, 0, 1);
        obj_txtnum.tag = tag;
        txtnum = obj_txtnum.GetComponent<TextMesh>();
        txtnum.font = (Font)Resources.Load(fontpath);
        txtnum.text = "";
        txtnum.characterSize = 16;
        txtnum.anchor = TextAnchor.MiddleCenter;
        txtnum.alignment = TextAlignment.Center;
        obj_txtnum.transform.position = new Vector3(transform.position.x + 100, transform.position.y - 86, transform.position.z-0.1f);

        obj_txttime = new GameObject();
        obj_txttime.AddComponent("TextMesh");
        obj_txttime.AddComponent("MeshRenderer");
        obj_txttime.layer = gameObject.layer;
        obj_txttime.GetComponent<MeshRenderer>().material = Resources.Load(fontpath, typeof(Material)) as Material;
        obj_txttime.renderer.material.color = new Color(1, 0.5f, 0, 1);
        obj_txttime.tag = tag;
        txttime = obj_txttime.GetComponent<TextMesh>();
        txttime.font = (Font)Resources.Load(fontpath);
        txttime.text = "--:--";
        txttime.characterSize = 16;
        txttime.anchor = TextAnchor.MiddleCenter;
        txttime.alignment = TextAlignment.Center;
        obj_txttime.transform.position = new Vector3(transform.position.x + 185, transform.position.y - 72, transform.position.z-0.1f);
	}

    void OnDestroy()
    {
        Destroy(obj_txtnum);
        Destroy(obj_txttime);
    }

	// Use this for initialization
	void	Start () {
	
	}
	
	// Update is called once per frame
	void	Update () {

        // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds.
        long t=(System.DateTime.Now.Ticks - MainStep.userdata.base_time_lifeup) / (10000 * 1000);	// in[sec]
        t = MainStep.lifeup_time - t;

        if (t < 0)
        {
            t = 0;
        }
        txtnum.text = "" + MainStep.userdata.life;
        // D2 pads seconds: 65 s left shows "1:05", 150 s shows "2:30".
        txttime.text = "" + ((MainStep.userdata.life == MainStep.life_max)?("MAX"):(""+(t/60)+":"+string.Format("{0:D2}", (t%60))));
	}

    private void OnGUI()
    {
    }
}
