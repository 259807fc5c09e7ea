// Stand-in for the Unity engine: AudioSource and AudioListener. Nothing is heard; a sound that
// starts prints its clip's Resources path, so that a run can be read.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public float minDistance = 1.0f;
		public float maxDistance = 500.0f;
		public void Play()
		{
			if (clip != null)
				System.Console.WriteLine("sound: " + clip.name);
		}
		public void Stop() { }
		public void PlayOneShot(AudioClip c)
		{
			if (c != null)
				System.Console.WriteLine("sound: " + c.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1.0f;
	}
}
