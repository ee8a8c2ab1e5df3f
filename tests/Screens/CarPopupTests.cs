using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The quick car info popup (name, upgrades, records; rename; on to the upgrades) the premium funds label of the HUD, the player's stats.
	[TestFixture(false)]
	[TestFixture(true)]
	public class CarPopupTests : ScreensAFixture
	{
		/// <summary>
		/// Runs once offline and once online; online, the server's copy of the user is changed and
		/// synced instead of the local profile.
		/// </summary>
		public CarPopupTests(bool online) : base(online) { }

		void Build()
		{
			var info = Prefab("Popup-QuickCarInfo");
			var c = info.AddComponent<ScreenQuickCarInfoController>();
			Fields(c, "labelCarName", Label(info, "Name"), "labelRacesWon", Label(info, "Won"), "labelUpgradesInstalled", Label(info, "Upgrades"),
				"carTopSpeeds", Enumerable.Range(0, 4).Select(i => Label(info, "TopSpeed" + i)).ToArray(), "carBestTimes", Enumerable.Range(0, 4).Select(i => Label(info, "BestTime" + i)).ToArray());
			var funds = Kit.Widget<ScreenPremiumFundsLabel>(info, "PremiumFunds");
			Fields(funds, "labelContainer", Kit.Child(funds.gameObject, "Digits").transform, "icon", Kit.Child(funds.gameObject, "Icon").transform,
				"prefabsDigits", Enumerable.Range(0, 10).Select(i => Kit.Child(funds.gameObject, i.ToString())).ToArray());
			var rename = Prefab("Popup-OwnedCarRename");
			rename.AddComponent<ScreenOwnedCarRenameController>().inputLabel = Label(rename, "Input");
			Load();
		}

		/// <summary>
		/// Reads the visible digit children in reverse sibling order. For 345 the children are "5",
		/// "4", "3", which read back as "345".
		/// </summary>
		static string Funds(GameObject root) { return string.Concat(root.GetFirstChildByName("Digits").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Reverse().Select(t => t.name)); }

		[Test]
		public void QuickInfoRenameAndOnToTheUpgrades()
		{
			Player(premium: 345);
			// Both are stored as integers. A top speed of 201500 shows as "201.50" and a best time
			// of 12345 shows as "12.345" seconds.
			var record = new PlayerCarRecords { TopSpeed = 201500, BestTime = 12345 };
			if (online)
			{
				// Online, the record goes on the server's car, which is touched so the sync brings
				// it to the client car.
				User(Profile).Cars.Items.Single(x => x.Id == Current.Id).Records[Distance.DISTANCE_1_4] = record;
				GameServer.State.Touch(User(Profile), User(Profile).Cars.Items.Single(x => x.Id == Current.Id));
				Sync();
			}
			else Current.ThriftPlayerCar.Records = new System.Collections.Generic.Dictionary<Distance, PlayerCarRecords> { [Distance.DISTANCE_1_4] = record };
			// An empty Garage scene, so the upgrades button has a scene to load.
			Application.Scenes["Garage"] = () => { };
			Build();
			var info = Show("Popup-QuickCarInfo");
			Assert.AreEqual(Current.Name, Text(info, "Name"));
			Assert.AreEqual("0/" + Current.GetTotalUpgradesCount(), Text(info, "Upgrades"));
			// Only the DISTANCE_1_4 record is set, so slot 0 shows N/A and slot 1 shows the
			// record.
			Assert.AreEqual("N/A", Text(info, "BestTime0"));
			Assert.AreEqual("12.345 " + L("labelSEC"), Text(info, "BestTime1"));
			StringAssert.StartsWith("201.50 ", Text(info, "TopSpeed1"));
			Assert.AreEqual("345", Funds(info));

			// rename: a bad name refused, a good one sent and shown
			Send(info, "OnRenameCarPressed");
			var rename = Shown("Popup-OwnedCarRename");
			Assert.AreEqual(Current.Name, Text(rename, "Input"));
			// Angle brackets must be refused with an alert.
			rename.GetFirstChildByName("Input").GetComponent<UILabel>().text = "Bad<>Name";
			Send(rename, "OnConfirmPressed");
			Assert.AreEqual(L("labelCarNameInvalidCharacters"), Alert());
			rename.GetFirstChildByName("Input").GetComponent<UILabel>().text = "Red Arrow";
			Send(rename, "OnConfirmPressed");
			// The new name reaches the popup only after some frames.
			Frames(() => Text(info, "Name") == "Red Arrow", "renamed");
			Assert.AreEqual("Red Arrow", Current.Name);
			if (online) Assert.AreEqual("Red Arrow", User(Profile).Cars.Items.Single(x => x.Id == Current.Id).Name);

			// premium spent elsewhere: the label follows
			Profile.PremiumFunds = 7;
			// The label is expected to pick up the change on its own within two frames.
			Engine.RunFrames(2);
			Assert.AreEqual("7", Funds(info));

			// outside the garage, the upgrades open with the garage scene
			Send(info, "OnUpgradeCarPressed");
			Frames(() => Application.loadedLevelName == "Garage", "garage");
			Assert.AreEqual("Screen-Upgrades-3D", UIScreenStaticManager.FirstSceneScreen);
			UIScreenStaticManager.ResetFirstSceneScreen(); // as the garage scene's Initializer takes it
		}

		[Test]
		public void PlayerStats()
		{
			Player();
			// Clan 2, rank 0, 150 points: the screen should show the club, its logo and the
			// progress.
			if (online) { var u = User(Profile).Profile; u.Clan = 2; u.ClanRank = 0; u.ClanPoints = 150; Sync(); }
			else { Profile.Clan = 2; Profile.ClanRank = 0; Profile.ClanPoints = 150; }
			var stats = Prefab("Screen-Stats");
			var tier = Kit.Widget<ScreenClassTierElement>(stats, "License");
			Fields(tier, "labelClass", Label(stats, "Class"), "labelTier", Label(stats, "Tier"), "coloredWidget", Kit.Widget<UISprite>(stats, "Color"));
			var icons = Kit.Child(stats, "ClubIcons");
			foreach (var n in new[] { 1, 2, 3 }) Kit.Child(icons, "Icon-Logo-" + n);
			Fields(stats.AddComponent<ScreenStatsController>(), "objectClubNo", Kit.Child(stats, "ClubNo"), "objectClubYes", Kit.Child(stats, "ClubYes"), "objectStatsLicense", Kit.Child(stats, "License-Yes"),
				"objectStatsNoLicense", Kit.Child(stats, "License-No"), "labelPlayerName", Label(stats, "PlayerName"), "playerClassTierElement", tier, "labelPlayerClubRank", Label(stats, "ClubRank"),
				"objectClubsIconsContainer", icons.transform, "labelPlayerClubProgress", Label(stats, "ClubProgress"), "transformPlayerClubProgressSlider", Kit.Child(Kit.Child(stats, "Progress"), "Slider").transform);
			Load();
			var screen = Show("Screen-Stats");
			Assert.AreEqual(Profile.Username, Text(screen, "PlayerName"));
			// A fresh player is expected to hold the EXOTIC class and the RACE tier.
			Assert.AreEqual(L("CarClass_" + (int)CarClass.EXOTIC), Text(screen, "Class"));
			Assert.AreEqual(L("CarTier_" + Tier.RACE), Text(screen, "Tier"));
			Assert.IsTrue(screen.GetFirstChildByName("ClubYes").activeSelf);
			Assert.IsFalse(screen.GetFirstChildByName("ClubNo").activeSelf);
			Assert.AreEqual(L("Clan_2_Rank_0"), Text(screen, "ClubRank"));
			Assert.AreEqual(new[] { "Icon-Logo-2" }, screen.GetFirstChildByName("ClubIcons").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray());
			// 200 is the mark shown for rank 0 of clan 2; the slider is checked to within 0.01.
			Assert.AreEqual("150/200", Text(screen, "ClubProgress"));
			Assert.AreEqual(185f, screen.GetFirstChildByName("Slider").transform.localScale.x, 0.01f);
		}
	}
}
