/*
 * Sound helpers: random clip playback that avoids repeating a list's previous pick, and an
 * extension copying AudioSource settings to another source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public static class AudioTools
{
	public class Randomer
	{
		/// <summary>
		/// Last index chosen for each list, keyed by the list's hash code. List does not override
		/// GetHashCode, so each list instance is tracked separately.
		/// </summary>
		private Dictionary<int, int> lastValues = new Dictionary<int, int>();
		public int GetNextIdx(IList list)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			int hashCode = list.GetHashCode();
			if (this.lastValues.ContainsKey(hashCode))
			{
				if (this.lastValues[hashCode] == index)
				{
					// A repeat of the last pick steps to the next index and wraps. With 3 clips, a
					// last pick of 2 and a roll of 2, the result is 0. A one-clip list always
					// gives 0.
					index = ((index != list.Count - 1) ? (index + 1) : 0);
				}
				this.lastValues[hashCode] = index;
			}
			else
			{
				this.lastValues.Add(hashCode, index);
			}
			return index;
		}
	}
	public static Randomer randomer = new Randomer();
	public static void PlayRandomSound(List<AudioClip> sounds)
	{
		AudioTools.PlayRandomSound(sounds, 1f, 1f);
	}
	public static void PlayRandomSound(List<AudioClip> sounds, float volume)
	{
		AudioTools.PlayRandomSound(sounds, volume, 1f);
	}
	public static void PlayRandomSound(List<AudioClip> sounds, float volume, float pitch)
	{
		// Null or empty lists play nothing. A null clip at the picked index is skipped but still
		// recorded as the last pick.
		if (sounds != null && sounds.Count > 0)
		{
			int nextIdx = AudioTools.randomer.GetNextIdx(sounds);
			if (sounds[nextIdx] != null)
			{
				NGUITools.PlaySound(sounds[nextIdx], volume, pitch);
			}
		}
	}
	public static void CopyTo(this AudioSource src, AudioSource trg)
	{
		trg.dopplerLevel = src.dopplerLevel;
		trg.maxDistance = src.maxDistance;
		trg.minDistance = src.minDistance;
		trg.clip = src.clip;
		trg.pan = src.pan;
		trg.panLevel = src.panLevel;
		trg.pitch = src.pitch;
		trg.volume = src.volume;
		trg.playOnAwake = src.playOnAwake;
		trg.spread = src.spread;
		trg.loop = src.loop;
		trg.rolloffMode = src.rolloffMode;
		trg.bypassEffects = src.bypassEffects;
		trg.bypassListenerEffects = src.bypassListenerEffects;
		trg.bypassReverbZones = src.bypassReverbZones;
		trg.ignoreListenerPause = src.ignoreListenerPause;
		trg.ignoreListenerVolume = src.ignoreListenerVolume;
		trg.mute = src.mute;
		trg.priority = src.priority;
		trg.time = src.time;
		trg.timeSamples = src.timeSamples;
		trg.velocityUpdateMode = src.velocityUpdateMode;
		trg.volume = src.volume;
	}
}
