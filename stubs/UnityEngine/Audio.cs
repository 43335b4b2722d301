// Stand-in for the Unity engine's audio: an AudioClip has a length and no samples, and an
// AudioSource plays it in simulated time, advanced by Engine each frame.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }
		internal AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public int priority = 128;
		public float time;
		bool paused;
		public bool isPlaying { get; private set; }

		/// <summary> Starts the clip, or resumes it where Pause left it. </summary>
		public void Play() {
			if (!paused) time = 0f;
			paused = false;
			isPlaying = clip != null;
		}
		public void Pause() {
			paused = isPlaying;
			isPlaying = false;
		}
		public void Stop() {
			isPlaying = paused = false;
			time = 0f;
		}

		internal void Advance(float deltaTime) {
			if (!isPlaying) return;
			time += deltaTime;
			if (time < clip.length) return;
			if (loop) {
				time %= clip.length;
			} else {
				Stop();
			}
		}
	}
}
