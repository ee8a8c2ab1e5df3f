/*
 * Settings screen that copies the stored options into its checkboxes at start and writes each
 * checkbox back when its handler fires. Metric and imperial work as a pair: choosing one sets the
 * flag and unchecks the other. The subscription checkbox follows the profile and is enabled only
 * with a confirmed email. Toggling it sends the new state to the player manager, and both success
 * and failure are ignored.
 */
using UnityEngine;

public class SettingsScreenController : MonoBehaviour {
	[Inject] private EVTELIX.Settings _settings;
	[Inject] private PlayerManager _playerManager;
	[Inject] private SocialAchievementsHelper _socialAchievementsHelper;
	
	[SerializeField] private UIAnimatedCheckbox soundCheckbox;
	[SerializeField] private UIAnimatedCheckbox musicCheckbox;
	[SerializeField] private UIAnimatedCheckbox metricButton;
	[SerializeField] private UIAnimatedCheckbox imperialButton;
	[SerializeField] private UIAnimatedCheckbox vibrationCheckbox;
	[SerializeField] private UIAnimatedCheckbox stereoscopicCheckbox;
	[SerializeField] private UIAnimatedCheckbox gyroscopeCheckbox;
	[SerializeField] private UIAnimatedCheckbox SubscribeCheckbox;
    [SerializeField] private UILabel version;
    [SerializeField] private GameObject ButtonResetGameCenterAchievements;

	void Start() {
		// Injection has to come first, because DisableIneffectiveOptions reads the injected
		// settings.
		DependencyInjector.Inject(this);
		
		ButtonResetGameCenterAchievements.SetActive(false);
		soundCheckbox.isChecked = Options.IsSoundEnabled;
		musicCheckbox.isChecked = Options.IsMusicEnabled;
		metricButton.isChecked = Options.IsMetric;
		imperialButton.isChecked = !Options.IsMetric;
		stereoscopicCheckbox.isChecked = Options.IsStereoscopic;
		vibrationCheckbox.isChecked = Options.IsHapticsEnabled;
		gyroscopeCheckbox.isChecked = Options.IsGyroscopeEnabled;
	    version.text = BundleManager.GetVersion();
		DisableIneffectiveOptions();
	}

	void DisableIneffectiveOptions() {
		if (_settings.Profile.HaveConfirmedEmail) {
			SubscribeCheckbox.GetComponent<UIButtonAnimatedDisabler>().SetEnabled(true);
			SubscribeCheckbox.SetCheckedForce(_settings.Profile.Subscribed);
		} else {
			SubscribeCheckbox.SetCheckedForce(false);
        	SubscribeCheckbox.GetComponent<UIButtonAnimatedDisabler>().SetEnabled(false);
		}

        // Outside debug builds the stereoscopic option is forced off and its checkbox hidden,
        // overriding the value set in Start.
        if (!Debug.isDebugBuild) {
            Options.IsStereoscopic = false;
            stereoscopicCheckbox.gameObject.SetActive(false);
        }
        
        // On iPhone players the vibration checkbox is hidden, but the stored haptics option is
        // left as it was.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            vibrationCheckbox.gameObject.SetActive(false);
        }
	}
	
	void SetImperial() {
		Options.IsMetric = false;
		metricButton.isChecked = false;		
	}

	void SetMetric() {
		Options.IsMetric = true;
		imperialButton.isChecked = false;
	}

	void SetSoundEnabled() {
		Options.IsSoundEnabled = soundCheckbox.isChecked;
	}

	void SetMusicEnabled() {
		Options.IsMusicEnabled = musicCheckbox.isChecked;
	}

	void SetStereoscopic() {
		Options.IsStereoscopic = stereoscopicCheckbox.isChecked;
	}

	void SetVibration() {
		Options.IsHapticsEnabled = vibrationCheckbox.isChecked;
	}

	void SetGyroscope() {
		Options.IsGyroscopeEnabled = gyroscopeCheckbox.isChecked;
	}

	void OnSubscribeChanged()
	{
		_playerManager.ChangeSubscription(SubscribeCheckbox.isChecked, 
		                                  () => {}, 
		                                  () => {});
	}

	void OnResetGameCenterAchievementsPressed()
	{
	}
}
