using UnityEngine;

public class cameraselect : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		// 縦の1/2の長さをサイズ指定しているので20倍にする
		// 20倍としたのはMainStepで確認中
		
		if((float)Screen.height/(float)Screen.width>1.5f){
			//iPhone	 1136 x  640
			//iPad		 1204 x  768
			camera.orthographicSize = (int)(Screen.height * 640/Screen.width/2);
		} else {
			camera.orthographicSize = (int)(Screen.height * 960/Screen.height/2);
		}
	    // A tall 1136x640 screen gives 568, then 17.75 after *20/640. Other screens give 480, then
	    // 15.
	    camera.orthographicSize *= 20;
		camera.orthographicSize /= 640;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
