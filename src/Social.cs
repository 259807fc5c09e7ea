using UnityEngine;

/// <summary>
/// SNSにメッセージやスクリーンショットを送る関数を持ったスクリプト
/// </summary>
public class Social : MonoBehaviour {
	
	public GameObject connect_error_panel;	// コネクションエラー中に表示しているパネル
	public GameObject post_error_panel;		// 書き込みエラー中に表示しているパネル

	TweetStep tweet_step;	// shareボタンを押した後の処理の動作状態
	bool poststatus_finished;	// 動作後にどのような結果になったか受け取るフラグ
	/// <summary>
	/// Callers read this through GetStatus.
	/// </summary>
	public enum SocialState{
		waiting,		// 待機中
		succeeded,		// 書き込み成功
		connection_error,	// コネクションエラー
		post_error,		// 書き込みエラー
	}
	// 各OSにおける書き込み動作が可能かを判定する
	bool canUsePostFunction;

	/// <summary>
	/// Once CheckCompleted is true, this holds the result.
	/// </summary>
	public SocialState	social_status; 	// シェア中の状態を格納するステータス変数
	
	// Shareボタンが有効になる条件のステップ文字列
	enum TweetStep{
		stay,			// 待機
		check_can_tweet,// 書き込み動作ができるかチェック
		tweet,			// 書き込み
		wait,			// 書き込み後の結果待ち
		post_succeeded,	// 書き込み成功
		post_error,		// 書き込み失敗
		connect_error,	// 通信エラー
		finish,			// 終了
	}
	
	// メインスクリプトから見た遷移ステータスを取得する関数
	public SocialState GetStatus(){return social_status;}

	// メインスクリプトから見た処理が終わったかどうか(どのような処理結果を含むかはsocial_status)
	public bool CheckCompleted(){return poststatus_finished;}
	
	public enum SocialType{
		Share,
		Facebook,
		Twitter,
	}
	public SocialType social_type;

	public static string screenshotFilename = "Screenshot.png";

	/// <summary>
	/// Logs only in development builds.
	/// </summary>
	void DDebugLog(string str){
		if(Debug.isDebugBuild){
			Debug.Log(str);
		}
	}
	
	void OnEnable()
	{
	}

	// 書き込み設定位置
	void PostTo(SocialType type)
	{
		// とりあえずWEBアプリで投稿関数は作らんから、終わらせる
		poststatus_finished = true;
	}
}
