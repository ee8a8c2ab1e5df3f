/*
 * Animates a child label as LOADING followed by zero to three dots, stepping every 0.1 seconds and
 * wrapping back to no dots.
 */
using UnityEngine;

public class UILoadingTextChanger : MonoBehaviour
{
    private static float _timeCap = 0.1f;

    private UILabel _label;
    
    private string[] _texts = { string.Empty, ".", "..", "..." };
    private int _textIndex = 0;

    private float _time = 0;

    private void Awake()
    {
        _label = GetComponentInChildren<UILabel>();
        _label.text = "LOADING" + _texts[ _textIndex ];
    }

    private void Update()
    {
        _time += Time.deltaTime;

        if ( _time >= _timeCap )
        {
            // Subtracting keeps the leftover time, so a 0.25 s frame advances one step and carries
            // 0.15 s into the next.
            _time -= _timeCap;

            _textIndex++;
			if ( _textIndex >= _texts.Length )
            {
                _textIndex = 0;
            }

            _label.text = "LOADING" + _texts[ _textIndex ];
        }
    }
}
