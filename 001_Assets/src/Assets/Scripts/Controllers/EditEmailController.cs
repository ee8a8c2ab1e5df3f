/*
 * Checks a new email address typed twice and, if it matches the shared player-email pattern and
 * differs from the profile's current address, asks the player manager to change it, passing the
 * subscribe checkbox state; success and failure go to the inherited change handlers.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class EditEmailController : AbstractEditProfileController {
	
	[SerializeField] private UILabel newEmail;
	[SerializeField] private UILabel confirmEmail;
	[SerializeField] private UIAnimatedCheckbox subscribeCheckbox;

	private void ChangeEmail() {
		if (newEmail.text == confirmEmail.text) {
			// An unchanged address sends no request: the base handler is called directly, so the
			// override below is skipped.
			if (newEmail.text.Equals(Settings.Profile.Email)) {
				base.ChangeSuccess();
				UIScreenStaticManager.Alert(Localization.instance.Get("emailAreadySent"));
				return;
			}
			
			if (Regex.IsMatch(newEmail.text, EVTELIX.Network.Thrift.Model.networkConstants.PATTERN_PLAYER_EMAIL, RegexOptions.Singleline)) {
				this.PlayerManager.ChangeEmail(newEmail.text, subscribeCheckbox.isChecked, ChangeSuccess, ChangeError);
			} else {
				UIScreenStaticManager.Alert(Localization.instance.Get("UPDATE_PROFILE_EMAIL_INVALID"));
			}
		} else {
			UIScreenStaticManager.Alert(Localization.instance.Get("errorConfirmEmail"));
		}
	}
	
	/// <summary>
	/// This override is also the success callback of the change request. It shows the loading
	/// screen and the confirmation-sent alert, then runs the inherited handling.
	/// </summary>
	protected override void ChangeSuccess() {
		UIScreenStaticManager.ShowLoadingScreen();
		UIScreenStaticManager.Alert(Localization.instance.Get("emailConfirmSent"));
		
		base.ChangeSuccess();
	}

	private void OnSubscribeChanged() {
		
	}
}
