/*
 * Flies a gull toward the far side at a random 5 to 10 units per second, facing its heading, plays
 * fly01 half the time, and destroys it once |x| passes 20.
 */
using UnityEngine;

public class Seagull : MonoBehaviour {
	Vector3 pos;
	float vx;
	Transform ctransform;

	// Use this for initialization
	void Start ()
	{
		ctransform = transform;
		pos = transform.position;
		vx = transform.position.x<0.0f ? 1.0f : -1.0f;
		vx *= Random.Range(5.0f, 10.0f);
		if(Random.Range(0, 100)<50){
			animation.Play("fly01");
		}
		transform.rotation = Quaternion.Euler(new Vector3(0.0f, vx>0.0f ? 90.0f : -90.0f, 0.0f));
		tag = "Stage";
	}
	
	// Update is called once per frame
	void Update ()
	{
		pos.x += Time.deltaTime*vx;
		if(Mathf.Abs(pos.x)>20.0f)Destroy(this.gameObject);
		ctransform.position = pos;
	}
}
