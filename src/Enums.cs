/*
 * Declares the enums shared across the game: menu buttons, action and step phases for players,
 * enemies and items, the main screen flow, falling-object and item kinds, scene shadow placement
 * and background-music requests.
 */
using UnityEngine;

// -----------------------------------------------------------
public enum MenuType{
	sound,
	restore,
	facebook, twitter,
	exit,
	debug,
	reset,
	nr}
// -----------------------------------------------------------
enum ac_player { mount, fall, nr}
enum ac_e01 { pain, dam, nr}
enum e01step { climbing, dead }
enum istep { appear, wait, falldown, falldown2 }
enum istep_pusher { push, back }
/// <summary>
/// Each screen has an init state followed by its per-frame state.
/// </summary>
enum mainstep {
    title_init, titie_step,
    hgame_init, hgame_step,
    select_init, select,
    demo_init, demo_step,
    play_init, play,
    go_init, go_step,
    ad_init, ad_step,
    cerror_init, cerror_step,
    lreq_init, lreq_step,
	restore_init, restore_step
}
enum mapplayer_step { appear, move, wait }
enum hplayerstat { play, dead }
// ------------------------------------
public enum fallobj_type
{ normal,
  bomb 
}
enum typeitems
{
	lifemax,
	speedup,
	/// <summary>
	/// nr equals the number of item kinds before it, 2, and shopwin uses it as its button loop
	/// bound.
	/// </summary>
	nr
}
// ------------------------------------
public enum sceneplay_shadow{
	none,
	z,
	y
}
// -----------------------------------------------------------
public enum bgm_req{
	idle,
	play,
	stop
}
