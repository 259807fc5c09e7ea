using System.IO;
using UnityEngine;

/// <summary>
/// The scene Unity would load: MainStep, the bgm player and the cameras, all in place before any
/// Awake runs. The start and the tests both build it here.
/// </summary>
public static class Scene
{
	public static GameObject Build(int width = 640, int height = 960)
	{
		Engine.NewScene();
		Engine.SetScreen(width, height);
		Engine.SetResourcesFolder(FindResources());

		GameObject main = new GameObject("MainStep");
		main.tag = "MainStep";
		main.AddComponent<MainStep>().prefab_fallobj = new GameObject[0];
		main.AddComponent<inAppPurchase>();

		GameObject music = new GameObject("bgm");
		music.AddComponent<AudioSource>();
		music.AddComponent<bgm>();

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject cam2d = new GameObject("2D Camera");
		cam2d.tag = "2DCamera";
		cam2d.AddComponent<Camera>().orthographic = true;
		cam2d.AddComponent<camera2d>();

		GameObject stagecam = new GameObject("Stage Camera");
		stagecam.tag = "StageCamera";
		stagecam.AddComponent<Camera>();

		Engine.StartScene();
		return main;
	}

	// The project's Resources/ folder, above wherever the program was built.
	static string FindResources()
	{
		string dir = System.AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Resources")))
			dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		return Path.Combine(dir, "Resources");
	}
}
