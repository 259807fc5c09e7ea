/*
 * Shows the out-of-lives window with a countdown to the next life and a button to buy a life
 * recovery. Start turns the buy and cancel children into btn2d buttons, adds the time label and
 * finds inAppPurchase on MainStep. Update refreshes the label every frame and runs a state
 * machine. It waits for a press, then polls the store until the request completes. It then sets
 * buyed and stops at step 10, or returns to idle on failure. Callers poll CheckBuyed and
 * CheckCanceled.
 */
using UnityEngine;

public class winnolife : MonoBehaviour {

	GameObject obj_buy;
	GameObject obj_cancel;
	int step;
	bool canceled;
	
	bool buyed;

	GameObject obj_txttime;
	TextMesh txttime;

	inAppPurchase InAppMainObj;

	string[] InAppProductIdentifiers = {"MCRecoverLife"};
	string[] price = {"$0.99"};

	// Use this for initialization
	void Start () {
	
		obj_buy = transform.FindChild("btnbuy").gameObject;
		obj_cancel = transform.FindChild("btncancel").gameObject;
		obj_buy.AddComponent(typeof(btn2d));
		obj_cancel.AddComponent(typeof(btn2d));
		
		string fntname;
		fntname = "Font/LuckiestGuy24";
		
		obj_txttime = new GameObject();
		obj_txttime.AddComponent("TextMesh");
		obj_txttime.AddComponent("MeshRenderer");
		obj_txttime.layer = gameObject.layer;
		obj_txttime.GetComponent<MeshRenderer>().material = Resources.Load( fntname,typeof(Material)) as Material;
		obj_txttime.renderer.material.color = new Color( 1, 0.5f, 0, 1);
		obj_txttime.tag = tag;
		txttime = obj_txttime.GetComponent<TextMesh>();
		txttime.font = Resources.Load( fntname)as Font;
		txttime.text = "--:--";
		txttime.characterSize = 16;
		txttime.anchor = TextAnchor.MiddleCenter;
		txttime.alignment = TextAlignment.Center;
		txttime.transform.position = new Vector3( transform.position.x+15, transform.position.y+4, transform.position.z - 0.5f);
	
		InAppMainObj = GameObject.Find("MainStep").GetComponent<inAppPurchase>();
	
	}
	
	
	void OnDestroy(){
		Destroy( obj_txttime);
	}
	
	// Update is called once per frame
	void Update () {
	
		long zv;
		// Ticks are 100 ns units, so this is whole seconds since base_time_lifeup. The next line
		// subtracts that from lifeup_time and clamps at zero.
		zv = (System.DateTime.Now.Ticks - MainStep.userdata.base_time_lifeup)/10000000;
		zv = MainStep.lifeup_time - zv;
		if( zv<0) zv = 0;
		// With 125 s left the label reads 2:05; at full life it reads MAX.
		txttime.text = string.Empty+((MainStep.userdata.life!=MainStep.life_max)? string.Empty+(zv/60)+":"+string.Format("{0:D2}",(zv%60)):"MAX");
		
		
		switch( step){
		
		case 0:
			if( obj_cancel.GetComponent<btn2d>().CheckPressed()){
				canceled = true;
				step=10;
			}else
			if( obj_buy.GetComponent<btn2d>().CheckPressed()){
				
				InAppMainObj.purchase_item( InAppProductIdentifiers, 0, 1);
				
				step=1;
			}
		
			break;	
		
		case 1:
		
			if( InAppMainObj.purchase_status_completed()){
				if( InAppMainObj.restore_succeeded() == true ){
					buyed = true;
					step=10;
				}else{
					step=0;
				}
			}
		
			break;
		
		// Step 10 is terminal, so presses are ignored after a purchase or a cancel.
		case 10:
			break;
		}
		
	}
	
	public bool CheckBuyed(){
		
		return buyed;
	}
	
	public bool CheckCanceled(){
		return canceled;
	}
	

}
