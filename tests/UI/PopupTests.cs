using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using UnityEngine;

namespace Tests.UI
{
	// The popups UIScreenStaticManager opens, and the back-or-confirm bar, reached by the messages their buttons send.
	[TestFixture]
	public class PopupTests : UiFixture
	{
		[SetUp]
		public void SetUp() { Kit.Scene(); }

		static GameObject Popup(string name, params string[] labels)
		{
			var prefab = Kit.Prefab(name);
			foreach (var label in labels) Kit.Widget<UILabel>(prefab, label);
			return prefab;
		}

		// A button as NGUI sends its click: UIButtonMessage calling a method of the popup.
		static GameObject Button(GameObject prefab, string name, string function)
		{
			var button = Kit.Widget<UIButtonMessage>(prefab, name);
			button.target = prefab;
			button.functionName = function;
			return button.gameObject;
		}

		static string Text(GameObject screen, string label) { return screen.GetFirstChildByName(label).GetComponent<UILabel>().text; }

		[Test]
		public void AlertShowsTheTextCentredOrLeft()
		{
			Kit.Bundle(Popup("Popup-AbstractMessage", "Label-Text", "Label-Text-Left"));
			var alert = UIScreenStaticManager.Alert("No connection");
			Assert.AreEqual("No connection", Text(alert, "Label-Text"));
			Assert.IsFalse(alert.GetFirstChildByName("Label-Text-Left").activeSelf);
			var left = UIScreenStaticManager.AlertLeft("Line 1\nLine 2");
			Assert.AreEqual("Line 1\nLine 2", Text(left, "Label-Text-Left"));
			Assert.IsFalse(left.GetFirstChildByName("Label-Text").activeSelf);
			Assert.IsTrue(Engine.RunUntil(() => UIScreenStaticManager.IsScreenVisible("Popup-AbstractMessage"), 30));
		}

		// A coroutine fails while the alert's prefab is not loaded: ErrorHandler's alert fails inside the log callback, the frames go on.
		[Test]
		public void AFailingErrorAlertDoesNotStopTheFrames()
		{
			DependencyInjector.Resolve<ErrorHandler>();
			DependencyInjector.Resolve<ApplicationEventDispatcher>().StartCoroutine(Failing());
			Assert.AreEqual(5, Engine.RunFrames(5));
			Assert.AreEqual("failed", Engine.Exceptions[0].Message);
			Assert.AreEqual(2, Engine.Exceptions.Count, "the alert's own failure");
		}

		static System.Collections.IEnumerator Failing() { yield return null; throw new System.InvalidOperationException("failed"); }

		[Test]
		public void TickerPlaysItsAnimationAndClosesAtItsEvent()
		{
			var prefab = Popup("Popup-Ticker", "Label-Text");
			prefab.AddComponent<PopupTickerController>();
			prefab.animation.clip = new AnimationClip { name = "AchievementPopupAnimation", length = 2f };
			Kit.Bundle(prefab);
			var ticker = UIScreenStaticManager.Ticker("Achievement unlocked");
			Assert.AreEqual("Achievement unlocked", Text(ticker, "Label-Text"));
			Engine.RunFrames(1);
			Assert.IsTrue(ticker.animation.IsPlaying("AchievementPopupAnimation"));
			ticker.SendMessage("CheckForDeactivation");
			Assert.IsTrue(Engine.RunUntil(() => !ticker, 30));
		}

		[Test]
		public void ConfirmRunsTheChosenActionAndCloses()
		{
			var prefab = Popup("Popup-AbstractConfirm", "Label-Message", "Label-Ok", "Label-Cancel");
			var controller = prefab.AddComponent<ScreenAbstractConfirmController>();
			foreach (var field in new[] { "Message", "Ok", "Cancel" })
				Kit.Set(controller, "label" + field, prefab.GetFirstChildByName("Label-" + field).GetComponent<UILabel>());
			Button(prefab, "Button-Ok", "OnOkPressed");
			Button(prefab, "Button-Cancel", "OnCancelPressed");
			Kit.Bundle(prefab);
			string chosen = null;
			UIScreenStaticManager.Confirm("Repair the engine?", "Yes", "No", () => chosen = "ok", () => chosen = "cancel");
			var popup = UIScreenStaticManager.GetScreen("Popup-AbstractConfirm");
			CollectionAssert.AreEqual(new[] { "Repair the engine?", "Yes", "No" }, popup.GetComponentsInChildren<UILabel>().Select(l => l.text));
			Assert.IsTrue(Engine.RunUntil(() => popup.GetComponent<UIScreen>().visible, 30));
			popup.GetFirstChildByName("Button-Cancel").SendMessage("OnClick");
			Assert.AreEqual("cancel", chosen);
			Assert.IsTrue(Engine.RunUntil(() => !popup, 30));
			UIScreenStaticManager.Confirm("Sell?", "Yes", "No", () => chosen = "ok");
			UIScreenStaticManager.GetScreen("Popup-AbstractConfirm").GetFirstChildByName("Button-Ok").SendMessage("OnClick");
			Assert.AreEqual("ok", chosen);
		}

		[Test]
		public void NotEnoughFundsOffersTheMissingPartInPremium()
		{
			var prefab = Kit.Prefab("Popup-NotEnoughFundsOrResources");
			var popup = prefab.AddComponent<ScreenNotEnoughtFundsOrResourcesController>();
			foreach (var part in new[] { "missingFunds", "missingConsumables", "missingCrewMember", "hideIfOnlyCrewMemberObject", "watchAdButton" })
				Kit.Set(popup, part, Kit.Child(prefab, part));
			popup.labelMissingFunds = Kit.Widget<UILabel>(popup.missingFunds, "Label-Funds");
			popup.missingFundsBackground = Kit.Child(popup.missingFunds, "Background").transform;
			popup.premiumAmount = Kit.Widget<ScreenPremiumAmountLabel>(prefab, "Premium");
			popup.premiumAmount.labelContainer = popup.premiumAmount.transform;
			popup.premiumAmount.icon = Kit.Child(prefab, "Icon").transform;
			popup.premiumAmount.prefabsDigits = Enumerable.Range(0, 10).Select(i => Kit.Child(prefab, "Digit" + i)).ToArray();
			Button(prefab, "Button-Confirm", "OnConfirmPressed");
			Kit.Bundle(prefab, Kit.Prefab("Popup-NotEnoughPremium"));
			var settings = DependencyInjector.Resolve<EVTELIX.Settings>();
			settings.Profile = new EVTELIX.Profile(settings) { Username = "player", Funds = 100 };
			var car = new EVTELIX.Cars.Car(new Car { Upgrades = new EVTELIX.Network.Thrift.Model.Upgrades { PriceToPremiumDivisor = 100 } });
			Price paid = null;
			var shown = UIScreenStaticManager.ShowNotEnoughPopup(new Price { Amount = 450 }, car, null, p => paid = p);
			Assert.AreEqual("$ 350", shown.labelMissingFunds.text);
			Assert.IsFalse(shown.missingConsumables.activeSelf || shown.missingCrewMember.activeSelf);
			CollectionAssert.AreEqual(new[] { "Icon", "Digit3" }, shown.premiumAmount.transform.Cast<Transform>().Select(t => t.name));
			Assert.IsTrue(Engine.RunUntil(() => shown.GetComponent<UIScreen>().visible, 30));
			var confirm = shown.gameObject.GetFirstChildByName("Button-Confirm");
			confirm.SendMessage("OnClick");
			Assert.IsNotNull(UIScreenStaticManager.GetScreen("Popup-NotEnoughPremium"));
			settings.Profile.PremiumFunds = 3;
			confirm.SendMessage("OnClick");
			Assert.AreEqual(100, paid.Amount);
			Assert.AreEqual(3, paid.PremiumAmount);
			Assert.IsTrue(Engine.RunUntil(() => !shown, 30));
		}

		static BackOrConfirmPanelController Bar()
		{
			BackOrConfirmPanelController bar = null;
			Engine.BuildScene(() => {
				bar = new GameObject("BackOrConfirm").AddComponent<BackOrConfirmPanelController>();
				var go = bar.gameObject;
				bar.buttonBack = Kit.Child(go, "Button-Back");
				bar.confirmPanel = Kit.Child(go, "Confirm");
				bar.buttonCancel = Kit.Child(bar.confirmPanel, "Button-Cancel");
				bar.buttonConfirm = Kit.Child(bar.confirmPanel, "Button-Confirm");
				Kit.Set(bar.buttonConfirm.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]);
				bar.pricesPanel = Kit.Child(go, "Prices");
				foreach (var kind in new[] { "Normal", "Premium", "Both" }) {
					var element = Kit.Widget<BackOrConfirmPriceElement>(bar.pricesPanel, "Price" + kind);
					element.labelPriceNormal = Kit.Widget<UILabel>(element.gameObject, "Label");
					Kit.Set(bar, "price" + kind + "Object", element);
				}
				bar.widgetsFX = new UIWidget[] { Kit.Widget<UISprite>(go, "FX") };
			});
			return bar;
		}

		[Test]
		public void BackOrConfirmBarShowsConfirmWithThePriceThenBack()
		{
			var bar = Bar();
			bool confirmed = false;
			bar.onConfirm = () => confirmed = true;
			Assert.AreSame(bar.buttonCancel, bar.ShowConfirm(new Price { Amount = 500 }));
			Assert.IsTrue(bar.confirmShown && !bar.buttonBack.activeSelf);
			Assert.AreEqual("$ 500", bar.priceNormalObject.labelPriceNormal.text);
			Assert.IsTrue(bar.priceNormalObject.gameObject.activeSelf && !bar.pricePremiumObject.gameObject.activeSelf && !bar.priceBothObject.gameObject.activeSelf);
			bar.SendMessage("OnConfirmPressed");
			Assert.IsTrue(confirmed);
			Assert.AreSame(bar.buttonBack, bar.ShowBack());
			Assert.IsFalse(bar.confirmShown || bar.pricesPanel.activeSelf);
			bar.PlayFX();
			Engine.RunFrames(5);
			Assert.That(bar.widgetsFX[0].alpha, Is.GreaterThan(0.2f), "the flash fades in");
			Assert.IsTrue(Engine.RunUntil(() => bar.widgetsFX[0].alpha == 0f, 30));
		}

		[Test]
		public void PricesPickTheElementForWhatThePriceAsks()
		{
			var bar = Bar();
			bar.ShowBackWithPrice(new Price { PremiumAmount = 7 });
			Assert.IsTrue(bar.buttonBack.activeSelf && bar.pricePremiumObject.gameObject.activeSelf && !bar.priceNormalObject.gameObject.activeSelf);
			bar.ShowBackWithPrice(new Price { Amount = 10, PremiumAmount = 7 });
			Assert.IsTrue(bar.priceBothObject.gameObject.activeSelf && !bar.pricePremiumObject.gameObject.activeSelf);
			bar.ShowBackWithPrice(new Price { Amount = 0 });
			Assert.IsFalse(bar.pricesPanel.activeSelf);
			// BackOrConfirmPrices: a free price shows the free mark, or "$ -.-" where there is none.
			var prices = bar.pricesPanel.AddComponent<BackOrConfirmPrices>();
			Kit.Set(prices, "priceBoth", bar.priceBothObject);
			Kit.Set(prices, "priceNormal", bar.priceNormalObject);
			Kit.Set(prices, "pricePremium", bar.pricePremiumObject);
			prices.Init(null);
			Assert.AreEqual("$ -.-", bar.priceNormalObject.labelPriceNormal.text);
			var free = Kit.Child(bar.pricesPanel, "Free");
			Kit.Set(prices, "priceFree", free);
			prices.Init(new Price());
			Assert.IsTrue(free.activeSelf && !bar.priceNormalObject.gameObject.activeSelf);
		}
	}
}
