/*
 * Plays one of its clips at the set volume, either by index, ignoring out-of-range or null
 * entries, or at random through AudioTools.
 */
using System.Collections.Generic;
using UnityEngine;
public class AnimationSoundEvent : MonoBehaviour
{
	public float volume = 1f;
	public List<AudioClip> audioClips = new List<AudioClip>();
	public void Play(int clipNumber)
	{
		if (clipNumber >= 0 && clipNumber < audioClips.Count && audioClips[clipNumber] != null)
		{
			NGUITools.PlaySound(audioClips[clipNumber], volume);
		}
	}
	public void PlayRandom()
	{
		AudioTools.PlayRandomSound(audioClips, volume);
	}
}
