// Stand-in for the Unity engine (UnityEngine): audio without a sound device (AudioSource, AudioClip,
// AudioListener). Nothing is heard; what plays and for how long is kept. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; }

		// Host ctor: a clip of the given name and length in seconds.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> Playing = new List<AudioSource>();

		float _elapsed;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		// Starts the clip from its beginning; without a clip nothing plays.
		public void Play()
		{
			if (clip == null) return;
			isPlaying = true;
			_elapsed = 0;
			if (!Playing.Contains(this)) Playing.Add(this);
		}

		public void Stop()
		{
			isPlaying = false;
			Playing.Remove(this);
		}

		// End of frame: a clip that does not loop stops once its length has passed (unscaled time).
		internal static void Advance(float dt)
		{
			for (int i = Playing.Count - 1; i >= 0; i--)
			{
				AudioSource s = Playing[i];
				if (!s || !s.isPlaying || s.clip == null)
				{
					Playing.RemoveAt(i);
					continue;
				}
				if (s.loop) continue;
				s._elapsed += dt;
				if (s._elapsed >= s.clip.length)
				{
					s.isPlaying = false;
					Playing.RemoveAt(i);
				}
			}
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}
}
