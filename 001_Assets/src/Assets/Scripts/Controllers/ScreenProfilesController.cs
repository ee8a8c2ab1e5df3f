/*
 * Runs a profile management screen. On start it makes sure a current profile is selected, logging
 * it in and syncing it if needed, then builds a list of profile entries padded with empty slots
 * and fills the name, password, email and car displays. Button handlers share the
 * someButtonPressed field, which is set when a button's animation starts; each handler acts only
 * when that stored name matches its own button. Switching profiles shows the loading screen,
 * replaces settings.Profile, clears career transients, then logs in and syncs before hiding the
 * loading screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScreenProfilesController : MonoBehaviour {
	[Inject] private EVTELIX.Settings settings;
	[Inject] private PlayerManager playerManager;
	[Inject] private UIAssetManager uiAssetManager;
	[Inject] private CareerManager careerManager;
	
	[SerializeField] private Transform profilesListTransform;
	[SerializeField] private UILabel labelProfileName;
	[SerializeField] private UILabel labelProfilePassword;
	[SerializeField] private UILabel labelProfileEmail;
	[SerializeField] private ButtonHighlighter nameHighlighter;
	[SerializeField] private ButtonHighlighter passHighlighter;
	[SerializeField] private ButtonHighlighter mailHighlighter;
    [SerializeField] private GameObject emailButton;
	[SerializeField] private GameObject emailBackground;
	[SerializeField] private GameObject emailNotConfirmed;
	[SerializeField] private UIButtonAnimatedDisabler addButtonDisabler;
	[SerializeField] private UIButtonAnimatedDisabler removeButtonDisabler;
	[SerializeField] private UIButtonAnimatedDisabler facebookButtonDisabler;
	[SerializeField] private UILabel labelFacebookButton;
	[SerializeField] private UIButtonAnimationColorScaleList[] buttons;

	/// <summary>
	/// Set by DisableNavigationButtons and read by InitList, so it affects only list rows built
	/// after it is set.
	/// </summary>
	private bool navigationDisabled;
	/// <summary>
	/// Holds the GameObject name of the button whose animation last started; starting empty means
	/// no handler acts before any button animates.
	/// </summary>
	private string someButtonPressed = string.Empty;

	private void Start() {
		DependencyInjector.Inject(this);
		
		// If there is no current profile, the first one in the dictionary is selected, or id 0
		// when the dictionary is empty; SelectProfile invokes Init as its callback on success, on
		// login error and on early return.
		if (settings.Profile == null) {
			var profile = settings.Profiles.Values.FirstOrDefault();
			SelectProfile(profile != null ? profile.Id : 0, Init);
		} else {
			Init();
		}
	}

	private void Init() {
		foreach (var btn in buttons) {
			btn.OnAnimationStarted = buttonGO => {
				someButtonPressed = buttonGO.name;
			};
		}
		UpdateFacebookButtonLabel();

		// A profile with an email that is not yet confirmed is synced first, so InitEnd builds the
		// screen from the synced profile state.
		if (!string.IsNullOrEmpty(settings.Profile.Email) && !settings.Profile.EmailConfirmed) {
			playerManager.SyncProfile(settings.Profile, InitEnd);
		} else {
			InitEnd();
		}
	}

	private void InitEnd() {
		InitList();
		ShowProfileParameters();
		UIScreenStaticManager.HideLoadingScreen();
	}

	public void DisableNavigationButtons() {
		// Turns off back, remove, add, Facebook and the child named Button-Map; the list rows are
		// handled in InitList through navigationDisabled.
		GetComponent<UIScreen>().backButton.GetComponent<UIButtonAnimatedDisabler>().SetEnabled(false);
		removeButtonDisabler.SetEnabled (false);
		addButtonDisabler.SetEnabled (false);
		facebookButtonDisabler.SetEnabled (false);
		var btn = gameObject.GetFirstChildByName("Button-Map");
		btn.GetComponent<UIButtonAnimatedDisabler>().SetEnabled(false);

		navigationDisabled = true;
	}

	public void HighlightChangeNameButton() {
		nameHighlighter.HighlightingEnabled = true;
	}

	public void HightlightChangePassButton() {
		passHighlighter.HighlightingEnabled = true;
	}
	
	/// <summary>
	/// Always builds at least four rows, 200 units apart, starting at y = 300. For example, with
	/// two profiles, rows at 300 and 100 are real entries and rows at -100 and -300 are empty
	/// placeholders.
	/// </summary>
	private void InitList() {
		var playerPrefab = uiAssetManager.GetPrefab("Element-Profile");
		var emptyPlayerPrefab = uiAssetManager.GetPrefab("Element-Profile-Empty");
		var pos = new Vector3(0, 300, 0);
		// The keys are treated as usernames elsewhere, as OnRemoveConfirmOk removes entries by
		// Username.
		List<string> profileNames = settings.Profiles.Keys.ToList ();

		for (var i = 0; i < Mathf.Max(4, profileNames.Count); i++) {
			GameObject element;
			if (i < profileNames.Count) {
				element = playerPrefab.Instantiate(profilesListTransform);
				element.transform.localPosition = pos;
				var scrollElement = element.GetComponent<ScreenProfileElement>();
				scrollElement.Init(this, settings.Profiles[profileNames[i]].Username, settings.Profiles[profileNames[i]].Id);
				// The current profile is marked by Id, not by key.
				scrollElement.SetMarkCurrent(settings.Profiles[profileNames[i]].Id == settings.Profile.Id);
			} else {
				element = emptyPlayerPrefab.Instantiate(profilesListTransform);
				element.transform.localPosition = pos;
			}

			if (navigationDisabled) {
				element.collider.enabled = false;
			}
			
			pos.y -= 200f;
		}
	}

	private void ClearList() {
		// Destroy is deferred until the end of the frame, so the old rows still exist briefly when
		// InitList adds new ones right after this call.
		foreach (Transform childTransform in profilesListTransform) {
			Destroy(childTransform.gameObject);
		}
	}

	private void ShowProfileParameters() {
		if (labelProfileName != null) {
			labelProfileName.text = settings.Profile.Username;
		}
		
		if (labelProfilePassword != null) {
			if (settings.Profile.PasswordSet) {
				labelProfilePassword.text = "******";
				labelProfilePassword.color = Color.white;
			} else {
				labelProfilePassword.text = Localization.instance.Get("labelPasswordHint");	
				labelProfilePassword.color = Color.gray;
			}
		}
		
		// Becomes false when another profile has the same email and has confirmed it. In that case
		// the email label shows the hint and the not-confirmed marker is hidden. For example, if
		// current profile A and profile B share an email that B confirmed, A shows the hint.
		bool noDublicates = true;
		foreach(var profile in settings.Profiles) {
			if(profile.Value.Id == settings.Profile.Id) {
				continue;
			}
			
			if (profile.Value.Email == settings.Profile.Email && 
				profile.Value.EmailConfirmed) {
				noDublicates = false;
				break;
			}
		}
		
		if (labelProfileEmail != null) {
			if (noDublicates && !string.IsNullOrEmpty(settings.Profile.Email)) {
				labelProfileEmail.text = settings.Profile.Email;
				labelProfileEmail.color = Color.white;
			} else {
				labelProfileEmail.text = Localization.instance.Get("labelEmailHint");
				labelProfileEmail.color = Color.gray;
			}
		}

		bool emailConfirmationNeeded =
			!settings.Profile.EmailConfirmed &&
			!string.IsNullOrEmpty(settings.Profile.Email) &&
			noDublicates;

		// The button and background depend only on EmailConfirmed, while the warning also needs a
		// non-empty, non-duplicate email.
		emailButton.SetActive(!settings.Profile.EmailConfirmed);
		emailBackground.SetActive(!settings.Profile.EmailConfirmed);
		emailNotConfirmed.SetActive(emailConfirmationNeeded);
		
		
		var playerCar = gameObject.GetComponentInChildren<ScreenPlayerCurrentCarInfo>();
		if (playerCar != null) {
			playerCar.Sync(settings.Profile.PlayerCars.CurrentCar);
		}
	}

	public void SelectProfile(long profileID, Action callback = null) {
		var profile = settings.GetProfile(profileID);
		// Returns at once, still running the callback, when the id is unknown or when a switch
		// seems to be in progress (loading screen visible while a profile is already set).
		if (profile == null || (UIScreenStaticManager.IsLoadingScreenVisible() && settings.Profile != null)) {
			if (callback != null) callback();
			return;
		}

		UIScreenStaticManager.ShowLoadingScreen();

		// The profile is assigned before login because LoginCurrentProfile and OnProfileLogged
		// work on settings.Profile.
		settings.Profile = profile;
		careerManager.ClearTransients();
		
		playerManager.LoginCurrentProfile(skipped => OnProfileLogged(callback),
		                                  () => OnProfileLoginError(callback));
	}

	private void OnProfileLogged(Action callback) {
		// Only the labels are refreshed here; the list rows and their current-profile marks are
		// not rebuilt.
		playerManager.SyncProfile(settings.Profile, () => {
			UIScreenStaticManager.HideLoadingScreen();
			
			ShowProfileParameters();
			if (callback != null) callback();
		});
	}
	
	private void OnProfileLoginError(Action callback) {
		if (callback != null) 
			callback();
	}

	private void AddProfile() {
		if (!someButtonPressed.Equals("Button-AddProfile")) return;

		// Clearing the current profile before leaving means the add-profile screen starts with no
		// profile selected.
		settings.Profile = null;
		careerManager.ClearTransients();
		
		UIScreenStaticManager.ChangeScreen(gameObject, uiAssetManager.GetPrefab("Screen-AddProfile"));
	}

	private void RemoveProfile() {
		if (!someButtonPressed.Equals("Button-Remove")) return;
		
		UIScreenStaticManager.Confirm(Localization.instance.Get("labelProfileRemoveConfirm"), 
		                              Localization.instance.Get("labelYes"), 
		                              Localization.instance.Get("labelNo"), 
		                              OnRemoveConfirmOk, null);
	}

	private void OnRemoveConfirmOk() {
		AchievementMessageController.AchievementsOrder = null;

		// Removes by username key, then falls back to the first remaining profile and persists the
		// change; if none remain, the Start scene is loaded.
		settings.Profiles.Remove(settings.Profile.Username);
		settings.Profile = settings.Profiles.Values.FirstOrDefault();
		careerManager.ClearTransients();
		settings.Persist();
		
		if (settings.Profile == null) {
			UIScreenStaticManager.LoadScene("Start");
		} else {
			ClearList();
			InitList();
			ShowProfileParameters();
		}
	}

	private void OnBackPressed() {
		if (!someButtonPressed.Equals("Button-Back")) return;

		UIScreenStaticManager.ChangeScreen(gameObject, uiAssetManager.GetPrefab("Screen-MainMenu"), true);
	}
	
	private void OnChangeNamePressed() {
		if (!someButtonPressed.Equals("Button-RenameProfile")) return;

		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-ProfileNameEditing");
	}

	private void OnChangePasswordPressed() {
		if (!someButtonPressed.Equals("Button-ChangePassword")) return;

		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-ProfilePasswordEditing");
	}

	private void OnChangeEmailPressed() {
		if (!someButtonPressed.Equals("Button-ChangeEmail")) return;

		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-ProfileEmailEditing");
	}

	private void OnTieWithFacebookPressed() {
		if (!someButtonPressed.Equals("Button-TieWithFacebook")) return;

		// The loading screen stays up until the connect or disconnect callback reaches
		// UpdateFacebookButtonLabel, which hides it.
		UIScreenStaticManager.ShowLoadingScreen();
		if (string.IsNullOrEmpty(settings.Profile.FacebookId)) {
			playerManager.ConnectFacebook(facebookId => { UpdateFacebookButtonLabel(); });
		} else {
			playerManager.DisconnectFacebook(UpdateFacebookButtonLabel);	
		}
	}

	private void UpdateFacebookButtonLabel() {
		UIScreenStaticManager.HideLoadingScreen();
		// The label offers to tie when FacebookId is empty and to untie otherwise.
		labelFacebookButton.text = Localization.instance.Get(string.IsNullOrEmpty(settings.Profile.FacebookId) ? "buttonTieWithFacebook" : "buttonUntieFromFacebook");
	}
}
