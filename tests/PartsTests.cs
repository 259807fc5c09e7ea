/*
 * Spawns single parts on a booted scene or on a quiet stage and checks their rules frame by frame.
 * Quad2D must map a cell to UVs and tint its own material. The player must fire, follow the
 * pointer, and play the last enemy's shoot-down frames. Obstacles must scroll with the floor and
 * down the player only when they cross it. The helpers read UVs through MeshFilter.mesh and place
 * a prefab at game.defs scale.
 */
using UnityEngine;
using Xunit;

public class Quad2DTests
{
	/// <summary>
	/// Reading mesh gives the filter its own copy on first use, so the prefab's mesh is left as it
	/// was.
	/// </summary>
	static Vector2[] Uv(GameObject o) { return o.GetComponent<MeshFilter>().mesh.uv; }

	[Fact]
	public void UVShowsACellOfTheSheet()
	{
		Play.Boot();
		GameObject sheet = Play.Spawn("HARRIER/prefab_e4x4", new Vector3(0, 0, 0));
		Quad2D q = sheet.GetComponent<Quad2D>();
		// CharaUV(4, 5) is the pixel corner (256, 256). On a 1024-pixel sheet that gives u
		// 256/1024 = 0.25 to 0.5 and v 1 - 512/1024 = 0.5 to 0.75.
		q.UV(MainStep.CharaUV(4, 5));
		Vector2[] cell5 = Uv(sheet);
		Assert.Equal(new[] { new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.75f), new Vector2(0.5f, 0.75f) }, cell5);
		// Frame 21 is frame 5 on the next page, so the UVs must be the same cell.
		q.UV(MainStep.CharaUV(4, 21));
		Assert.Equal(cell5, Uv(sheet));

		// A 64-pixel cell of a 512 by 128 sheet.
		GameObject small = Play.Spawn("menu/menubtn", new Vector3(0, 0, 0));
		// On 512 by 128: u is 64/512 = 0.125 to 128/512 = 0.25, and v is 1 - 128/128 = 0 to 1 -
		// 64/128 = 0.5.
		small.GetComponent<Quad2D>().UV(new Vector2(64, 64));
		Assert.Equal(new[] { new Vector2(0.125f, 0), new Vector2(0.25f, 0), new Vector2(0.125f, 0.5f), new Vector2(0.25f, 0.5f) }, Uv(small));
	}

	[Fact]
	public void TintAndTintPropertyColourTheQuad()
	{
		Play.Boot();
		GameObject o = Play.Spawn("vram/startbtn", new Vector3(0, 0, 0));
		o.GetComponent<Quad2D>().Tint(new Color(0.5f, 0.5f, 0.5f, 1));
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), o.renderer.material.color);
		o.GetComponent<Quad2D>().tint = new Color(1, 1, 1, 0.25f);
		Assert.Equal(new Color(1, 1, 1, 0.25f), o.renderer.material.color);
		// The quad's own material: the prefab's stays as it was.
		Assert.Equal(new Color(1, 1, 1, 1), Play.Spawn("vram/startbtn", new Vector3(0, 0, 0)).renderer.material.color);
	}
}

public class hplayerTests
{
	[Fact]
	public void FiringMakesABulletThatFliesTowardTheEnemiesTillZ20()
	{
		hplayer p = Play.QuietStage();
		Assert.Null(GameObject.Find("prefab_e2x2"));
		// One frame with the button held at the screen centre fires, and the shot is the only
		// prefab_e2x2 in the cleared stage.
		Play.Frames(1, 320, 480, true);
		GameObject shot = GameObject.Find("prefab_e2x2");
		Assert.NotNull(shot.GetComponent<bullet>());
		Play.Frames(1);
		float z = shot.transform.position.z;
		Play.Frames(10);
		// More than 0.2 in z a frame on average over these ten frames.
		Assert.True(shot.transform.position.z > z + 2);
		Play.Frames(80);
		Assert.True(shot == null);
	}

	[Fact]
	public void SetDamageDownsOnceAndPlaysTheLastEnemysShootDown()
	{
		hplayer p = Play.QuietStage();
		// The shoot-down shown is that of the enemy data at last_enemy_id, so its animation
		// lengths drive the loop below.
		t_enemydata ed = game.enemydata[game.last_enemy_id];
		p.SetDamage();
		p.SetDamage();
		Assert.True(p.CheckDeath());
		// Two hits must leave exactly one playerenemy shown.
		GameObject[] shown = System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "playerenemy");
		Assert.Single(shown);
		GameObject e = shown[0];
		// Each frame shows one step, first from the play lists, then from the finish lists indexed
		// from zero again. The enemy copy takes anime_play or anime_finish and the player takes
		// the matching p list, with the player lifted fp.dy * defs * defc.
		for (int i = 0; i < ed.len_anime_play + ed.len_anime_finish; i++)
		{
			Play.Frames(1);
			bool play = i < ed.len_anime_play;
			t_animeframe fe = play ? ed.anime_play[i] : ed.anime_finish[i - ed.len_anime_play];
			t_animeframe fp = play ? ed.anime_playp[i] : ed.anime_finishp[i - ed.len_anime_play];
			Assert.Equal(Uv(MainStep.CharaUV(4, fe.frame)), e.GetComponent<MeshFilter>().mesh.uv[0]);
			Assert.Equal(Uv(MainStep.CharaUV(4, fp.frame)), p.GetComponent<MeshFilter>().mesh.uv[0]);
			Assert.Equal(fp.dy * game.defs * game.defc, p.transform.position.y, 4);
			Assert.True(p.CheckDeath());
		}
		// One frame past the last step, the player is back and the shown enemy is gone.
		Play.Frames(1);
		Assert.False(p.CheckDeath());
		Assert.True(e == null);
	}

	// The corner of a 256-pixel cell of a 1024-pixel sheet.
	static Vector2 Uv(Vector2 cell) { return new Vector2(cell.x / 1024, 1 - (cell.y + 256) / 1024); }

	[Fact]
	public void PlayerFollowsThePointer()
	{
		hplayer p = Play.QuietStage();
		// Pointer x maps from 0 to 640 onto -1 to 1: x 0 gives -1 and x 480 gives 480/320 - 1 =
		// 0.5. The y of 100 must not change x.
		Play.Frames(1, 0, 480);
		Assert.Equal(game.calc_x(-1, game.defz), p.transform.position.x, 4);
		Assert.True(p.transform.position.x < -0.5f);
		Play.Frames(1, 480, 100);
		Assert.Equal(game.calc_x(0.5f, game.defz), p.transform.position.x, 4);
	}
}

public class obstacleTests
{
	static GameObject Rock(float x, float z)
	{
		GameObject o = Play.Spawn("HARRIER/prefab_e1x1", new Vector3(x, 0, z));
		o.AddComponent<obstacle>().Init();
		return o;
	}

	[Fact]
	public void RidesTheFloor()
	{
		Play.QuietStage();
		// z falls scroll_speed each frame, giving 10 - 0.1 = 9.9 and then 9.7 after two more. x is
		// expected at 2 + scroll_x.
		game.scroll_speed = 0.1f;
		game.scroll_x = 0;
		GameObject rock = Rock(2, 10);
		Play.Frames(1);
		Assert.Equal(new Vector3(2, 0, 9.9f), rock.transform.position);
		game.scroll_x = -0.5f;
		Play.Frames(2);
		Assert.Equal(new Vector3(1.5f, 0, 9.7f), rock.transform.position);
	}

	[Fact]
	public void DownsThePlayerOnlyWhenItPassesThroughAndGoesBehindTheCamera()
	{
		hplayer p = Play.QuietStage();
		game.scroll_speed = 0.1f;
		// One unit to the side, starting at z 1.5, so four frames take it to 1.1, past defz.
		GameObject beside = Rock(p.transform.position.x + 1, 1.5f);
		Play.Frames(4);
		Assert.True(beside.transform.position.z < game.defz);
		Assert.False(p.CheckDeath());
		// Same x as the player, so crossing defz must down it.
		GameObject through = Rock(p.transform.position.x, 1.5f);
		Play.Frames(4);
		Assert.True(p.CheckDeath());
		// Now at z 1.1: still in front of the camera for ten frames, then gone.
		Play.Frames(10);
		Assert.True(through != null);
		Play.Frames(3);
		Assert.True(through == null);
	}
}
