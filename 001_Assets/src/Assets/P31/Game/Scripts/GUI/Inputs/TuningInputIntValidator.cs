using UnityEngine;

/// <summary>
/// Validates every single char on keypress to input digit chars only
/// Hook on UI Input.validator method
/// </summary>
/// Usage @see UITuning.cs
[RequireComponent(typeof (UIInput))]
public class TuningInputIntValidator : MonoBehaviour
{
	void Start()
	{
		GetComponent<UIInput>().validator = Validate;
	}

	char Validate(string text, char ch)
	{
		if (ch >= '0' && ch <= '9')
		{
			return ch;
		}
		return (char) 0;
	}
}
