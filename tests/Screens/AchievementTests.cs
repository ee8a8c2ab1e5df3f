using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// Achievements against the server stand-in: the profile sync brings them (and queues the toast and the social report),
	// the grid, the level bar with its reward pins, the level's reward popup.
	[TestFixture]
	public class AchievementTests : ScreensBFixture
	{
		public AchievementTests() : base(true) { }

		/// <summary>
		/// Toast, grid tile and screen all look stars up by these names, in this order.
		/// </summary>
		static readonly string[] Medals = { "Star1-3", "Star4-6", "Star7-9", "Star10" };

		// The localization file's achievement entries: number, name, descriptions, points, the games-service id.
		static void Texts(string prefix, int number, int points)
		{
			// Each entry is stored under the key prefix-suffix, which is how the screens look them
			// up.
			foreach (var (k, v) in new[] { ("number", number.ToString()), ("name", prefix + " name"), ("desc", prefix + " to do"), ("descafter", prefix + " done"), ("ap", points.ToString()), ("google", "g-" + prefix) })
				Localization.instance.Set(prefix + "-" + k, v);
		}

		void Prefabs()
		{
			var p = Prefab("Screen-Achievements");
			var template = Kit.Child(p, "Achievement");
			var b = template.AddComponent<AchievementButton>();
			b.number = Label(template, "Number"); b.selection = Kit.Child(template, "Selection"); b.backgroundBW = Kit.Child(template, "BgBW"); b.background = Kit.Child(template, "Bg");
			b.gradient = Kit.Child(template, "Gradient"); b.textureFX = Kit.Widget<UITexture>(template, "FX");
			b.stars = Medals.Select(m => Kit.Child(template, m)).ToArray(); b.starsBW = Medals.Select(m => Kit.Child(template, m + "-BW")).ToArray();
			// The template stays inactive; only its clones appear in the grid.
			template.SetActive(false);
			var check = Kit.Child(p, "ShowCompleted");
			// NGUI delivers presses through colliders, so each pressable object needs one.
			check.AddComponent<BoxCollider>();
			var bar = Kit.Widget<ElementScrollableHorizontalProgressBar>(p, "LevelBar");
			var content = Kit.Child(bar.gameObject, "Content");
			content.AddComponent<BoxCollider>();
			var fg = Kit.Child(content, "Foreground").transform;
			Fields(content.AddComponent<TweenPositionAndScaleList>(), "scaleTargetObjects", new System.Collections.Generic.List<Transform> { fg });
			Fields(content.AddComponent<ElementScrollableHorizontalProgressBarContent>(), "Backgrounds", new[] { Kit.Child(content, "Background").transform }, "ForegroundsScalable", new[] { fg }, "ForegroundsPositionable", new Transform[0]);
			Fields(bar, "objectsContainerTransform", Kit.Child(bar.gameObject, "Pins").transform);
			var pin = Kit.Child(p, "PinPremium");
			pin.AddComponent<BoxCollider>();
			pin.AddComponent<ElementAchievementLevelPin>();
			Kit.Widget<UISprite>(pin, "Icon");
			pin.SetActive(false);
			var level = Kit.Child(p, "Level");
			var progress = Fields(Kit.Widget<ElementAchievementLevelAndProgress>(p, "Progress"), "LabelAchievementLevel", Label(level, "LevelNumber"), "LabelAchievementPoints", Label(p, "Points"),
				"ProgressBar", bar, "achievementLevelObject", level, "pinPremiumPrefab", pin, "pinCarPrefab", pin, "pinCustomizationPrefab", pin);
			Fields(p.AddComponent<AchievementsScreenController>(), "buttonsHolder", Kit.Child(p, "Grid").transform, "buttonPrefab", template, "title", Label(p, "Title"), "description", Label(p, "Description"),
				"progressNumber", Label(Kit.Child(p, "ProgressRow"), "ProgressNumber"), "progressSlider", Kit.Child(p, "Slider").transform, "stars", Medals.Select(m => Kit.Child(p, m)).ToArray(),
				"showCompletedCheckbox", Fields(check.AddComponent<UIAnimatedCheckbox>(), "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(check, "Mark") }, "_checked", false), "orderLabel", Label(p, "Order"),
				"orderArrow", Kit.Child(p, "Arrow").transform, "progressController", progress);

			var info = Prefab("Popup-AchievementLevel-Info");
			var premium = Amount(info, "Premium");
			Fields(info.AddComponent<AchievementLevelInfoController>(), "LabelTitle", Label(info, "Title"), "LabelPoints", Label(info, "Points"), "InfoCarGO", Kit.Child(info, "Car"),
				"InfoCustomizationGO", Kit.Child(info, "Decal"), "InfoPremiumGO", premium.gameObject, "PremiumLabel", premium);

			var toast = Prefab("ScreenPopup-Achievement");
			toast.AddComponent<Animation>();
			Fields(toast.AddComponent<AchievementMessageController>(), "Stars", Medals.Select(m => Kit.Widget<UISprite>(toast, m)).ToArray(), "LabelTitle", Label(toast, "Title"), "LabelDesc", Label(toast, "Desc"));
			// Load runs only after every prefab above is registered.
			Load();
		}

		[Test]
		public void SyncedAchievementsToastGridAndLevelReward()
		{
			Prefabs();
			Texts("CAR_FIRST_OF_BRAND", 2, 5);
			Texts("CAR_FIRST_IN_GARAGE", 1, 2);
			// A third achievement, number 3, that the player has not touched.
			Texts("CAR_FIRST_IN_GARAGE-1", 3, 10);
			var player = Player();
			// The toast queue is cleared so it holds only what Sync adds.
			AchievementMessageController.AchievementsOrder = null;
			var user = User(player).Profile;
			user.Achievements.Add(new Achievement { Type = AchievementType.CAR_FIRST_IN_GARAGE, IsNew = true });
			user.Achievements.Add(new Achievement { Type = AchievementType.CAR_FIRST_OF_BRAND, Progress = 1, MaxProgress = 4 });
			user.AchievementLevel = 2;
			user.AchievementPoints = 120;
			Sync();
			Assert.AreEqual(2, Profile.Achievements.Count);
			// Only the new completed achievement is queued; the one in progress is not.
			Assert.AreEqual(new[] { "CAR_FIRST_IN_GARAGE" }, AchievementMessageController.AchievementsOrder.Select(a => a.Prefix()).ToArray(), "the new completed one is queued for the toast");

			// the toast, as Initializer spawns it when the scene's prefabs are up; the clip's end event takes the next
			var toast = UIScreenStaticManager.InstantiateScreen<AchievementMessageController>("ScreenPopup-Achievement").gameObject;
			// A few frames let the toast fill its labels.
			Engine.RunFrames(5);
			Assert.AreEqual("CAR_FIRST_IN_GARAGE name", Text(toast, "Title"));
			Assert.AreEqual("CAR_FIRST_IN_GARAGE to do", Text(toast, "Desc"));
			// With 2 points, the toast lights Star1-3 and leaves Star10 off.
			Assert.IsTrue(toast.GetFirstChildByName("Star1-3").activeSelf && !toast.GetFirstChildByName("Star10").activeSelf);
			// This calls what the clip's end event calls. The queue is then empty, so it becomes
			// null.
			toast.SendMessage("CheckForDeactivation");
			Frames(() => Screen("ScreenPopup-Achievement") == null, "toast closed");
			Assert.IsNull(AchievementMessageController.AchievementsOrder);

			var screen = Show("Screen-Achievements");
			var tiles = screen.GetComponentsInChildren<AchievementButton>();
			// By default completed tiles are hidden and the rest are ordered by number, with the
			// first one selected.
			CollectionAssert.AreEqual(new[] { "2", "3" }, tiles.Select(t => t.number.text), "completed ones hidden, the untouched shown, by number");
			Assert.IsTrue(tiles[0].selection.activeSelf);
			Assert.AreEqual("#2 CAR_FIRST_OF_BRAND name", Text(screen, "Title"));
			Assert.AreEqual("CAR_FIRST_OF_BRAND to do", Text(screen, "Description"));
			Assert.AreEqual("1/4", Text(screen, "ProgressNumber"));
			Assert.AreEqual(75f, screen.GetFirstChildByName("Slider").transform.localScale.x, 0.01f);
			// With 5 points, Star4-6 is lit.
			Assert.IsTrue(screen.GetFirstChildByName("Star4-6").activeSelf);
			Assert.IsFalse(tiles[1].background.activeSelf, "not started: grey");
			screen.GetFirstChildByName("ShowCompleted").SendMessage("OnPress", true);
			// Frames for the checkbox animation before the order is changed.
			Engine.RunFrames(30);
			Send(screen, "SetValueUp");
			// Tiles are read top to bottom, then left to right, so this is the order the grid
			// shows.
			CollectionAssert.AreEqual(new[] { "3", "2", "1" }, screen.GetComponentsInChildren<AchievementButton>().Where(t => t.gameObject.activeInHierarchy).OrderByDescending(t => t.transform.localPosition.y).ThenBy(t => t.transform.localPosition.x).Select(t => t.number.text));

			// the level bar went from the last shown level and points to the synced ones
			Frames(() => Profile.AchievementLevelLastShown == 2, "level animated");
			Assert.AreEqual("2", Text(screen, "LevelNumber"));
			Assert.AreEqual(120, Profile.AchievementPointsLastShown);
			Assert.AreEqual("120/300", Text(screen, "Points"));
			var pins = screen.GetComponentsInChildren<ElementAchievementLevelPin>().OrderBy(p => p.AchievementLevel.Level).ToArray();
			// Pins are sorted by level.
			CollectionAssert.AreEqual(new[] { true, false }, pins.Select(p => p.IsMarkedAsGained()), "level 2's reward passed, 3's ahead");
			var pin = pins[1];
			// Both press and release are sent to open the popup.
			pin.SendMessage("OnPress", true);
			pin.SendMessage("OnPress", false);
			var info = Shown("Popup-AchievementLevel-Info");
			Assert.AreEqual(L("labelAchievementLevelTitle").Replace("{1}", "3"), Text(info, "Title"));
			// The 180 shown for level 3 is the 300 of the bar minus the 120 points synced.
			Assert.AreEqual(L("labelAchievementLevelPoints").Replace("{1}", "180"), Text(info, "Points"));
			// Level 3's reward is premium, not a car.
			Assert.IsTrue(info.GetFirstChildByName("Premium").activeSelf && !info.GetFirstChildByName("Car").activeSelf);
		}
	}
}
