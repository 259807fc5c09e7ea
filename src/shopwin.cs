/*
 * Runs the in-app purchase window for two items. Awake turns the cancel, icon and price children
 * into btn2d buttons and greys out items the user already owns. It also adds a price label under
 * each item and a half-transparent backdrop. Update runs a small state machine: it waits for a
 * press, asks inAppPurchase to buy the chosen product, and polls until the purchase completes. On
 * success it marks the item bought. Callers poll CheckCanceled, CheckBuyed and BuyedItem.
 */
using UnityEngine;

public class shopwin : MonoBehaviour {
	
	
	int step;
	
	bool canceled;
	GameObject obj_cancel;
	/// <summary>
	/// nr_items is static with an initializer, so it already holds 2 when these instance arrays are
	/// sized.
	/// </summary>
	GameObject[] obj_icon = new GameObject[nr_items];
	GameObject[] obj_price = new GameObject[nr_items];
	static int nr_items = 2;

	int req_type;
	
	/// <summary>
	/// Product ids and prices are indexed by item number, matching the child buttons and
	/// userdata.items.
	/// </summary>
	string[] InAppProductIdentifiers = {"MCLifeMax10","MCSpeedItem"};
	string[] price = {"$9.99", "$2.99"};
	
	GameObject[] obj_txtnum = new GameObject[nr_items];
	TextMesh[] txtnum = new TextMesh[nr_items];
	
	bool buyed;
	int buyeditem;
	
	
	// Use this for initialization
	void Awake () {
	
		string fntname;
		fntname = "Font/LuckiestGuy24";
		
		Debug.Log( "NRITEMS:" + nr_items);
		
		obj_cancel = transform.FindChild("btncancel").gameObject;
		obj_cancel.AddComponent(typeof(btn2d));


		for( int i=0; i<nr_items; i++){
			
			bool f;
			f = (MainStep.userdata.items[i]==0)?false:true;

			// D2 formatting gives children named itemshop01 and itemshop02 for i = 0 and 1.
			obj_icon[i] = transform.FindChild("itemshop"+string.Format("{0:D2}", (i+1))).gameObject;
			obj_price[i] = transform.FindChild("itemprice"+string.Format("{0:D2}", (i+1))).gameObject;
			obj_icon[i].AddComponent(typeof(btn2d));
			obj_price[i].AddComponent(typeof(btn2d));
			
			if(!f){
			
			}else{
				obj_icon[i].GetComponent<btn2d>().Enabled(false);
				obj_price[i].GetComponent<btn2d>().Enabled(false);
				obj_icon[i].renderer.material.color = new Color( 0.2f, 0.2f, 0.2f, 1);
				obj_price[i].renderer.material.color = new Color( 0.2f, 0.2f, 0.2f, 1);
			}
			
			
			obj_txtnum[i] = new GameObject();
			obj_txtnum[i].AddComponent("TextMesh");
			obj_txtnum[i].AddComponent("MeshRenderer");
			obj_txtnum[i].layer = gameObject.layer;
			obj_txtnum[i].GetComponent<MeshRenderer>().material = Resources.Load( fntname,typeof(Material)) as Material;
			obj_txtnum[i].renderer.material.color = new Color( 1, 0.5f, 0);
			obj_txtnum[i].tag = tag;
			txtnum[i] = obj_txtnum[i].GetComponent<TextMesh>();
			txtnum[i].font = Resources.Load( fntname)as Font;
			if(!f){
				txtnum[i].text = string.Empty+price[i];
			}else{
				txtnum[i].text = "----";
			}
			txtnum[i].characterSize = 16;
			txtnum[i].anchor = TextAnchor.MiddleCenter;
			txtnum[i].alignment = TextAlignment.Center;
			// The label sits 8 units below its price button and 0.1 in front of it in z.
			txtnum[i].transform.position = new Vector3( obj_price[i].transform.position.x, obj_price[i].transform.position.y - 8, obj_price[i].transform.position.z - 0.1f);

		}
		
		obj_bg = (GameObject)Instantiate(Resources.Load("vram/whitebg"));
		obj_bg.GetComponent<Quad2D>().Tint(new Color(0, 0, 0, 0.5f));
		obj_bg.transform.position = new Vector3( 0, 0, 100);
		obj_bg.transform.localScale = new Vector3( MainStep.ScreenWidth/4, MainStep.ScreenHeight/4, 1);
		
		InAppMainObj = GameObject.Find("MainStep").GetComponent<inAppPurchase>();

	
	}
	
	void OnDestroy(){
		
		for( int i=0; i<nr_items; i++){
			Destroy( obj_txtnum[i]);
		}
		
		Destroy( obj_bg);
		
		
	}
	
	GameObject obj_bg;
	
	inAppPurchase InAppMainObj;
	
	// Update is called once per frame
	void Update () {
		
		switch( step){
		
		case 0:
			// req_type is reset to -1 every idle frame, so it holds an index only after a press.
			req_type = -1;
			if( obj_cancel.GetComponent<btn2d>().CheckPressed()){
				canceled = true;
				step=10;
				
			}else{
				
				// The bound typeitems.nr (2) must match nr_items, which sizes the button arrays.
				for( int i=0;i<(int)typeitems.nr; i++){
					if( obj_icon[i].GetComponent<btn2d>().CheckPressed()){
						
						req_type = i;
						step=1;
						break;
					}else
					if( obj_price[i].GetComponent<btn2d>().CheckPressed()){
						
						req_type = i;
						step=1;
						break;
					}
				}
				
			}
		
			break;
		
		case 1:
			// The whole id array is passed together with the chosen index and 1.
			InAppMainObj.purchase_item( InAppProductIdentifiers, req_type, 1);
			
			step=2;
			break;
		
		case 2:
			// Polls each frame until the store reports completion; a failed purchase returns to
			// idle so the user can try again.
			if( InAppMainObj.purchase_status_completed()){
				if( InAppMainObj.purchase_succeeded() == true ){
					
					buyeditem = req_type;
					buyed = true;
					
					step=10;
					// A bought item is greyed and disabled the same way Awake treats owned items,
					// and its label shows ----.
					obj_icon[req_type].renderer.material.color = new Color( 0.2f, 0.2f, 0.2f, 1);
					obj_price[req_type].renderer.material.color = new Color( 0.2f, 0.2f, 0.2f, 1);
					txtnum[req_type].text = "----";
					obj_icon[req_type].GetComponent<btn2d>().Enabled(false);
					obj_price[req_type].GetComponent<btn2d>().Enabled(false);
					
				}else{
					step=0;
				}
			}
			
			break;
		
		case 10:
			// Step 10 lasts one frame and then returns to idle, so the window keeps accepting
			// presses after a cancel or a purchase until the caller reacts.
			step=0;
			break;
		}
		
	}
	
	public bool CheckBuyed(){
		
		// Reading clears the flag, so each purchase is reported to a single call; BuyedItem keeps
		// the last index.
		bool f = buyed;
		buyed=false;
		return f;
	}
	
	public bool CheckCanceled(){
		return canceled;
	}
	
	public int BuyedItem(){
		return buyeditem;
	}
	
}
