/*
 * Shows the profile's funds after a prefix on the attached UILabel, updating the text only when
 * the value changes, and shows dashes while no profile exists.
 */
using UnityEngine;
using EVTELIX;

[RequireComponent(typeof(UILabel))]
public class ScreenFundsLabel : MonoBehaviour
{
    [Inject]
    private Settings _settings;

	public string prefix = string.Empty;

    private UILabel _label;
    
    private int _cachedFunds = -1;

	private void Awake()
	{
		DependencyInjector.Inject(this);
		_label = GetComponent<UILabel>();
	}

	private void Update()
	{
		if (_settings.Profile == null)
		{
			_label.text = prefix + "---";
			// Resetting the cache lets a returning profile's funds replace the dashes, unless
			// those funds equal -1.
			_cachedFunds = -1;
			return;
		}

		if (_cachedFunds != _settings.Profile.Funds)
		{
			_cachedFunds = _settings.Profile.Funds;
			_label.text = prefix + _cachedFunds;
		}
	}
}
