/*
 * Plays the stage through the whole game loop and reads the scene and the printed log. StageTests
 * drives a started stage: waves, obstacles and hits, a player going down and coming back, and the
 * boss falling until the title returns. StageRulesTests feeds the loaders text of its own through
 * a temporary resources folder and reads private fields by reflection. It also checks single parts
 * on a quiet stage, one at a time: the enemy generator, enemy paths, bullets, boss parts, effects
 * and background music. Counts of log lines are totals since the last Boot, so a second showing
 * counts 2.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StageTests
{
	static GameObject[] Named(string tag, string name) { return System.Array.FindAll(GameObject.FindGameObjectsWithTag(tag), o => o.name == name); }

	[Fact]
	public void StagePlaysItsWavesObstaclesAndShots()
	{
		game g = Play.StartStage();
		GameObject caption = GameObject.Find("StageName");
		GameObject floor = GameObject.Find("prefab_floor");
		// Count matches whole trimmed lines, and a TextMesh prints only when its text changes to a
		// non-empty value, so one showing counts once.
		Assert.Equal(1, Play.Count("text: STAGE1"));
		Assert.Equal(1, Play.Count("sound: sound/bgm/startingride"));
		// The button is held with the pointer at the right edge. The caption must fade in within
		// 90 frames and out by 180.
		Play.Frames(90, 640, 480, true);
		Assert.True(caption.renderer.material.color.a > 0.9f);
		Vector2 uv = floor.GetComponent<MeshFilter>().mesh.uv[0];
		Play.Frames(90, 640, 480, true);
		Assert.True(caption.renderer.material.color.a < 0.1f);
		// Floor UVs must move in v and rise in u, and the background must move left of 0.
		Assert.NotEqual(uv.y, floor.GetComponent<MeshFilter>().mesh.uv[0].y);
		Assert.True(floor.GetComponent<MeshFilter>().mesh.uv[0].x > uv.x);
		Assert.True(GameObject.Find("prefab_bg").transform.position.x < 0);
		Assert.NotEmpty(Named("Stage", "objstacle"));
		Assert.True(g.enemygen[0].created);
		Assert.NotEmpty(Named("Enemy", "enemy"));
		// Up to eight bursts of 60 frames, with the pointer switching between x 320 and 520 and
		// firing, until a hit sound is logged.
		for (int i = 0; i < 8 && Play.Count("sound: sound/se/tm2_hit000") == 0; i++)
			Play.Frames(60, 320 + 200 * (i % 2), 480, true);
		Assert.NotEqual(0, Play.Count("sound: sound/se/tm2_hit000"));
		Assert.NotEqual(0, Play.Count("sound: sound/se/tm2_bom001"));
	}

	[Fact]
	public void PlayerGoesDownAndTheStageWaitsForIt()
	{
		game g = Play.StartStage();
		Play.Frames(60);
		hplayer p = GameObject.FindWithTag("Player").GetComponent<hplayer>();
		p.SetDamage();
		// enemy_counter is private, so it is read through Play.Get's reflection.
		float counter = Play.Get<float>(g, "enemy_counter");
		int stage = GameObject.FindGameObjectsWithTag("Stage").Length;
		// The pointer at x 0 would steer, yet scroll_x must stay 0 while the player is down.
		Play.Frames(20, 0, 480);
		Assert.True(p.CheckDeath());
		Assert.True(game.playerdeath);
		Assert.True(game.scroll_speed < 0.1f);
		// Neither the wave counter nor the Stage objects may advance while the player is down.
		Assert.Equal(counter, Play.Get<float>(g, "enemy_counter"));
		Assert.Equal(0.0f, game.scroll_x, 4);
		Assert.True(GameObject.FindGameObjectsWithTag("Stage").Length <= stage);
		// With the Stage objects cleared, 20 frames must bring the player back, move the counter
		// on and restore a scroll speed of 0.16.
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("Stage"))
			Object.Destroy(o);
		Play.Frames(20);
		Assert.False(p.CheckDeath());
		Assert.True(Play.Get<float>(g, "enemy_counter") > counter);
		Assert.Equal(0.16f, game.scroll_speed, 4);
	}

	[Fact]
	public void BossFallsToItsFifthHitAndTheTitleComesBack()
	{
		game g = Play.StartStage();
		// Jumps the wave counter to 17. Within three frames the boss music must start and 16
		// enemyopt parts must be in the scene.
		Play.Set(g, "enemy_counter", 17.0f);
		Play.Frames(3);
		Assert.Equal(1, Play.Count("sound: sound/bgm/haijin"));
		Assert.Equal(16, Named("Enemy", "enemyopt").Length);
		// The boss is the enemy whose enemy_id is 1.
		henemy boss = System.Array.Find(Named("Enemy", "enemy"), o => o.GetComponent<henemy>().enemy_id == 1).GetComponent<henemy>();
		for (int i = 0; i < 4; i++)
			boss.SetDamage();
		Assert.False(game.stage_clear_f);
		boss.SetDamage();
		Assert.True(game.stage_clear_f);
		Assert.Equal(1, Play.Count("sound: sound/se/bom13_c"));
		Assert.Equal(1, Play.Count("sound: sound/se/puu88"));
		// END must show within 90 frames. The game stays for 200 more frames and is gone after 20
		// after that.
		Play.Frames(90);
		Assert.Equal(1, Play.Count("text: END"));
		Play.Frames(200);
		Assert.NotNull(GameObject.Find("gamemain"));
		Play.Frames(20);
		Assert.Null(GameObject.Find("gamemain"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Title").Length);
		// The title music counts 2: once at the first title, once now.
		Assert.Equal(2, Play.Count("sound: sound/bgm/zigokuezu"));
		// Pressing start again must build a new stage, shown by a second STAGE1.
		Play.Press(320, 280);
		Assert.NotNull(GameObject.Find("gamemain"));
		Assert.Equal(2, Play.Count("text: STAGE1"));
	}
}

public class StageRulesTests
{
	// game's loaders, on data of the test's own, without the stage starting.
	static game Loader(string file, string text)
	{
		// A random folder per call keeps each loader's data apart. NewScene runs before the folder
		// is set and the game is added.
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "HARRIER", "txt"));
		File.WriteAllText(Path.Combine(dir, "HARRIER", "txt", file + ".txt"), text);
		Engine.NewScene();
		Engine.SetResourcesFolder(dir);
		return new GameObject().AddComponent<game>();
	}

	[Fact]
	public void LoadTxtEnemyTakesWholeFramesUpToEachSentinel()
	{
		// The header's third number is life 2. Fly frames are 4 numbers each, so "7,7" before the
		// sentinel is dropped and 2 frames remain. Frame 1 is (1,0,0,0), and rot is the fourth
		// number of frame 0. A play entry is 8 numbers, enemy then player, so playp[0] is
		// (5,6,7,8) and "9,9,9" is dropped. The finish list is empty.
		game g = Loader("enemy00", "4,0,2,0,\n 0,1,2,3, 1,0,0,0, 7,7, -9999,\n 5,0,0,0, -9999,\n 1,2,3,4,5,6,7,8, 9,9,9, -9999,\n -9999");
		Play.Call(g, "LoadTxtEnemy");
		Assert.Single(game.enemydata);
		t_enemydata ed = game.enemydata[0];
		Assert.Equal(2, ed.life);
		Assert.Equal(2, ed.len_anime_fly);
		Assert.Equal(1, ed.anime_fly[1].frame);
		Assert.Equal(3, ed.anime_fly[0].rot);
		Assert.Equal(1, ed.len_anime_attack);
		Assert.Equal(5, ed.anime_attack[0].frame);
		Assert.Equal(1, ed.len_anime_play);
		Assert.Equal(5, ed.anime_playp[0].frame);
		Assert.Equal(8, ed.anime_playp[0].rot);
		Assert.Equal(0, ed.len_anime_finish);
	}

	[Fact]
	public void LoadTxtStgAndObsStopAtANegativeProgress()
	{
		// Rows of 14 numbers: progress first, algorithm third, x sixth. The row starting with -1
		// ends the list after 2.
		game g = Loader("stg00", "1,0,3,2,0.5,0.25,1,1,0,0,0,0,0,0,\n2.5,1,100,1,0,0,0,1,0,0,0,0,0,0,\n-1,9,9");
		Play.Call(g, "LoadTxtStg", 0);
		Assert.Equal(2, Play.Get<int>(g, "nr_enemygen"));
		Assert.Equal(3, g.enemygen[0].algorithm);
		Assert.Equal(0.25f, g.enemygen[0].x);
		Assert.Equal(2.5f, g.enemygen[1].progress);

		// A device whose locale writes decimals with a comma reads the same dot-decimal data.
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// Culture is process-wide here, so it is set back in finally even if an assertion fails.
		CultureInfo.CurrentCulture = comma;
		try
		{
			Play.Call(g, "LoadTxtStg", 0);
			Assert.Equal(0.25f, g.enemygen[0].x);
			Assert.Equal(2.5f, g.enemygen[1].progress);
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
		}

		// Rows of 10: type second, x third. The next row's -0.5 stops the list after one.
		g = Loader("obs00", "2,3,-1.5,0,0,0,0,0,0,0,\n-0.5,4");
		Play.Call(g, "LoadTxtObs", 0);
		Assert.Equal(1, Play.Get<int>(g, "nr_obsgen"));
		t_obsgen[] obs = Play.Get<t_obsgen[]>(g, "obsgen");
		Assert.Equal(3, obs[0].type);
		Assert.Equal(-1.5f, obs[0].x);
	}

	[Fact]
	public void EnemygenReleasesOneEnemyEachIntervalThenGoes()
	{
		Play.QuietStage();
		// The asserts expect an interval of 0.5 to span about 30 frames. One enemy after frame 1,
		// still one at 29, two by 33. Three by 63, with the generator gone.
		t_enemygen eg = new t_enemygen();
		eg.nr = 3;
		eg.interval = 0.5f;
		GameObject gen = new GameObject();
		gen.AddComponent<enemygen>().Init(eg, new Vector3(1, 0, game.deffar));
		Play.Frames(1);
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
		Play.Frames(28);
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
		Play.Frames(4);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.True(gen != null);
		Play.Frames(30);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.True(gen == null);
	}

	static henemy Enemy(int algorithm, Vector3 pos)
	{
		// Spawned at z 64. Init is then given the real start position, and the Enemy tag is set
		// after it.
		GameObject o = Play.Spawn("HARRIER/prefab_e4x4", new Vector3(0, 0, 64));
		o.AddComponent<henemy>().Init(0, algorithm, pos, false);
		o.tag = "Enemy";
		return o.GetComponent<henemy>();
	}

	[Fact]
	public void EnemyPathEndsAndHitsAreIgnoredBeforeItFires()
	{
		Play.QuietStage();
		henemy flyer = Enemy(0, new Vector3(1, 0, game.deffar));
		// Algorithm 0 must still be flying at frame 295 and gone by 305.
		Play.Frames(295);
		Assert.True(flyer != null);
		Play.Frames(10);
		Assert.True(flyer == null);

		henemy waiter = Enemy(3, new Vector3(0.5f, 0, game.deffar));
		Play.Frames(2);
		// Two frames in, a hit on algorithm 3 returns false and leaves it an Enemy.
		Assert.False(waiter.SetDamage());
		Assert.Equal("Enemy", waiter.tag);
	}

	[Fact]
	public void BulletsHitOrGlanceAndEnemyShotsDownThePlayer()
	{
		hplayer p = Play.QuietStage();
		// A shot at 0.25 a frame from z 8 toward an enemy at deffar must be gone within 30 frames.
		// The enemy must be untagged and one explosion logged.
		henemy target = Enemy(0, new Vector3(0, 0, game.deffar));
		GameObject shot = Play.Spawn("HARRIER/prefab_e2x2", new Vector3(0, 0, 8));
		shot.AddComponent<bullet>().Init(new Vector3(0, 0, 0.25f));
		Play.Frames(30);
		Assert.True(shot == null);
		Assert.Equal("Untagged", target.tag);
		Assert.Equal(1, Play.Count("sound: sound/se/tm2_bom001"));

		henemy waiter = Enemy(3, new Vector3(0, 0, game.deffar));
		Play.Frames(2);
		GameObject glance = Play.Spawn("HARRIER/prefab_e2x2", new Vector3(0, 0, 6));
		glance.AddComponent<bullet>().Init(new Vector3(0, 0, 0.25f));
		Play.Frames(12);
		// The shot against the waiting enemy must have risen above y 1, and the enemy is still
		// tagged.
		Assert.True(glance.transform.position.y > 1);
		Assert.Equal("Enemy", waiter.tag);

		GameObject eshot = Play.Spawn("HARRIER/prefab_e2x2", new Vector3(p.transform.position.x, 0, 4));
		eshot.AddComponent<ebullet>().Init();
		// An enemy shot from z 4 at the player's x must not down the player by frame 26, but must
		// by frame 30, and be gone then.
		Play.Frames(26);
		Assert.False(p.CheckDeath());
		Play.Frames(4);
		Assert.True(p.CheckDeath());
		Assert.True(eshot == null);
	}

	[Fact]
	public void BossPartDownsThePlayerItSweepsThrough()
	{
		hplayer p = Play.QuietStage();
		Vector3 at = p.transform.position;
		GameObject part = Play.Spawn("HARRIER/prefab_e1x1", new Vector3(at.x, at.y, at.z + 1));
		part.AddComponent<henemy>().set_opt();
		part.GetComponent<henemy>().InitOpt();
		Play.Frames(1);
		Assert.False(p.CheckDeath());
		// One unit in front, the part does nothing. Moved one unit behind, it has swept through
		// the player, who must go down as the part is destroyed.
		part.transform.position = new Vector3(at.x, at.y, at.z - 1);
		Play.Frames(1);
		Assert.True(p.CheckDeath());
		Assert.True(part == null);
	}

	[Fact]
	public void AnimeeffShowsItsFramesThenGoes()
	{
		Play.QuietStage();
		GameObject fx = Play.Spawn("HARRIER/prefab_e2x2", new Vector3(0, 0, 5));
		fx.AddComponent<animeeff>().Init("exps", 2, 4, 8);
		// By the asserts, the second cell shows from frame 9 and the effect goes at frame 32,
		// which is 4 × 8.
		Play.Frames(8);
		Assert.Equal(new Vector2(0, 0.5f), fx.GetComponent<MeshFilter>().mesh.uv[0]);
		Play.Frames(1);
		Assert.Equal(new Vector2(0.5f, 0.5f), fx.GetComponent<MeshFilter>().mesh.uv[0]);
		Play.Frames(22);
		Assert.True(fx != null);
		Play.Frames(1);
		Assert.True(fx == null);
	}

	[Fact]
	public void BgmActsOnceAndKeepsTheSameTrackPlaying()
	{
		Play.Boot();
		Play.Frames(1);
		bgm.PlayBGM("sound/bgm/haijin");
		Play.Frames(3);
		// A second call with the track already playing must log nothing. After StopBGM the same
		// track must log again.
		bgm.PlayBGM("sound/bgm/haijin");
		Play.Frames(1);
		Assert.Equal(1, Play.Count("sound: sound/bgm/haijin"));
		bgm.StopBGM();
		Play.Frames(1);
		bgm.PlayBGM("sound/bgm/haijin");
		Play.Frames(1);
		Assert.Equal(2, Play.Count("sound: sound/bgm/haijin"));
	}
}
