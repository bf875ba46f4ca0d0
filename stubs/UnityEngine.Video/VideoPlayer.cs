// Stand-in for Unity's UnityEngine.Video.VideoPlayer: no video is played; a clip is ready at once and has no length,
// so playback ends at once.
namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public bool isPrepared { get; private set; }
		public bool isPlaying => false;
		public double length => 0d;

		public void Prepare() { isPrepared = true; }
		public void Play() { isPrepared = true; }
	}
}
