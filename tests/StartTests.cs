/*
 * These tests drive the game through Play, which boots it with optional saved prefs and screen
 * size, steps frames with a pointer position and press state, and reads back the log and prefs
 * file. They cover first-boot saving, regaining lives across runs and while running, the title's
 * start button, screen fitting and button presses.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// At 10,000,000 ticks per second, Ticks(2000) is the tick count 2000 seconds before now.
	/// </summary>
	static long Ticks(double secondsAgo) { return DateTime.Now.Ticks - (long)(secondsAgo * 10000000); }

	[Fact]
	public void BootSavesAndLaterRunCatchesUpLives()
	{
		MainStep m = Play.Boot();
		Assert.Contains("First Boot", Play.log.ToString());
		Assert.Equal(3, MainStep.userdata.life);
		Play.Frames(3);
		Engine.Quit();
		string saved = File.ReadAllText(Play.prefs);
		foreach (string key in new[] { "bootcount\t1", "cur_level\t0", "life\t3", "timelife\t", "sound_f\t1", "item0\t0", "item1\t0", "datetime\t" })
			Assert.Contains(key, saved);

		// Both stamps sit 2000 s back with one life saved; at 900 s per life that brings two more,
		// reaching the 3 asserted.
		long timelife = Ticks(2000);
		Play.Boot(savedPrefs: "bootcount\t1\nlife\t1\nsound_f\t1\ndatetime\t" + Ticks(2000) + "\ntimelife\t" + timelife + "\n");
		Assert.DoesNotContain("First Boot", Play.log.ToString());
		Assert.Equal(3, MainStep.userdata.life);
		// Two full periods were counted; the 200 s left over count toward the next.
		Assert.Equal(timelife + 2 * 900 * 10000000L, MainStep.userdata.base_time_lifeup);

		// The life-max item owned: its cap holds from the load, so the first frame refills nothing.
		Play.Boot(savedPrefs: "bootcount\t1\nlife\t2\nitem0\t1\nsound_f\t1\ndatetime\t" + Ticks(0) + "\ntimelife\t" + Ticks(0) + "\n");
		Play.Frames(1);
		Assert.Equal(10, MainStep.life_max);
		Assert.Equal(2, MainStep.userdata.life);
	}

	[Fact]
	public void ALifeComesBackWhileRunning()
	{
		Play.Boot();
		Play.Frames(1);
		MainStep.userdata.life = 1;
		// At 899 s the period is one second short, so no life returns; at 901 s it has passed.
		MainStep.userdata.base_time_lifeup = Ticks(899);
		Play.Frames(1);
		Assert.Equal(1, MainStep.userdata.life);
		MainStep.userdata.base_time_lifeup = Ticks(901);
		Play.Frames(1);
		Assert.Equal(2, MainStep.userdata.life);
		// A base moved forward by exactly one period would still be over a second old, so this
		// requires the base to land nearer now.
		Assert.True(Ticks(0) - MainStep.userdata.base_time_lifeup < 10000000L);
		Assert.Contains("life\t2", File.ReadAllText(Play.prefs));
	}

	[Fact]
	public void TitleStartsTheShooterOnlyFromItsButton()
	{
		Play.Boot();
		Play.Frames(2);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Title").Length);
		Assert.Equal(1, Play.Count("sound: sound/bgm/zigokuezu"));

		// Neither a tap at y 600 nor a hold that moves there from y 280 before release may start
		// the game.
		Play.Press(320, 600);
		Play.Frames(2, 320, 280, true);
		Play.Frames(2, 320, 600, true);
		Play.Frames(2, 320, 600, false);
		Assert.Null(GameObject.Find("gamemain"));

		Play.Press(320, 280);
		Assert.Equal(1, Play.Count("sound: sound/se/cursor33"));
		Assert.NotNull(GameObject.Find("gamemain").GetComponent<game>());
		Assert.Empty(GameObject.FindGameObjectsWithTag("Title"));
	}

	/// <summary>
	/// Worked cases: 1280 by 1920 halves to 640 by 960, and 600 by 1000 widens to 640 with height
	/// 1000·640/600 = 1066 after truncation.
	/// </summary>
	[Theory]
	[InlineData(640, 1136, 640, 1136)]
	[InlineData(1280, 1920, 640, 960)]
	[InlineData(641, 960, 640, 960)]
	[InlineData(1536, 2048, 768, 1024)]
	[InlineData(600, 1000, 640, 1066)]
	public void AwakeFitsTheScreen(int width, int height, int fitWidth, int fitHeight)
	{
		Play.Boot(width, height);
		Assert.Equal(fitWidth, MainStep.ScreenWidth);
		Assert.Equal(fitHeight, MainStep.ScreenHeight);
	}

	[Fact]
	public void ButtonPressIsAReleaseOverItForOneFrame()
	{
		Play.Boot();
		GameObject b = Play.Spawn("vram/startbtn", new Vector3(100, -100, 0));
		b.AddComponent<btn2d>();
		Play.Frames(1);
		btn2d btn = b.GetComponent<btn2d>();

		Play.Frames(2, 100, 860, true);
		Assert.False(btn.CheckPressed());
		// The press shows only on the release frame over the button and is gone the next frame.
		Play.Frames(1, 100, 860, false);
		Assert.True(btn.CheckPressed());
		Play.Frames(1, 100, 860, false);
		Assert.False(btn.CheckPressed());

		// Sliding off the button before release reports no press.
		Play.Frames(2, 100, 860, true);
		Play.Frames(2, 300, 860, true);
		Play.Frames(1, 300, 860, false);
		Assert.False(btn.CheckPressed());
	}
}
