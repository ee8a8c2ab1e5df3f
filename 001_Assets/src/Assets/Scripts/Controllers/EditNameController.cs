/*
 * Checks a new username and sends it through the player manager. Names containing "player" in any
 * letter case are refused, and an unchanged name counts as success with no request. Any other name
 * must be 3 to 20 characters long and match the shared player-name pattern.
 */
using System.Text.RegularExpressions;

public class EditNameController : AbstractEditProfileController {
	
	[UnityEngine.SerializeField] private UILabel username;

	private void ChangeUsername() {
		// ToLower makes the check ignore case, so "MyPlayer1" is refused.
		var badUsername = username.text.ToLower().Contains ("player");
		if (badUsername) {
			UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginInvalidCharacters"));
			return;
		}

		if (username.text.Equals(Settings.Profile.Username)) {
			ChangeSuccess();
			return;
		}

		if (username.text.Length >= 3 && username.text.Length <= 20) {
			var isValidUserName = Regex.IsMatch(username.text, EVTELIX.Network.Thrift.Model.networkConstants.PATTERN_PLAYER_NAME, RegexOptions.Singleline);
			if (isValidUserName) {
				UIScreenStaticManager.ShowLoadingScreen();
				
				this.PlayerManager.ChangeUsername(username.text, ChangeSuccess, ChangeError);
			} else {
				UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginInvalidCharacters"));
			}
		} else {
			if (username.text.Length < 3) {
				UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginTooShort"));
			} else if (username.text.Length > 20) {
				UIScreenStaticManager.Alert(Localization.instance.Get("labelLoginTooBig"));
			}
		}
	}
}
