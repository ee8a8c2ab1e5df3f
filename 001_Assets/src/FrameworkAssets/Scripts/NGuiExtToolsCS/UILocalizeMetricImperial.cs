using UnityEngine;

/// <summary>
/// Localization component. Attach to widgets that need to be localized. E.g. labels, sprites, etc.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UILocalizeMetricImperial : MonoBehaviour
{
    [SerializeField]
    private string keyMetric;

    [SerializeField]
    private string keyImperial;
	
	private string _language;
	
	private bool _started;
	
	private UILabel _label;
	
	private void OnLocalize(Localization loc)
	{
		if (_language != loc.currentLanguage) Localize();
	}

	/// <summary>
	/// If the object is active, start the localization listener and force an update.
	/// </summary>

	private void OnEnable ()
	{
		if (_started && Localization.instance != null) Localize();
	}

	private UILabel Label
	{
		get
		{
			if (_label == null)
			{
				_label = GetComponent<UILabel>();
			}
			
			return _label;
		}
	}
	

	/// <summary>
	/// Localize the widget on start.
	/// </summary>

	private void Start ()
	{
		_started = true;
		if (Localization.instance != null) Localize();
	}

	/// <summary>
	/// Force-localize the widget.
	/// </summary>

	public void Localize ()
	{
		Localization loc = Localization.instance;

        string str = Options.IsMetric ? this.keyMetric : this.keyImperial;
		
		// If no localization key has been specified, use the label's text as the key
		if (string.IsNullOrEmpty(_language) && string.IsNullOrEmpty(str) && this.Label != null)
        {
			str = this.Label.text;
		}
		
		// If we still don't have a key, leave the value as blank
		string value = string.IsNullOrEmpty(str) ? string.Empty : loc.Get(str);
		
		if (this.Label != null)
		{
            UIInput inp = NGUITools.FindInParents<UIInput>(Label.gameObject);

            if (inp != null && inp.label == this.Label)
            {
                inp.defaultText = value;
            }
            else
            {
                this.Label.text = value;
            }
		}

		_language = loc.currentLanguage;
	}
}
