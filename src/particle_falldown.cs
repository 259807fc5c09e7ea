using UnityEngine;

public class particle_falldown : MonoBehaviour {

    private float timer = 1.0f;
    
	// Use this for initialization
	void	Start () {
        // Tagged "Stage", which groups it with the stage objects. It destroys itself after 1 s.
        tag = "Stage";
	}
	
	// Update is called once per frame
	void	Update () {
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            Destroy(gameObject);
        }
	}
}
