/*
 * Runs the change-password form. It checks the old password locally against the stored hash, then
 * that the confirmation matches, then the length rule, and only then sends the request, with
 * success and error going to the inherited handlers. If the profile has no password yet, the
 * old-password row is hidden at start and the old-password check is skipped. In that case null is
 * sent as the old password.
 */
using System;
using System.Linq;
using UnityEngine;

public class EditPasswordController : AbstractEditProfileController {

	[SerializeField] private GameObject oldPasswordField;
	[SerializeField] private GameObject oldPasswordLabel;
	[SerializeField] private GameObject newPasswordField;
	[SerializeField] private GameObject newPasswordLabel;
	[SerializeField] private GameObject confirmPasswordField;
	[SerializeField] private GameObject confirmPasswordLabel;
	[SerializeField] private UILabel oldPassword;
	[SerializeField] private UILabel newPassword;
	[SerializeField] private UILabel confirmPassword;

	protected override void Start() {
		base.Start();
		
		HideOldPasswordFieldIfPasswordNotSet();
	}

	private void HideOldPasswordFieldIfPasswordNotSet() {
		if (oldPasswordField == null) return;
		if (Settings.Profile.PasswordSet) return;
		
		oldPasswordField.SetActive(false);
		oldPasswordLabel.SetActive(false);
		
		// Each of the four remaining fields and labels moves up by the same 100 local units, so
		// their positions relative to each other stay the same.
		newPasswordField.transform.localPosition += 100f * Vector3.up;
		newPasswordLabel.transform.localPosition += 100f * Vector3.up;
		
		confirmPasswordField.transform.localPosition += 100f * Vector3.up;
		confirmPasswordLabel.transform.localPosition += 100f * Vector3.up;
	}

	private void ChangePassword() {
		try {
			if (!CheckOldPassword ()) {
				return;
			}
			
			if (!CheckConfirmPassword ()) {
				return;
			}
			
			if (!CheckPasswordRestrictions ()) {
				return;
			}

			UIScreenStaticManager.ShowLoadingScreen();
			
			var oldPasswordStr = Settings.Profile.PasswordSet ? oldPassword.text : null;
			this.PlayerManager.ChangePassword(newPassword.text, oldPasswordStr, ChangeSuccess, ChangeError);
		} catch (Exception e) {
			UIScreenStaticManager.Alert(Localization.instance.Get(e.Message));
		}
	}

	private bool CheckConfirmPassword() {
		bool arePasswordFieldsEqual = newPassword.text == confirmPassword.text;
		if (!arePasswordFieldsEqual) {
			UIScreenStaticManager.Alert(Localization.instance.Get("errorConfirmPassword"));
			return false;
		}
		return true;
	}

	private bool CheckOldPassword() {
		if (!Settings.Profile.PasswordSet)
			return true;
		
		// The typed password is hashed, then rehashed with the profile id. The result is compared
		// element by element with the stored hash, and no request is made.
		var oldPasswordHash = EVTELIX.Util.Password.HashPassword(oldPassword.text);
		var oldPasswordShash = EVTELIX.Util.Password.RehashPassword(oldPasswordHash, Settings.Profile.Id);
		var isOldPasswordCorrect = oldPasswordShash.SequenceEqual(Settings.Profile.PasswordHash);
		if (!isOldPasswordCorrect) {
			UIScreenStaticManager.Alert(Localization.instance.Get("errorIncorrectPassword"));
		}
		
		return isOldPasswordCorrect;
	}

	private bool CheckPasswordRestrictions() {
		// Lengths from 3 to 20 inclusive pass. For example, 2 characters gives the too-short alert
		// and 21 gives the too-big one.
		if (newPassword.text.Length < 3 || newPassword.text.Length > 20) {
			if (newPassword.text.Length < 3) {
				UIScreenStaticManager.Alert(Localization.instance.Get("labelPasswordTooShort"));
			} else if (newPassword.text.Length > 20) {
				UIScreenStaticManager.Alert(Localization.instance.Get("labelPasswordTooBig"));
			}
			return false;
		}
		return true;
	}
}
