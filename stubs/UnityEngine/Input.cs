// Stand-in for the Unity engine: Time, Screen and Input. The pointer and its left button are set by
// the stand-in's Engine.SetPointer; there is no keyboard and there are no touches.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1.0f;
		public static float deltaTime { get { return timeScale / 60.0f; } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public enum KeyCode { A, C, D, O, S, W, Z, UpArrow, DownArrow, RightArrow, LeftArrow }

	public struct Touch
	{
		public Vector2 position;
	}

	public class Gyroscope
	{
		public Vector3 gravity;
	}

	public static class Input
	{
		internal static Vector3 pointer;
		internal static bool button, down, up;
		static Gyroscope still = new Gyroscope();

		public static Vector3 mousePosition { get { return pointer; } }
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static Gyroscope gyro { get { return still; } }
	}
}
