/*
 * Stand-in for the Unity engine (not the engine itself): no sound is made. An audio source keeps its
 * clip, volume, pitch, loop and position and whether it plays; a clip that does not loop ends after
 * its length. The host reads what played.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int frequency = 44100;
		internal int samples;

		internal float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public bool loop, playOnAwake = true, bypassEffects;
		public AudioRolloffMode rolloffMode;
		float position;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(position * clip.frequency); }
			set { position = clip == null || clip.frequency == 0 ? 0 : (float)value / clip.frequency; }
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			StandIn.Host.Played.Add(clip.name);
		}

		public void Stop()
		{
			playing = false;
			position = 0;
		}

		public void Pause() { playing = false; }

		internal static void Advance(float dt)
		{
			foreach (Component c in Engine.Components())
			{
				AudioSource s = c as AudioSource;
				if (s == null || !s.playing) continue;
				s.position += dt * Math.Abs(s.pitch);
				if (s.position < s.clip.length) continue;
				if (s.loop) s.position = s.clip.length > 0 ? s.position % s.clip.length : 0;
				else s.Stop();
			}
		}
	}
}
