/*
 * Acts as a touch target for one stage. A trigger inside its Quad2D bounds reports its id to
 * MainStep. Once any stage id is non-negative, every panel destroys itself.
 */
using UnityEngine;

public class selpanel : MonoBehaviour {
	
	int id;
	Vector2 size;	

	// Use this for initialization
	void Start () {
		size.x = GetComponent<Quad2D>().dimensions.x;
		size.y = GetComponent<Quad2D>().dimensions.y;
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 pos = MainStep.io_get_pos();
		if( Mathf.Abs(pos.x-transform.position.x) <= size.x/2.0f){
			if( Mathf.Abs(pos.y-transform.position.y) <= size.y/2.0f){
				if( MainStep.io_get_trg()){
					MainStep.set_stage_id(id);
				}
			}
		}
		
		if( MainStep.stage_id >= 0){
			Destroy( gameObject);
		}
		
	}
	
	public void set_id( int idv){
		id=idv;
	}
	
}
