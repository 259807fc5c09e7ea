/*
 * Builds a scripted scene from inspector data. Awake sets the background colour and loads the
 * stage prefab. It turns the data entry marked camera into a CameraAnime driver and each other
 * entry into an animated object, giving it a shadow if one is set. It then sets the field of view
 * and starts the music. Each frame, Update moves the shadows onto their objects and copies the
 * camera animation's end state into endf, which CheckEnd returns. Update reads obj_camera every
 * frame, so data needs an entry marked camera. OnDestroy removes everything Awake created.
 */
using UnityEngine;

[System.Serializable]
public class sceneplay : MonoBehaviour {
	
	public string stagename;
	public string bgmname;
	public float fovy;
	public Color clearcol;
	public sdata[] data;
	
	public bool endf;
	
	GameObject[] obj;
	GameObject[] obj_shadow;
	GameObject obj_stage;
	GameObject obj_camera;
	
		
	// Use this for initialization
	void Awake () {
		
		MainStep.BackGroundColor( clearcol);
		
		obj = new GameObject[data.Length];
		obj_shadow = new GameObject[data.Length];
		obj_stage =  Instantiate( Resources.Load("stageprefab/"+stagename) as GameObject);
		for( int i=0; i<data.Length; i++){
			if( data[i].camera){
				obj[i]=(GameObject)Instantiate( data[i].prefab);
				obj[i].AddComponent( typeof(CameraAnime));
				obj_camera = obj[i];
				obj_camera.GetComponent<CameraAnime>().SetAutoDestroy(false);
			}else{
				obj[i]=(GameObject)Instantiate( data[i].prefab);
				// Enemy prefabs are reset to unit scale and their enemy01 component is removed
				// before the scene animation plays on them.
				if( obj[i].GetComponent<enemy01>()!=null){
					obj[i].transform.localScale = new Vector3( 1, 1, 1);
					Destroy( obj[i].GetComponent<enemy01>());
				}
				obj[i].animation.Play( data[i].animation);
				// A y shadow lies on the ground like the falling objects' shadows, a z shadow on the
				// wall like the climbing enemies'.
				if( data[i].shadow != sceneplay_shadow.none){
					obj_shadow[i]=(GameObject)Instantiate( GameObject.Find("MainStep").GetComponent<MainStep>().prefab_shadow, obj[i].transform.position, Quaternion.Euler( new Vector3( data[i].shadow==sceneplay_shadow.y ? -90 : 180, 0, 0)));
				}
			}
			
		}
		
		MainStep.SetFov( fovy);
		bgm.PlayBGM( MainStep.PathBgm + bgmname);
		
	
	}
	
	void Update(){
		
		for( int i=0; i<data.Length; i++){
			if( obj_shadow[i]){
				if( data[i].skinmesh){
					// For skinned meshes the shadow follows the Bip001 child rather than the
					// object's own transform.
					obj_shadow[i].transform.position = obj[i].transform.FindChild("Bip001").transform.position;
				}else{
					obj_shadow[i].transform.position = obj[i].transform.position;
				}
			}
		}
		endf = obj_camera.GetComponent<CameraAnime>().CheckEnd();
	}
	
	void OnDestroy(){
		
		Destroy( obj_stage);
		for( int i=0; i<data.Length; i++){
			// Entries without a shadow stay null, so each destroy is guarded.
			if( obj[i])Destroy( obj[i]);
			if( obj_shadow[i])Destroy( obj_shadow[i]);
		}
		
	}
	
	public bool CheckEnd(){
		return endf;
	}
	
	void Start(){
	}
	
}
