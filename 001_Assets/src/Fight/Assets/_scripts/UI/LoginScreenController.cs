/*
 * Validates the typed username and password, then hands them to playerManager for a normal login,
 * a Facebook login or a password recovery request. Both logins show a loading screen and pass
 * OpenMainMenu as the success callback and OnFailure as the failure callback. OpenMainMenu hides
 * the loading screen, sets the analytics user id and switches to the main menu. The injected
 * fields are filled in Start, so the handlers need Start to have run first.
 */
using System.Text.RegularExpressions;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class LoginScreenController : MonoBehaviour
{
	[Inject]
	private UIAssetManager assetManager;

	[Inject]
	private PlayerManager playerManager;

	[Inject]
	private EVTELIX.Settings settings;

	[Inject]
	private FlurryAnalytics flurryAnalytics;

	[SerializeField]
	private UILabel username;

	[SerializeField]
	private UILabel password;

	private void Start()
	{
		// Fills the [Inject] fields; a handler called before this would find them null.
		DependencyInjector.Inject(this);
	}

	private void OpenMainMenu()
	{
		UIScreenStaticManager.HideLoadingScreen();
		flurryAnalytics.SetUserId(settings.Profile.Id.ToString());
		UIScreenStaticManager.ChangeScreen(gameObject, assetManager.GetPrefab("Screen-MainMenu"));
	}

	private void PassRecover()
	{
		// Usernames must be 3 to 20 characters inclusive, so a length of 2 alerts too short and 21
		// alerts too big.
		if (username.text.Length >= 3 && username.text.Length <= 20)
		{
			if (Regex.IsMatch(username.text, networkConstants.PATTERN_PLAYER_NAME, RegexOptions.Singleline))
			{
				playerManager.PassRecovery(username.text, RecoverySucces);
				return;
			}
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginInvalidCharacters"));
		}
		else if (username.text.Length < 3)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginTooShort"));
		}
		else if (username.text.Length > 20)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginTooBig"));
		}
	}

	private void RecoverySucces(bool emailSent)
	{
		// The callback's flag chooses between the success and failure recovery messages.
		string text = ((!emailSent) ? Localization.instance.Get("passRecoverySentBad") : Localization.instance.Get("passRecoverySentGood"));
		UIScreenStaticManager.Alert(text);
	}

	private void LoginFacebook()
	{
		// The loading screen stays up until OpenMainMenu or OnFailure hides it.
		UIScreenStaticManager.ShowLoadingScreen(null);
		playerManager.LoginFacebook(OpenMainMenu, OnFailure);
	}

	private void Login()
	{
		// The username is checked before the password and only the first failing rule is alerted,
		// so "ab" with an empty password only reports the short username.
		if (username.text.Length >= 3 && username.text.Length <= 20 && password.text.Length >= 3 && password.text.Length <= 30)
		{
			if (Regex.IsMatch(username.text, networkConstants.PATTERN_PLAYER_NAME, RegexOptions.Singleline))
			{
				UIScreenStaticManager.ShowLoadingScreen(null);
				playerManager.Login(username.text, password.text, OpenMainMenu, OnFailure);
				return;
			}
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginInvalidCharacters"));
		}
		else if (username.text.Length < 3)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginTooShort"));
		}
		else if (username.text.Length > 20)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginTooBig"));
		}
		else if (password.text.Length < 3)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("labelPasswordTooShort"));
		}
		else if (password.text.Length > 30)
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("labelPasswordTooBig"));
		}
	}

	private void OnFailure()
	{
		UIScreenStaticManager.HideLoadingScreen();
	}
}
