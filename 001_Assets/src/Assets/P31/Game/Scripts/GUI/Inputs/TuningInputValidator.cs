using UnityEngine;

/// <summary>
/// Validates every single char on keypress to input decimal in midman of ',' or '.' chars
/// Hook on UI Input.validator method
/// </summary>
/// Usage @see UITuning.cs
[RequireComponent(typeof (UIInput))]
public class TuningInputValidator : MonoBehaviour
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
		if (ch == '-' && text.Length == 0)
		{
			return ch;
		}
		if (ch == '.' && !text.Contains(".") && !text.Contains(","))
		{
			return ch;
		}
		if (ch == ',' && !text.Contains(".") && !text.Contains(","))
		{
			return ch;
		}
		return (char) 0;
	}
}
