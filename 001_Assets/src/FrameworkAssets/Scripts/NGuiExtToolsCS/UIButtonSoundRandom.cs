using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attaching this script to a button game object will make it automatically play an audio
/// clip when the button gets clicked.
/// </summary>
public class UIButtonSoundRandom : MonoBehaviour 
{
	/// <summary>
	/// The message that will trigger the sound effect.
	/// </summary>
	/// <value>
	/// OnPress - Play a sound when the mouse clicks on the object. OnHover - Play a sound when the mouse hovers over the object. OnClick - Play a sound when the mouse button is released if the mouse is still over the object.
	/// </value>
	public Trigger trigger = Trigger.OnPress;

    public List<AudioClip> audioClips;
	
	/// <summary>
	/// Volume to use when playing the clip.
	/// </summary>
	/// <value>
	/// Volume ranging from 0.0f to 1.0f
	/// </value>
	public float volume = 1.0f;
	
	/// <summary>
	/// Pitch to use when playing the clip.
	/// </summary>
	public float pitch = 1.0f;
	
	/// <summary>
	/// Available message triggers.
	/// </summary>
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnActivate, OnDeactivate, OnEnable, OnDisable, }
	
	
	/// <summary>
	/// Event handle for all mouse over events.
	/// </summary>
	void OnHover (bool isOver)
	{
		if (enabled == true)
        {
			if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
            {
                AudioTools.PlayRandomSound(audioClips, volume, pitch);
            }
		}
	}
	
	
	/// <summary>
	/// Event handle for all mouse click events.
	/// </summary>
	void OnPress (bool isPressed)
	{
		if (enabled == true)
        {
			if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
            {
                AudioTools.PlayRandomSound(audioClips, volume, pitch);
            }
		}
	}
	
	
	/// <summary>
	/// Event handle for "on mouse click" events only.
	/// </summary>
	void OnClick () 
	{
		if (enabled == true && trigger == Trigger.OnClick)
        {
            AudioTools.PlayRandomSound(audioClips, volume, pitch);
        }
	}


	/// <summary>
	/// Event handle for all activation events.
	/// </summary>
	void OnActivate (bool isActive)
	{
		if (enabled == true)
        {
			if ((isActive && trigger == Trigger.OnActivate) || (!isActive && trigger == Trigger.OnDeactivate))
            {
                AudioTools.PlayRandomSound(audioClips, volume, pitch);
            }
		}
	}


	/// <summary>
	/// Event handle for all enable events.
	/// </summary>
	void OnEnable ()
	{
        if (trigger == Trigger.OnEnable)
        {
            AudioTools.PlayRandomSound(audioClips, volume, pitch);
        }
	}
	

	/// <summary>
	/// Event handle for all disable events.
	/// </summary>
	void OnDisable ()
	{
		if (trigger == Trigger.OnDisable)
        {
            AudioTools.PlayRandomSound(audioClips, volume, pitch);
        }
	}
}
