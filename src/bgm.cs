/*
 * Plays background music on request. PlayBGM and StopBGM only set the static req and namefile; the
 * Update of a bgm instance applies the request on the next frame and then resets req to idle. A
 * later request in the same frame replaces an earlier one.
 */
using UnityEngine;

//==============================================================================
// BGM
//==============================================================================
public class bgm : MonoBehaviour {

	public		static bgm_req req;			// ステート
	public		static string namefile;		// オーディオ生成
	private		string nameplaying;
	private		float max_vol;
	private		bool bisplaying;			// オーディオの状態

	//----------------------------------------------------------------------------
	// 初期化
	//----------------------------------------------------------------------------
	void Awake () {
		max_vol = 0.25f;
	}

	//----------------------------------------------------------------------------
	// 初期化
	//----------------------------------------------------------------------------
	void Start () {
	}

	//----------------------------------------------------------------------------
	// 更新
	//----------------------------------------------------------------------------
	void Update () {
		switch (req) {
		case bgm_req.play:
			// Asking for the file that is already playing leaves the track running. A new name, or
			// a stopped state, reloads the clip from Resources and restarts it looping at max_vol
			// 0.25.
			if(!bisplaying || namefile!=nameplaying){
				audio.clip = (AudioClip)Resources.Load(namefile);
				audio.volume = max_vol;
				audio.loop = true;
				audio.Play();
				nameplaying = string.Copy(namefile);
				bisplaying = true;
			}
			break;
			
		case bgm_req.stop:
			audio.Stop();
			bisplaying = false;
			break;
		}
		
		// Runs after either case, so each request acts once and idle frames do nothing.
		req = bgm_req.idle;
	}

	//----------------------------------------------------------------------------
	// 指定したBGMを再生する
	//----------------------------------------------------------------------------
	public static void PlayBGM(string vname){
		namefile = string.Copy(vname);
		req = bgm_req.play;
	}

	//----------------------------------------------------------------------------
	// BGMの止める
	//----------------------------------------------------------------------------
	public static void StopBGM(){
		req = bgm_req.stop;
	}
	
}
