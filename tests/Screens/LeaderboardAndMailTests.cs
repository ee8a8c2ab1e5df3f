using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The leaderboard with its distance and class-tier filters, and the mail service.
	[TestFixture(false)]
	[TestFixture(true)]
	public class LeaderboardAndMailTests : ScreensBFixture
	{
		public LeaderboardAndMailTests(bool online) : base(online) { }

		static string ClassTier(CarClass c, Tier t) { return L("CarClass_" + (int)c) + "/" + L("CarTier_" + t); }

		void BuildLeaderboard()
		{
			var p = Prefab("Screen-Leaderboard");
			var list = Kit.Child(p, "List");
			list.AddComponent<UIPanel>();
			list.AddComponent<UIDraggablePanel>();
			var c = p.AddComponent<ScreenLeaderboardController>();
			c.labelDistanceFilter = Label(p, "Distance"); c.labelCarClassFilter = Label(p, "Class"); c.listContainer = list.transform;
			c.labelMinePosition = Label(p, "MinePosition"); c.labelMineName = Label(p, "MineName"); c.labelMineCar = Label(p, "MineCar");
			c.labelMineTime = Label(p, "MineTime"); c.labelMineCountry = Label(p, "MineCountry");
			var e = Engine.NewPrefab("Element-Leaderboard-Entry");
			prefabs.Add(e);
			var entry = e.AddComponent<ScreenLeaderboardEntry>();
			entry.background = Kit.Widget<UISprite>(e, "Bg"); entry.labelPosition = Label(e, "Position"); entry.labelName = Label(e, "Name");
			entry.labelCar = Label(e, "Car"); entry.labelTime = Label(e, "Time"); entry.labelCountry = Label(e, "Country");

			var f = Prefab("Popup-Leaderboard-Filter");
			var filter = f.AddComponent<ScreenLeaderboardFilterController>();
			filter.distanceRadioGroup = new[] { "1", "1_2", "1_4", "1_8" }.Select(d =>
			{
				var b = Kit.Child(f, "Button-DISTANCE_" + d);
				b.AddComponent<BoxCollider>();
				return Fields(b.AddComponent<UIAnimatedCheckbox>(), "recieverGO", f, "messageName", "SetDistance", "sendParameter", true, "noDisabling", true,
					"alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(b, "Mark") });
			}).ToArray();
			filter.labelDistanceFilter = Label(f, "Distance"); filter.labelCarClassFilter = Label(f, "Class");

			var k = Prefab("Popup-Leaderboard-Filter-CarClass");
			var classes = Kit.Child(k, "Classes");
			classes.AddComponent<UIPanel>();
			var picker = k.AddComponent<ScreenLeaderboardFilterClassesController>();
			picker.classesList = classes.AddComponent<ScreenShopFilterClassesList>();
			picker.classesList.listListener = picker;
			var el = Engine.NewPrefab("Element-ShopFilter-Class");
			prefabs.Add(el);
			var element = el.AddComponent<ScreenShopFilterClassesListElement>();
			Fields(element, "grayedWidgets", new UIWidget[0]);
			element.textureFX = Kit.Widget<UITexture>(el, "FX"); element.background = Kit.Widget<UISprite>(el, "Bg");
			element.labelName = Label(el, "Name"); element.labelTier = Label(el, "Tier");
			prefabs.Add(Engine.NewPrefab("Element-Brand-Empty"));
			Load();
			ScreenLeaderboardController.filterDistance = Distance.DISTANCE_1;
			ScreenLeaderboardController.filterCarClassTierKey = null;
			ScreenLeaderboardController.filterEventID = null;
		}

		[Test]
		public void LeaderboardFiltersByDistanceAndClassTier()
		{
			BuildLeaderboard();
			var rival = online ? Register() : null;
			var player = Player();
			var car = Current;
			if (online)
			{
				server.State.Results.Add(new GameServer.RaceResult { User = User(player), CarId = car.StockCar.Id, Distance = Distance.DISTANCE_1_4, Time = 12345 });
				server.State.Results.Add(new GameServer.RaceResult { User = User(rival), CarId = car.StockCar.Id, Distance = Distance.DISTANCE_1_4, Time = 11000 });
				server.State.Results.Add(new GameServer.RaceResult { User = User(rival), CarId = car.StockCar.Id, Distance = Distance.DISTANCE_1, Time = 30000 });
			}
			var screen = Show("Screen-Leaderboard");
			Frames(() => !online || screen.GetComponentsInChildren<ScreenLeaderboardEntry>().Length > 0, "leaderboard");
			Assert.AreEqual(L("DISTANCE_1"), Text(screen, "Distance"));
			Assert.AreEqual(ClassTier(car.Class, car.Tier), Text(screen, "Class"));
			var rows = screen.GetComponentsInChildren<ScreenLeaderboardEntry>();
			Assert.AreEqual(online ? 1 : 0, rows.Length);
			Assert.AreEqual("", Text(screen, "MineName"));

			Send(screen, "OpenFilterConfigure");
			var filter = Screen("Popup-Leaderboard-Filter").gameObject;
			Assert.IsTrue(filter.GetFirstChildByName("Button-DISTANCE_1").GetComponent<UIAnimatedCheckbox>().isChecked);
			filter.GetFirstChildByName("Button-DISTANCE_1_4").SendMessage("OnPress", true);
			Engine.RunFrames(40);
			Assert.AreEqual(L("DISTANCE_1_4"), Text(filter, "Distance"));
			Assert.AreEqual(new[] { false, false, true, false }, filter.GetComponent<ScreenLeaderboardFilterController>().distanceRadioGroup.Select(b => b.isChecked).ToArray());
			Send(filter, "OpenChooseClass");
			var picker = Screen("Popup-Leaderboard-Filter-CarClass").gameObject;
			var tiles = picker.GetComponentsInChildren<ScreenShopFilterClassesListElement>();
			Assert.IsTrue(tiles.Length > 0);
			var tile = tiles.First(t => t.CarClassTierKey.CarClass == car.Class && t.CarClassTierKey.Tier == car.Tier);
			tile.SendMessage("OnPress", true);
			tile.SendMessage("OnPress", false);
			Frames(() => Screen("Popup-Leaderboard-Filter-CarClass") == null, "class picked");
			Assert.AreEqual(ClassTier(car.Class, car.Tier), Text(filter, "Class"));
			Send(filter, "OnConfirmPressed");
			Frames(() => Screen("Popup-Leaderboard-Filter") == null && (!online || screen.GetComponentsInChildren<ScreenLeaderboardEntry>().Length == 2), "refreshed");
			Assert.AreEqual(Distance.DISTANCE_1_4, ScreenLeaderboardController.filterDistance);
			Assert.AreEqual(L("DISTANCE_1_4"), Text(screen, "Distance"));
			rows = screen.GetComponentsInChildren<ScreenLeaderboardEntry>().OrderByDescending(r => r.transform.localPosition.y).ToArray();
			if (!online) { Assert.IsEmpty(rows); return; }
			CollectionAssert.AreEqual(new[] { "11.000", "12.345" }, rows.Select(r => r.labelTime.text));
			Assert.AreEqual(player.Username, rows[1].labelName.text);
			Assert.AreEqual(car.StockCar.ModelName, rows[0].labelCar.text);
			Assert.AreEqual(player.Username, Text(screen, "MineName"));
			Assert.AreEqual("12.345", Text(screen, "MineTime"));
			Assert.AreEqual(rows[1].labelPosition.text, Text(screen, "MinePosition"));
		}

		[Test]
		public void MailCheckSyncDeleteAndSend()
		{
			var player = Player();
			var mails = Get<MailsController>();
			bool sent = false;
			mails.SendMail(player.Id, "Hello", "Race me", true, () => sent = true);
			Frames(() => sent, "sent");
			sent = false;
			mails.SendMail(0, new string('t', 600), new string('b', 1100), true, () => sent = true);
			Frames(() => sent, "sent to support");
			if (!online)
			{
				Assert.IsEmpty(player.Mail.GetInboxMails());
				return;
			}
			var support = server.State.Users[player.Id].Sent.Last();
			Assert.AreEqual(MailType.SUPPORT, support.Type);
			Assert.AreEqual(new string('t', 512) + "...", support.Header);
			Assert.AreEqual(new string('b', 1024) + "...", support.Body);

			Application.Scenes["Map"] = () => { };
			Application.LoadLevel("Map"); // the map checks the inbox
			Frames(() => player.Mail.CountInbox() == 1, "inbox synced");
			var mail = player.Mail.GetInboxMails().Single();
			Assert.AreEqual("Hello", mail.Header);
			Assert.AreEqual("Race me", mail.Body);
			Assert.AreEqual(MailType.ORDINARY, mail.Type);
			bool synced = false;
			mails.SyncOutbox(() => synced = true);
			Frames(() => synced, "outbox");
			Assert.AreEqual(2, player.Mail.CountOutbox());
			bool deleted = false;
			mails.DeleteInboxMail(mail, () => deleted = true);
			Frames(() => deleted, "deleted");
			Assert.AreEqual(0, player.Mail.CountInbox());
			Assert.IsEmpty(User(player).Inbox);
			deleted = false;
			mails.DeleteOutboxMails(player.Mail.GetOutboxIds(), () => deleted = true);
			Frames(() => deleted, "outbox deleted");
			Assert.IsEmpty(User(player).Sent);
		}
	}
}
