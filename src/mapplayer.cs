/*
 * Animates the map player marker. It grows from zero scale over 0.5 s and holds until 1 s has
 * passed. It then either glides from pfrom to pto over 2 s with a bobbing y-scale or just waits.
 * SetPos sets the endpoints and the move flag and must be called before the appear phase ends.
 */
using UnityEngine;

public class mapplayer : MonoBehaviour {

    private enum mapplayer_step
    {
        appear,
        move,
        wait,
    };

    private float step_timer;
    private mapplayer_step step;

    private Vector3 pfrom;
    private Vector3 pto;
    private bool movef;

    // Use this for initialization
    void Awake()
    {
        transform.localScale = new Vector3(0, 0, 0);
        step_timer = 0;
    }

    // Use this for initialization
	void	Start () {
	
	}
	
	// Update is called once per frame
	void	Update () {

        switch (step)
        {
            case mapplayer_step.appear:
                step_timer += Time.deltaTime;
                float s = Mathf.Min(1.0f, step_timer / 0.5f);
                transform.localScale = new Vector3(s, s, s);
                // The choice of move or wait is made only here, using movef as it is at this
                // moment.
                if (step_timer > 1.0f)
                {
                    step_timer = 0;
                    if (movef)
                    {
                        step = mapplayer_step.move;
                    }
                    else
                    {
                        step = mapplayer_step.wait;
                    }
                }
                break;

            case mapplayer_step.move:
                float ta = 2.0f;
                step_timer += Time.deltaTime;
                float t = Mathf.Min(1.0f, step_timer / ta);
                transform.position = Vector3.Lerp(pfrom, pto, t);
                // Eight bob cycles over the 2 s move.
                float s2 = 1.0f + 0.05f * Mathf.Sin(2.0f * Mathf.PI * t * 8.0f);
                transform.localScale = new Vector3(1, s2, 1);
                if (step_timer > ta)
                {
                    step = mapplayer_step.wait;
                }
                break;

            case mapplayer_step.wait:
                break;
        }
    }

    public void SetPos(Vector3 vpfrom,Vector3 vpto , bool vmovef)
    {
        // Both endpoints keep the marker's current height, so only x and z change.
        float ypos = transform.position.y;
        pfrom = vpfrom;
        pto = vpto;
        pfrom.y = ypos;
        pto.y = ypos;
        transform.position = pfrom;
        movef = vmovef;
    }
}
