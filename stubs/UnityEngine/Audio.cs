// Stand-in for Unity's API (AudioSource, AudioClip), used only so the game's code runs outside the engine.
// Nothing is heard: a source keeps its clip and volume and whether it plays.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length => 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		internal bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void UnPause() => isPlaying = clip != null;
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
