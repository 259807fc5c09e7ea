/*
 * Builds the 2D menu from its prefab with seven entries and checks that a press on an entry's spot
 * does nothing while the menu is closed. With the menu open, each entry press must set its
 * MainStep flag, and sound must go to volume 0 a frame later. Closing the menu must stop the
 * entries from responding again.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The menu button's screen position, and entry i's below it.
	const float x = 37, y = 960 - 37;

	[Fact]
	public void EachEntryDoesItsActionAndCheckActiveFollowsTheMenu()
	{
		Play.Boot();
		_2Dmenu menu = ((GameObject)Object.Instantiate(Resources.Load("menu/menu"))).GetComponent<_2Dmenu>();
		menu.SetType(MenuType.sound);
		// Sound is the first entry, so the entry added k-th here sits at y - 70 * (k + 1):
		// facebook at y - 140, and reset, the seventh entry, at y - 490.
		foreach (MenuType t in new[] { MenuType.facebook, MenuType.twitter, MenuType.restore, MenuType.exit, MenuType.debug, MenuType.reset })
			menu.AddType(t);
		Play.Frames(1);
		Assert.False(menu.CheckActive());
		Play.Press(x, y - 70);
		Assert.False(menu.CheckActive());
		Play.Press(x, y);
		Assert.True(menu.CheckActive());

		Play.Press(x, y - 70);
		Assert.Equal(0, MainStep.sound_f);
		Play.Frames(1);
		Assert.Equal(0.0f, AudioListener.volume);
		Play.Press(x, y - 140);
		Assert.True(MainStep.ssfacebook);
		Play.Frames(20);
		Play.Press(x, y - 210);
		Assert.True(MainStep.sstwitter);
		Play.Press(x, y - 280);
		Assert.True(MainStep.restore_f);
		Play.Press(x, y - 350);
		Assert.True(MainStep.menu_exitf);
		Play.Press(x, y - 420);
		Assert.True(MainStep.debugbtn_state);
		Play.Press(x, y - 490);
		Assert.True(MainStep.debug_all_del);

		Play.Press(x, y);
		Assert.False(menu.CheckActive());
		Play.Press(x, y - 70);
		Assert.Equal(0, MainStep.sound_f);

		// These flags are static and outlive the test in the process, so sound is switched back on
		// and the set flags are cleared.
		MainStep.sound_f = 1;
		MainStep.restore_f = MainStep.debugbtn_state = MainStep.debug_all_del = false;
		Play.Frames(20);
	}
}
