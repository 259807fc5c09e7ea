using UnityEngine;

public class mapmob : MonoBehaviour {
    
    private float atimer;
    private float scaler;

	// Use this for initialization
	void	Start () {
        // A random rate and phase per mob keep the breathing motions out of step with each other.
        scaler=Random.Range(1.8f,3.2f);
        atimer = Random.Range(0, 2.0f);
	}

	// Update is called once per frame
	void	Update () {
        transform.localScale=new Vector3(1.0f,1.0f+0.05f*Mathf.Sin(atimer*1.0f),1.0f);
        atimer+=Time.deltaTime*scaler;
	}
}
