using UnityEngine;

/// <summary>
/// The map screen's menu: a button that opens and closes a row of entries. Each entry is a btn2d
/// that does what MainStep waits for; CheckActive is true while the row is open.
/// </summary>
public class _2Dmenu : MonoBehaviour {
	MenuType[] types = new MenuType[(int)MenuType.nr];
	int nr_types;
	GameObject[] obj_btn = new GameObject[(int)MenuType.nr];
	t_menu_btn_info[] info = new t_menu_btn_info[(int)MenuType.nr];
	bool active;

	void Awake () {
		transform.position = new Vector3(37.0f, -37.0f, -35.0f);
		gameObject.AddComponent(typeof(btn2d));

		// Images are 64-pixel cells of menu/menubtns, one a type; sound and debug have an off
		// image after them.
		for (int i = 0; i < (int)MenuType.nr; i++) {
			info[i].image_id = info[i].image_id_false = i;
		}
		info[(int)MenuType.sound].image_id_false = (int)MenuType.nr;
		info[(int)MenuType.debug].image_id_false = (int)MenuType.nr + 1;
	}

	void OnDestroy () {
		Close();
	}

	public void SetType (MenuType t) {
		nr_types = 0;
		AddType(t);
	}

	public void AddType (MenuType t) {
		types[nr_types++] = t;
	}

	public bool CheckActive () {
		return active;
	}

	void Update () {
		if (GetComponent<btn2d>().CheckPressed()) {
			if (active) {
				Close();
			} else {
				Open();
			}
		}
		for (int i = 0; active && i < nr_types; i++) {
			if (obj_btn[i].GetComponent<btn2d>().CheckPressed()) {
				Action(types[i]);
			}
			bool on = true;
			if (types[i] == MenuType.sound) on = (MainStep.sound_f != 0);
			if (types[i] == MenuType.debug) on = MainStep.debugbtn_state;
			int id = on ? info[(int)types[i]].image_id : info[(int)types[i]].image_id_false;
			obj_btn[i].GetComponent<Quad2D>().UV(new Vector2((id%8)*64, (id/8)*64));
		}
	}

	void Open () {
		// The entries hang below the menu button, 70 pixels apart.
		for (int i = 0; i < nr_types; i++) {
			obj_btn[i] = (GameObject)Instantiate(Resources.Load("menu/menubtn"), transform.position + new Vector3(0.0f, -70.0f*(i+1), 0.0f), Quaternion.Euler(new Vector3(0, 0, 0)));
			obj_btn[i].AddComponent(typeof(btn2d));
		}
		active = true;
	}

	void Close () {
		for (int i = 0; i < nr_types; i++) {
			if (obj_btn[i]) {
				Destroy(obj_btn[i]);
			}
		}
		active = false;
	}

	void Action (MenuType t) {
		switch (t) {
		case MenuType.sound:
			MainStep.sound_f = (MainStep.sound_f != 0) ? 0 : 1;
			break;
		case MenuType.facebook:
			MainStep.ss_facebook();
			break;
		case MenuType.twitter:
			MainStep.ss_twitter();
			break;
		case MenuType.restore:
			MainStep.restore_f = true;
			break;
		case MenuType.exit:
			MainStep.menu_exitf = true;
			break;
		case MenuType.debug:
			MainStep.debugbtn_state = !MainStep.debugbtn_state;
			break;
		case MenuType.reset:
			MainStep.debug_all_del = true;
			break;
		}
	}
}
