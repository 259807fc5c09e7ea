/*
 * Spins the marker at about 50° per second, cycles its hue through the full wheel every 3 s and
 * pulses its scale by ±5% twice a second.
 */
using UnityEngine;

public class mapmarker : MonoBehaviour {

    private float timer;
    private float time;
    private float h;

	// Use this for initialization
	void	Awake () {
	}

    // Use this for initialization
    void    Start()
    {
        timer = time = 1.0f;
    }

    // Update is called once per frame
    void	Update () {
        transform.Rotate(new Vector3(0, 0, Time.deltaTime * Mathf.PI * 16.0f));
        renderer.material.color = ColorExt.ColorFromHSV(h, 1.0f, 1.0f,0.8f);
        // Hue wraps back below 360.
        h += Time.deltaTime*(360.0f/3.0f);
        if (h > 360.0f)
        {
            h -= 360.0f;
        }
        float s;
        s = 1.0f+ 0.05f * Mathf.Sin(timer * Mathf.PI * 4);
        transform.localScale = new Vector3(s, s, s);
        timer -= Time.deltaTime;
    }
}
