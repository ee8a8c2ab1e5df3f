/*
 * Base for the profile-editing screens: Start injects what subclasses read, a successful change
 * returns to "Screen-Profile", and a failed one only hides the loading screen.
 */
using UnityEngine;

public abstract class AbstractEditProfileController : MonoBehaviour {

	[Inject] private EVTELIX.Settings settings;
	[Inject] private PlayerManager playerManager;

	protected EVTELIX.Settings Settings { get { return settings; } }
	protected PlayerManager PlayerManager { get { return playerManager; } }

	/// <summary>
	/// An override must call base.Start, or Settings and PlayerManager stay unset.
	/// </summary>
	protected virtual void Start() {
		DependencyInjector.Inject(this);
	}

	protected virtual void ChangeSuccess() {
		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-Profile", true);
	}

	protected void ChangeError() {
		UIScreenStaticManager.HideLoadingScreen();
	}
}
