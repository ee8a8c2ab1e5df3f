using UnityEngine;

/// <summary>
/// Attaching this script to a button game object will make it automatically play an audio
/// clip when the button gets clicked.
/// </summary>
public class UICheckboxSound : MonoBehaviour
{
	/// <summary>
	/// The sound to play when button is on state toggles.
	/// </summary>
	public AudioClip audioClipOn;
	/// <summary>
	/// The sound to play when button is off state toggles.
	/// </summary>
	public AudioClip audioClipOff;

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
	/// Event handle for all mouse press events.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (!enabled ||
			!isPressed)
		{
			return;
		}

		bool isChecked = true;

		UIAnimatedCheckbox animatedCheckbox = gameObject.GetComponent<UIAnimatedCheckbox>();
		if (animatedCheckbox)
		{
			isChecked = !(animatedCheckbox as UIAnimatedCheckbox).isChecked;
		}
		else
		{
			UICheckbox defaultCheckbox = gameObject.GetComponent<UICheckbox>();
			if (defaultCheckbox)
			{
				isChecked = (defaultCheckbox as UICheckbox).isChecked;
			}
		}

		if (isChecked)
		{
			NGUITools.PlaySound(audioClipOn, volume, pitch);
		}
		else
		{
			NGUITools.PlaySound(audioClipOff, volume, pitch);
		}
	}
}
