using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scene is one engine-wide state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene the start builds, as the start does, and reads what it printed.
/// </summary>
static class Play
{
	public static StringWriter log;
	public static string prefs;

	public static MainStep Boot(int width = 640, int height = 960, string savedPrefs = null)
	{
		log = new StringWriter();
		Console.SetOut(log);
		prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, savedPrefs ?? "");
		Engine.SetPlayerPrefsFile(prefs);
		return Scene.Build(width, height).GetComponent<MainStep>();
	}

	public static void Frames(int n, float x = 320, float y = 480, bool button = false)
	{
		Engine.SetPointer(x, y, button);
		for (int i = 0; i < n; i++)
			Engine.Frame();
	}

	public static void Press(float x, float y)
	{
		Frames(2, x, y, true);
		Frames(2, x, y, false);
	}

	// From the title into stage 1, as a player pressing start.
	public static game StartStage()
	{
		Boot();
		Frames(2);
		Press(320, 280);
		return GameObject.Find("gamemain").GetComponent<game>();
	}

	// The stage with its spawning stopped and what it had spawned cleared, for the parts' own rules.
	public static hplayer QuietStage()
	{
		game g = StartStage();
		g.enabled = false;
		foreach (string tag in new[] { "Enemy", "Stage" })
			foreach (GameObject o in GameObject.FindGameObjectsWithTag(tag))
				UnityEngine.Object.Destroy(o);
		Frames(1);
		return GameObject.FindWithTag("Player").GetComponent<hplayer>();
	}

	public static GameObject Spawn(string prefab, Vector3 pos)
	{
		GameObject o = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), pos, Quaternion.Euler(new Vector3(0, 0, 0)));
		o.transform.localScale = new Vector3(game.defs, game.defs, game.defs);
		return o;
	}

	public static int Count(string text)
	{
		int n = 0;
		foreach (string line in log.ToString().Split('\n'))
			if (line.Trim() == text)
				n++;
		return n;
	}

	const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, any).GetValue(o); }
	public static void Set(object o, string field, object value) { o.GetType().GetField(field, any).SetValue(o, value); }
	public static void Call(object o, string method, params object[] args) { o.GetType().GetMethod(method, any).Invoke(o, args); }
}
