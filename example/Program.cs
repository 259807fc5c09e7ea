using System;
using UnityEngine;

/// <summary>
/// Runs the game headless: reads "FRAMES X Y BUTTON" lines from standard input (# starts a
/// comment), runs that many frames with the pointer at X,Y and the left button held (1) or not (0),
/// then quits. Saved data goes to PlayerPrefs.txt in the current folder.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.SetPlayerPrefsFile("PlayerPrefs.txt");
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			Engine.SetPointer(float.Parse(w[1]), float.Parse(w[2]), w[3] == "1");
			for (int i = int.Parse(w[0]); i > 0; i--)
				Engine.Frame();
		}
		Engine.Quit();
	}
}
