// Stand-in for the Unity engine (not Unity itself): audio sources and clips. Nothing is heard; a source
// plays for its clip's length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
	// Nothing uses it; a namespace needs a type to exist.
	public class AudioMixer : Object { }
}

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> sounding = new List<AudioSource>();
		public float volume = 1;
		public bool mute, loop;
		public AudioClip clip;
		float played;

		// What is playing now, for the host to show.
		public AudioClip playing { get; private set; }

		public bool isPlaying { get { return playing != null; } }

		public void Play() { Start(clip); }

		public void PlayOneShot(AudioClip shot) { Start(shot); }

		public void Stop() { playing = null; }

		void Start(AudioClip what)
		{
			playing = what;
			played = 0;
			if (what != null && !sounding.Contains(this))
			{
				sounding.Add(this);
			}
		}

		// Stops each source whose clip has played to its end, unless it loops; a muted one still plays.
		internal static void Advance(float seconds)
		{
			foreach (AudioSource source in sounding.ToList())
			{
				source.played += seconds;
				if (!source.Alive || source.playing == null || source.played >= source.playing.length && !source.loop)
				{
					source.playing = null;
					sounding.Remove(source);
				}
			}
		}
	}
}
