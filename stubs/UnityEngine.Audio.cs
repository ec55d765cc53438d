// Stand-in for the Unity engine's audio: sources and clips hold their state; nothing is heard.
using System;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop;
		[NonSerialized] bool playing;
		/// <summary>True from Play until Stop (no clip ever ends by itself here).</summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
