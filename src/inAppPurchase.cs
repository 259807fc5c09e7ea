/*
 * Keeps purchase, inventory and restore request state in static fields, so all instances share one
 * pending request. Callers pass a product ID list to purchase_item, request_item_inventry or
 * request_restore_item. Each sets the status to Wait and records the request kind. Callers then
 * poll the *_completed and *_succeeded methods until purchase_status leaves Wait. Restore results
 * are read per item from rTransactionItem.
 */
using UnityEngine;

public class inAppPurchase : MonoBehaviour
{
	/////　各項目のデバッグ情報表示の有無を控えておくフィールド
	//　mono側
	[SerializeField]
	private bool bDebugMode = true; //デバッグ情報表示有無
	//　android側: inappのstep
	private enum inAppStep
	{
		WAIT_REQUEST,
		INITIALIZE,
		CHECK_AVAILABILITY,
		INVENTORY_DATA,
		CHECK_BT,
		CHECK_WAIT,
		CAN_MAKE,
		GET_PRODUCT_DATA,
		PRODUCT_PURCHASING,
		PRODUCT_PURCHASED,
		PURCHASE_CANCELED,
		INVENTRY,
		INVENTRY_FINISH,
		RESTORE,
		RESTORE_FINISHED,
		PURCHASE_ERROR,
		FINISHED
	};
	private inAppStep inapp_step;
	private enum PurchaseStatus
	{
		Wait,
		Succeeded,
		Canceled,
		Error
	}
	private enum MTrequest{
		none,
		inventry,
		purchase,
		restore
	}

	/// <summary>
	/// -1 means no item selected; check_buy_button_pressed is true for any value ≥ 0, and
	/// set_completed resets it.
	/// </summary>
	private static int purchase_id=(-1);
	private static int purchase_amount;
	private static PurchaseStatus purchase_status;
	private static MTrequest mt_request;
	private static string[] productIdentifiers;
	private static bool[] rPurchasedItem;	//リストア時の購入済み確認
	private static bool[] rTransactionItem;//リストア時の購入状態を記録するバッファ

	private float countTimeout;

	public void purchase_item(string[] productList , int selected , int amount=1){
		purchase_status = PurchaseStatus.Wait;
		productIdentifiers = productList;
		purchase_id = selected;
		purchase_amount = amount;
		mt_request = MTrequest.purchase;

		// Buffers are sized to the product list, so get_restored_item indexes match product
		// positions.
		rPurchasedItem = new bool[productList.Length];
		rTransactionItem = new bool[productList.Length];

		DDebugLog("[C]Purchase request :" + selected + "/" + amount);
	}
	public bool purchase_status_completed(){
		return (purchase_status != PurchaseStatus.Wait)?(true):(false);
	}
	public bool purchase_succeeded(){
		return (purchase_status == PurchaseStatus.Succeeded)?(true):(false);
	}
	public void request_item_inventry(string[] productList){
		purchase_status = PurchaseStatus.Wait;
		productIdentifiers = productList;
		mt_request = MTrequest.inventry;
	}

	//リストア時用のprocess
	public void request_restore_item(string[] productList){
		purchase_status = PurchaseStatus.Wait;
		productIdentifiers = productList;
		mt_request = MTrequest.restore;

		rPurchasedItem = new bool[productList.Length];
		rTransactionItem = new bool[productList.Length];
	}
	public bool restore_status_completed(){
		return (purchase_status != PurchaseStatus.Wait)?(true):(false);
	}
	public bool restore_succeeded(){
		return (purchase_status == PurchaseStatus.Succeeded)?(true):(false);
	}
	/// <summary>
	/// The index is checked against productList, so it must be the same list used for the restore
	/// request.
	/// </summary>
	public bool get_restored_item(string[] productList,int item_number){
		if((item_number>=0)&&(item_number<productList.Length)){
			return rTransactionItem[item_number];
		}
		DDebugLog("[C]Restore: Invalid item number : " + item_number);
		return false;
	}
	public bool get_restored_item(string[] productList , string item_name){
		int i;
		for(i=0;i<productList.Length;i++){
			// Returns the result for the first exact name match.
			if(productList[i].CompareTo(item_name) == 0){
				return rTransactionItem[i];
			}
		}
		DDebugLog("[C]Restore: Invalid item name : " + item_name);
		return false;
	}
	//　debug用
	//　　指定した文字列をC#デバッグメッセージに表示する
	private void DDebugLog(string str)
	{
		// Logs only in development builds with bDebugMode on.
		if (bDebugMode && Debug.isDebugBuild) {
        	Debug.Log (str);
		}
    }
	/*******************************************
	 * 処理の終了フラグ
	 *******************************************/
	private void set_completed()
	{
		purchase_id = -1;
	}
	private int get_selected_item()
	{
		return purchase_id;
	}
	private PurchaseStatus check_purchase_status(){
		return purchase_status;
	}

	//android側でのstepを受け取る
	private void set_inapp_step(inAppStep st)
	{
		inapp_step = st;
	}
	private bool check_buy_button_pressed (){
		if (purchase_id >= 0) { return true; }
		return false;
	}
}
