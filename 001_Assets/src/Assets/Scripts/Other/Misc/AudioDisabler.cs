/*
 * Mutes every child AudioSource once at Start when Options has sound disabled. Later option
 * changes are not applied.
 */
using UnityEngine;
public class AudioDisabler : MonoBehaviour
{
	private void Start()
	{
		if (!Options.IsSoundEnabled)
		{
			AudioSource[] componentsInChildren = GetComponentsInChildren<AudioSource>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				AudioSource audioSource = componentsInChildren[i];
				audioSource.mute = true;
			}
		}
	}
}
