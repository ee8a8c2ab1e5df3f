using System.Linq;
using EVTELIX.Util;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The start, login, main menu and profile screens, offline and against the server stand-in.
	[TestFixture(false)]
	[TestFixture(true)]
	public class StartAndProfileScreenTests : ScreenFixture
	{
		public StartAndProfileScreenTests(bool online) : base(online) { }

		// Screen-Start, Screen-Login, Screen-MainMenu and the profile screens as their prefabs hold the controllers' widgets.
		void Build()
		{
			// Empty scene builders let level loads by name complete, so tests can wait on
			// Application.loadedLevelName: "Map" after registering, "Start" after removing the
			// last profile.
			Application.Scenes["Map"] = () => { };
			Application.Scenes["Start"] = () => { };
			var start = Prefab("Screen-Start");
			Fields(start.AddComponent<StartScreenController>(), "serialKey", Label(start, "Serial"));
			Prefab("Screen-MainMenu").AddComponent<ScreenMainMenuController>();
			foreach (var name in new[] { "Screen-Login", "Screen-SerialKeyInput" })
			{
				var p = Prefab(name);
				p.GetComponent<UIScreen>().backButton = Kit.Child(p, "Button-Back");
				// The change-screen component starts empty; GoToLoginThenLoginByNameAndPassword
				// expects the login screen to point it at Screen-Start.
				p.GetComponent<UIScreen>().backButton.AddComponent<UIButtonAnimatedChangeScreen>();
				Fields(p.AddComponent<LoginScreenController>(), "username", Label(p, "Name"), "password", Label(p, "Password"));
			}
			var profile = Prefab("Screen-Profile");
			var c = profile.AddComponent<ScreenProfilesController>();
			var buttons = new[] { "Button-AddProfile:AddProfile", "Button-Remove:RemoveProfile", "Button-TieWithFacebook:OnTieWithFacebookPressed",
				"Button-RenameProfile:OnChangeNamePressed", "Button-ChangePassword:OnChangePasswordPressed", "Button-ChangeEmail:OnChangeEmailPressed" }
				.Select(b => Button(profile, b.Split(':')[0], profile, b.Split(':')[1]).GetComponent<UIButtonAnimationColorScaleList>()).ToArray();
			var list = Kit.Child(profile, "List");
			list.AddComponent<UIPanel>();
			list.AddComponent<UIDraggablePanel>();
			Fields(c, "profilesListTransform", list.transform, "labelProfileName", Label(profile, "ProfileName"), "labelProfilePassword", Label(profile, "Password"),
				"labelProfileEmail", Label(profile, "Email"), "emailButton", Kit.Child(profile, "Email-Button"), "emailBackground", Kit.Child(profile, "Email-Bg"),
				"emailNotConfirmed", Kit.Child(profile, "Email-NotConfirmed"), "labelFacebookButton", Label(profile, "Facebook"), "buttons", buttons);
			var element = Engine.NewPrefab("Element-Profile");
			Fields(element.AddComponent<ScreenProfileElement>(), "background", Label(element, "Bg"), "border", Label(element, "Border"), "labelName", Label(element, "Name"),
				"textureFX", Kit.Widget<UITexture>(element, "FX"), "selectionMark", new UIWidget[0]);
			element.AddComponent<BoxCollider>();
			element.AddComponent<UIDragPanelContents>();
			prefabs.Add(element);
			prefabs.Add(Engine.NewPrefab("Element-Profile-Empty"));
			// prefabs[Count - 1] is Element-Profile-Empty, added just above.
			prefabs[prefabs.Count - 1].AddComponent<BoxCollider>();
			Prefab("Screen-AddProfile");
			// C# evaluates arguments left to right, so Prefab has already run when prefabs.Last()
			// is read. EditNameEmailAndPassword types into the "Name" child of
			// Screen-ProfileNameEditing.
			Fields(Prefab("Screen-ProfileNameEditing").AddComponent<EditNameController>(), "username", Label(prefabs.Last(), "Name"));
			var email = Prefab("Screen-ProfileEmailEditing");
			Fields(email.AddComponent<EditEmailController>(), "newEmail", Label(email, "New"), "confirmEmail", Label(email, "Confirm"), "subscribeCheckbox", Kit.Widget<UIAnimatedCheckbox>(email, "Subscribe"));
			var pass = Prefab("Screen-ProfilePasswordEditing");
			Fields(pass.AddComponent<EditPasswordController>(), "oldPassword", Label(pass, "Old"), "newPassword", Label(pass, "New"), "confirmPassword", Label(pass, "Confirm"));
			Load();
		}

		// A player as the server knows it (online: registered; offline: the offline profile); no profile when fresh.
		EVTELIX.Profile Player(bool fresh = false)
		{
			// Offline the stored profiles are kept: GoToLoginThenLoginByNameAndPassword logs back
			// in offline as the same player after this reset. Online they are cleared too.
			if (fresh) { Settings.Profile = null; if (online) Settings.Profiles.Clear(); return null; }
			// Online every call registers a new user.
			return online ? Register() : Settings.Profile;
		}

		/// <summary>
		/// Screen is checked for null first because the frame waits call this before the profile
		/// screen is back. Four children is the count ProfilesListSwitchAddAndRemove sees with two
		/// profiles listed.
		/// </summary>
		static bool ProfileListed() { return Screen("Screen-Profile") != null && Screen("Screen-Profile").gameObject.GetFirstChildByName("List").transform.childCount == 4; }

		void Type(GameObject screen, string label, string text) { screen.GetFirstChildByName(label).GetComponent<UILabel>().text = text; }

		[Test]
		public void NewPlayerRegistersAndGoesToTheMap()
		{
			if (!online) Assert.Ignore("offline mode always has a profile: the start screen continues");
			Build();
			Player(fresh: true);
			var start = Show("Screen-Start");
			Assert.IsTrue(Screen("Screen-Start").visible);
			Assert.IsNull(Screen("Screen-MainMenu"));
			Send(start, "Register");
			Frames(() => Application.loadedLevelName == "Map", "map");
			Assert.IsNotNull(Settings.Profile);
			if (online) Assert.AreEqual(Settings.Profile.Username, User(Settings.Profile).Profile.Username);
		}

		[Test]
		public void InviteKeyIsCheckedThenRegisters()
		{
			if (!online) Assert.Ignore("offline mode always has a profile: the start screen continues");
			Build();
			Player(fresh: true);
			var start = Show("Screen-Start");
			// "abc-def" is refused for its length and the second key for its characters. The third
			// key, four groups of five letters, is accepted.
			Type(start, "Serial", "abc-def");
			Send(start, "RegisterSerial");
			Assert.AreEqual(L("errorSerialTooShort"), Alert());
			Type(start, "Serial", "abcde-fghij-12345-xyz");
			Send(start, "RegisterSerial");
			Assert.AreEqual(L("errorSerialWrongCharacters"), Alert());
			Type(start, "Serial", "abcde-fghij-klmno-pqrst");
			Send(start, "RegisterSerial");
			// An accepted key opens the main menu, not the map as plain Register does.
			Frames(() => Screen("Screen-MainMenu") != null && Screen("Screen-MainMenu").visible, "main menu");
			Assert.IsNotNull(Settings.Profile);
		}

		[Test]
		public void ContinueOpensTheMainMenuWhoseBackAsksToQuit()
		{
			Build();
			Player();
			Show("Screen-Start");
			// A player with a profile goes from the start screen straight to the main menu, with
			// no frames waited.
			Assert.IsTrue(Screen("Screen-MainMenu").visible);
			Assert.IsNull(Screen("Screen-Start"));
			Send(Screen("Screen-MainMenu").gameObject, "OnScreenHardwareBackPressed");
			var confirm = Screen("Popup-AbstractConfirm").gameObject;
			Assert.AreEqual(L("labelQuitConfirm"), confirm.GetFirstChildByName("Message").GetComponent<UILabel>().text);
			Send(confirm, "OnOkPressed");
			Assert.IsTrue(Engine.QuitRequested);
		}

		[Test]
		public void GoToLoginThenLoginByNameAndPassword()
		{
			Build();
			var player = Player();
			bool set = false;
			// Login needs a password, so one is set and confirmed before the player is forgotten.
			// The failure callback fails the test.
			Get<PlayerManager>().ChangePassword("secret1", null, () => set = true, () => Assert.Fail("password"));
			Frames(() => set, "password set");
			string name = player.Username;
			Player(fresh: true);
			Send(Show("Screen-Start"), "GoToLogin");
			Assert.IsNull(Screen("Screen-Start"));
			var login = Screen("Screen-Login");
			Assert.AreEqual("Screen-Start", login.backButton.GetComponent<UIButtonAnimatedChangeScreen>().screenPrefab);
			Type(login.gameObject, "Name", name);
			// Online a wrong password is tried first and must leave no current profile; offline
			// only the right one is typed.
			Type(login.gameObject, "Password", online ? "wrong1" : "secret1");
			if (online)
			{
				Send(login.gameObject, "Login");
				Assert.AreEqual(L("AUTHENTICATION_ERROR"), Alert());
				Assert.IsNull(Settings.Profile);
				Type(login.gameObject, "Password", "secret1");
			}
			Send(login.gameObject, "Login");
			Frames(() => Screen("Screen-MainMenu") != null && Screen("Screen-MainMenu").visible, "main menu");
			Assert.AreEqual(player.Id, Settings.Profile.Id);
		}

		[Test]
		public void FacebookLoginRefusedAndPasswordRecovery()
		{
			Build();
			var player = Player();
			var login = Show("Screen-Login");
			Send(login, "LoginFacebook");
			Assert.AreEqual(L("facebookLoginFailed"), Alert());
			// A refused Facebook login must also take the loading screen down.
			Assert.IsFalse(UIScreenStaticManager.IsLoadingScreenVisible());
			Type(login, "Name", player.Username);
			Send(login, "PassRecover");
			Assert.AreEqual(L("passRecoverySentBad"), Alert());
		}

		[Test]
		public void ProfilesListSwitchAddAndRemove()
		{
			Build();
			var first = Player();
			// Online, Register makes the second user current. The object built here is therefore
			// replaced by Settings.Profile, so the AreSame check below compares against the
			// instance the settings hold. Offline it gets Id -2 and is stored under "Second".
			var second = new EVTELIX.Profile(Settings) { Id = online ? Register().Id : -2, Username = "Second" };
			if (!online) Settings.Profiles["Second"] = second;
			else second = Settings.Profile;
			// The first player is made current again, since online registration switched to the
			// second.
			Settings.Profile = first;
			var screen = Show("Screen-Profile");
			var rows = screen.GetComponentsInChildren<ScreenProfileElement>();
			CollectionAssert.AreEquivalent(new[] { first.Username, second.Username }, rows.Select(r => r.labelName.text));
			Assert.AreEqual(first.Username, screen.GetFirstChildByName("ProfileName").GetComponent<UILabel>().text);
			Assert.AreEqual(4, screen.GetFirstChildByName("List").transform.childCount);
			// Tapping another row switches the current profile; the name label follows some frames
			// later.
			rows.First(r => r.ID == second.Id).SendMessage("OnClick");
			Frames(() => screen.GetFirstChildByName("ProfileName").GetComponent<UILabel>().text == second.Username, "switched");
			Assert.AreSame(second, Settings.Profile);
			Press(screen, "Button-Remove");
			Send(Screen("Popup-AbstractConfirm").gameObject, "OnOkPressed");
			// Removing the current profile falls back to the remaining one.
			Assert.AreEqual(first, Settings.Profile);
			Assert.IsFalse(Settings.Profiles.ContainsKey(second.Username));
			Assert.AreEqual(first.Username, screen.GetFirstChildByName("ProfileName").GetComponent<UILabel>().text);
			Press(screen, "Button-AddProfile");
			// Adding a profile clears the current one before Screen-AddProfile opens.
			Assert.IsNull(Settings.Profile);
			Assert.IsNotNull(Screen("Screen-AddProfile"));
		}

		[Test]
		public void RemovingTheLastProfileGoesBackToStart()
		{
			Build();
			Player();
			// ToList copies the keys first, because removing from Settings.Profiles while
			// enumerating its Keys would throw. Afterwards only the current profile is left, so
			// the removal below takes the last one.
			Settings.Profiles.Keys.Where(k => k != Settings.Profile.Username).ToList().ForEach(k => Settings.Profiles.Remove(k));
			var screen = Show("Screen-Profile");
			Press(screen, "Button-Remove");
			Send(Screen("Popup-AbstractConfirm").gameObject, "OnOkPressed");
			Frames(() => Application.loadedLevelName == "Start", "start");
			Assert.IsNull(Settings.Profile);
			Assert.IsEmpty(Settings.Profiles);
		}

		[Test]
		public void FacebookTieRefusedAndUntie()
		{
			Build();
			var player = Player();
			var screen = Show("Screen-Profile");
			var label = screen.GetFirstChildByName("Facebook").GetComponent<UILabel>();
			Assert.AreEqual(L("buttonTieWithFacebook"), label.text);
			Press(screen, "Button-TieWithFacebook");
			Assert.AreEqual(L("facebookLoginFailed"), Alert());
			Assert.IsNull(player.FacebookId);
			// With a Facebook id set, the same button unties. Online the server then holds an
			// empty string, not null.
			player.FacebookId = "fb-1";
			Press(screen, "Button-TieWithFacebook");
			Frames(() => string.IsNullOrEmpty(player.FacebookId), "untied");
			Assert.AreEqual(L("buttonTieWithFacebook"), label.text);
			if (online) Assert.AreEqual("", User(player).Profile.FacebookId);
		}

		[Test]
		public void EditNameEmailAndPassword()
		{
			Build();
			var player = Player();
			var screen = Show("Screen-Profile");
			Press(screen, "Button-RenameProfile");
			var name = Screen("Screen-ProfileNameEditing").gameObject;
			foreach (var bad in new[] { "ab", "MyPlayer", "bad name!" })
			{
				Type(name, "Name", bad);
				Send(name, "ChangeUsername");
				// "ab" fails on length, the other two on characters.
				Assert.AreEqual(L(bad == "ab" ? "labelLoginTooShort" : "labelLoginInvalidCharacters"), Alert());
			}
			Type(name, "Name", "Racer7");
			Send(name, "ChangeUsername");
			Frames(() => Screen("Screen-Profile") != null && Screen("Screen-Profile").visible, "back to profile");
			Assert.AreEqual("Racer7", player.Username);
			// Renaming re-keys Settings.Profiles under the new name, keeping the same object.
			Assert.AreSame(player, Settings.Profiles["Racer7"]);
			Assert.AreEqual("Racer7", Screen("Screen-Profile").gameObject.GetFirstChildByName("ProfileName").GetComponent<UILabel>().text);

			Press(Screen("Screen-Profile").gameObject, "Button-ChangeEmail");
			var email = Screen("Screen-ProfileEmailEditing").gameObject;
			Type(email, "New", "racer@example"); Type(email, "Confirm", "racer@example");
			Send(email, "ChangeEmail");
			Assert.AreEqual(L("UPDATE_PROFILE_EMAIL_INVALID"), Alert());
			Type(email, "Confirm", "other@example.com");
			Send(email, "ChangeEmail");
			Assert.AreEqual(L("errorConfirmEmail"), Alert());
			// Online the mail servers for the new address start before the valid change is sent.
			if (online) StartMailServers("racer@example.com");
			Type(email, "New", "racer@example.com"); Type(email, "Confirm", "racer@example.com");
			Send(email, "ChangeEmail");
			Assert.AreEqual(L("emailConfirmSent"), Alert());
			// The change is saved while the e-mail is still unconfirmed.
			Frames(ProfileListed, "back to profile, synced first (e-mail unconfirmed)");
			Assert.AreEqual("racer@example.com", player.Email);
			Assert.IsFalse(player.EmailConfirmed);
			if (online) Assert.AreEqual("racer@example.com", User(player).Profile.Email);
			Engine.RunFrames(40);

			Press(Screen("Screen-Profile").gameObject, "Button-ChangePassword");
			var pass = Screen("Screen-ProfilePasswordEditing").gameObject;
			// The Old field is left blank here. The later change types a wrong old password and
			// must be refused.
			Type(pass, "New", "pw"); Type(pass, "Confirm", "pw");
			Send(pass, "ChangePassword");
			Assert.AreEqual(L("labelPasswordTooShort"), Alert());
			Type(pass, "New", "secret1"); Type(pass, "Confirm", "secret2");
			Send(pass, "ChangePassword");
			Assert.AreEqual(L("errorConfirmPassword"), Alert());
			Type(pass, "Confirm", "secret1");
			Send(pass, "ChangePassword");
			Frames(() => player.PasswordSet && ProfileListed(), "password set");
			// The stored hash is the plain hash rehashed with the profile's Id, so the same
			// password gives different bytes for different players. Online the server copy must
			// match byte for byte.
			CollectionAssert.AreEqual(Password.RehashPassword(Password.HashPassword("secret1"), player.Id), player.PasswordHash);
			if (online)
			{
				var user = User(player);
				Assert.AreEqual("Racer7", user.Profile.Username);
				CollectionAssert.AreEqual(player.PasswordHash, user.PasswordHash);
			}
			Press(Screen("Screen-Profile").gameObject, "Button-ChangePassword");
			pass = Screen("Screen-ProfilePasswordEditing").gameObject;
			Type(pass, "Old", "wrong1"); Type(pass, "New", "secret3"); Type(pass, "Confirm", "secret3");
			Send(pass, "ChangePassword");
			Assert.AreEqual(L("errorIncorrectPassword"), Alert());
		}
	}
}
