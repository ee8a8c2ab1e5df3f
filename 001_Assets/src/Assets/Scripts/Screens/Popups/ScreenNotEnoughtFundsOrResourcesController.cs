/*
 * Popup that tells the player what a price is short of and offers to cover it with premium
 * currency. Init must run first. It stores the shortfall, shows only the sections for missing
 * funds, consumables or a crew member, and positions them for whichever combination is visible. It
 * also builds _priceAlternative, whose premium amount is displayed and later passed to onYes.
 * OnConfirmPressed calls onYes only when the profile can afford that premium, and OnBackPressed
 * calls onNo before closing. A rewarded video is a second path: WatchAd asks for confirmation,
 * plays the video, and on completion sends the stored crew speciality to the server.
 */
using System;
using UnityEngine;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;

public class ScreenNotEnoughtFundsOrResourcesController : UIScreenAbstractController
{
	[Inject]
	private EVTELIX.Settings _settings;
	[Inject]
	private EVTELIX.Network.Client _client;
	[Inject]
	private ErrorHandler _errorHandler;

	/// <summary>
	/// Holds only the shortfall in each currency, not the full price.
	/// </summary>
	private EVTELIX.Network.Thrift.Model.Price _price;
	/// <summary>
	/// The full price plus any premium needed to cover the missing parts; this is what onYes
	/// receives.
	/// </summary>
	private EVTELIX.Network.Thrift.Model.Price _priceAlternative;

	public GameObject missingFunds;
	public GameObject missingConsumables;
	public GameObject missingCrewMember;

	public UILabel labelMissingFunds;
	public Transform missingFundsBackground;

	public ScreenConsumablesList consumablesList;
	public ScreenPremiumAmountLabel premiumAmount;

	public GameObject[] members;
	public ScreenPremiumAmountLabel memberActivationPrice;
	public GameObject hideIfOnlyCrewMemberObject;

	[SerializeField]
	private GameObject watchAdButton;

	Action<EVTELIX.Network.Thrift.Model.Price> _onYes;
	Action _onNo;

	/// <summary>
	/// Needed by the video path, which reads .Value; that throws unless Init received a speciality.
	/// </summary>
	private CrewSpeciality? crewMemberSpeciality;

	void Awake()
	{
		DependencyInjector.Inject(this);
	}

	void Start()
	{
		// Hides the video button whenever the ad SDK reports it cannot show a campaign or the
		// impact.
		if (!ApplifierImpactMobile.canShowCampaigns() || !ApplifierImpactMobile.canShowImpact())
			watchAdButton.SetActive(false);
	}

	void WatchAd()
	{
		// Give offer for activating crew member via Advertising
		UIScreenStaticManager.Confirm(
			Localization.instance.Get("freeActivationConfirm"),
			Localization.instance.Get("freeActivationConfirmYes"),
			Localization.instance.Get("freeActivationConfirmNo"),
			ShowApplifierVideo, null);
	}

	void ShowApplifierVideo()
	{
		// The completion delegate is registered before playback starts so that the video's end
		// reaches this screen.
		ApplifierImpactMobile.setVideoCompletedDelegate(OnApplifierVideoComplete);
		ApplifierImpactMobile.showImpact(string.Empty);
	}

	void OnApplifierVideoComplete(string rewardItemKey, bool skipped)
	{
		if (!skipped)
		{
			UIScreenStaticManager.ShowLoadingScreen();

			// Closing the screen on either outcome calls onNo, so the caller is notified whether
			// the offer succeeded or failed.
			_errorHandler.Execute(onFailure =>
			{
				_client.VideoOffer(
					crewMemberSpeciality.Value,
					() =>
					{
						UIScreenStaticManager.HideLoadingScreen();

						// Either way the popup closes; the extra alert only appears when
						// RefreshAll reports false.
						if (ScreenCrewMemberIcon.RefreshAll())
						{
							OnBackPressed(); // Close screen
						}
						else
						{
							OnBackPressed(); // Close screen as there is no crew member icon visible on a screen
							UIScreenStaticManager.Alert(
								"The crew member will awake soon.");
						}
					},
					exception =>
					{
						// The screen closes first, and then the exception is handed to the error
						// handler's failure callback.
						OnBackPressed(); // Close screen

						// Handle video offer exception
						onFailure(exception);
					});
			});
		}
		else
		{
			OnBackPressed(); // Close screen if Video was skipped
		}
	}


	public void Init(
		EVTELIX.Network.Thrift.Model.Price price,
		EVTELIX.Cars.Car car,
		CrewSpeciality? crewMemberSpeciality,
		Action<EVTELIX.Network.Thrift.Model.Price> onYes,
		Action onNo)
	{
		this.crewMemberSpeciality = crewMemberSpeciality;

		// For example, a price of 500 against 300 funds leaves _price.Amount at 200.
		_price = new EVTELIX.Network.Thrift.Model.Price();

		if (!price.IsEnoughFunds(_settings.Profile))
			_price.Amount = price.Amount - _settings.Profile.Funds;

		if (!price.IsEnoughPremiumFunds(_settings.Profile))
			_price.PremiumAmount = price.PremiumAmount - _settings.Profile.PremiumFunds;

		if (!price.IsEnoughConsumables(_settings.Profile))
			_price.Consumables = price.GetRequiredConsumables(_settings.Profile);

		_priceAlternative = null;

		_onYes = onYes;
		_onNo = onNo;
		
		// Reset on every Init because the only-crew case below may have hidden it on an earlier
		// call.
		hideIfOnlyCrewMemberObject.SetActive(true);

		if (!price.IsEnoughFunds(_settings.Profile))
		{
			missingFunds.SetActive(true);
			labelMissingFunds.text = "$ " + _price.Amount.ToString("0");
			// The background width follows the text length: "$ 200" has 5 characters, so 5 * 55 =
			// 275 wide and 110 high.
			missingFundsBackground.localScale = new Vector3(labelMissingFunds.text.Length * 55, 110, 1);
		}
		else
		{
			missingFunds.SetActive(false);
		}

		if (!price.IsEnoughConsumables(_settings.Profile))
		{
			missingConsumables.SetActive(true);
			consumablesList.Init(_price.Consumables, true);
		}
		else
		{
			missingConsumables.SetActive(false);
		}

		EVTELIX.Network.Thrift.Model.Price crewMemberPrice = null;

		if (crewMemberSpeciality.HasValue)
		{
			missingCrewMember.SetActive(true);
			foreach (var go in members)
			{
				// Crew icons are named "CrewMember-<speciality>", and only the one whose suffix
				// matches the speciality's enum name stays active.
				go.SetActive(go.name.Replace("CrewMember-", string.Empty).Equals(crewMemberSpeciality.ToString()));
			}
			// The activation price comes from the settings price list for this speciality.
			crewMemberPrice = _settings.GetPrice(network_commonConstants.CREW_AWAKE_PRICELIST[crewMemberSpeciality.Value]);
			memberActivationPrice.Init(crewMemberPrice.PremiumAmount);
		}
		else
		{
			missingCrewMember.SetActive(false);
		}

		//settings positions according to posible missing resources
		if (missingFunds.activeSelf)
		{
			// Funds sit left of the consumables list, one 100 step further left per extra column:
			// 3 columns give x = -410 - 200 = -610, shrunk to 0.85.
			missingFunds.transform.localPosition = missingConsumables.activeSelf ? new Vector3(-410 - (consumablesList.columns-1) * 100, 100, 0) : new Vector3(0, 100, 0);
			missingFunds.transform.localScale = missingConsumables.activeSelf ? new Vector3(0.85f, 0.85f, 1f) : Vector3.one;
		}
		if (missingConsumables.activeSelf)
		{
			// Positions are reset to absolute values first so the relative shifts below don't
			// accumulate over repeated Init calls.
			missingConsumables.transform.localPosition = new Vector3(0, 145, 0);
		}
		// The crew panel goes to x = 730 whenever funds are shown, and to 530 with consumables
		// alone, which then move 200 left.
		if (missingCrewMember.activeSelf)
		{
			if (missingFunds.activeSelf && missingConsumables.activeSelf)
			{
				missingCrewMember.transform.localPosition = new Vector3(730, 100, 0);
			}
			else if (missingFunds.activeSelf && !missingConsumables.activeSelf)
			{
				missingCrewMember.transform.localPosition = new Vector3(730, 100, 0);
			}
			else if (!missingFunds.activeSelf && missingConsumables.activeSelf)
			{
				missingCrewMember.transform.localPosition = new Vector3(530, 100, 0);
				missingConsumables.transform.localPosition = missingConsumables.transform.localPosition - new Vector3(200, 0, 0);
			}
			else
			{
				// set crew if only crew is missing and hide first title
				missingCrewMember.transform.localPosition = new Vector3(0, 100, 0);
				// With only the crew missing, the panel is centred and the header object is
				// hidden.
				hideIfOnlyCrewMemberObject.SetActive(false);
			}
		}
		else if (missingFunds.activeSelf && missingConsumables.activeSelf)
		{
			// Without a crew panel, both remaining panels move 200 right to recentre the pair.
			missingFunds.transform.localPosition = missingFunds.transform.localPosition + new Vector3(200, 0, 0);
			missingConsumables.transform.localPosition = missingConsumables.transform.localPosition + new Vector3(200, 0, 0);
		}

		_priceAlternative = new EVTELIX.Network.Thrift.Model.Price();
		// Starts as a full copy of the original price, not of the shortfall.
		_priceAlternative.Add(price);



                if (missingFunds.activeSelf || missingConsumables.activeSelf) {
                if (_priceAlternative.PremiumAmount == 0) {
                    // Only used when funds or consumables are short and the price carries no
                    // premium amount of its own.
                    _priceAlternative.CalculateMissingPremiumIfRequired(_settings, _settings.Profile, car);
                }
            }


		if (missingCrewMember && crewMemberPrice != null)
		{
			// The Thrift isset flag decides whether the crew premium replaces an unset amount or
			// is added to an existing one.
			if (!_priceAlternative.__isset.premiumAmount)
			{
				_priceAlternative.PremiumAmount = crewMemberPrice.PremiumAmount;
			}
			else
			{
				_priceAlternative.PremiumAmount += crewMemberPrice.PremiumAmount;
			}
		}

		//show only the crew price when there is only missing crew
		if (missingCrewMember.activeSelf && !missingFunds.activeSelf && !missingConsumables.activeSelf && crewMemberPrice != null)
		{
			// Shows only the crew price when nothing else is missing; otherwise the combined
			// premium is displayed.
			premiumAmount.Init(crewMemberPrice.PremiumAmount);
		}
		else
		{
			premiumAmount.Init(_priceAlternative.PremiumAmount);
		}

		uiScreen.Activate();
	}

	void OnBackPressed()
	{
		if (_onNo != null)
			_onNo();

		uiScreen.Deactivate();
	}

	void OnConfirmPressed()
	{
		// When the profile can't afford the premium, this popup stays open, onYes is not called,
		// and a not-enough-premium popup opens instead.
		if (!_priceAlternative.IsEnoughPremiumFunds(_settings.Profile))
		{
			UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughPremium");
			return;
		}

		if (_onYes != null)
			_onYes(_priceAlternative);

		uiScreen.Deactivate();
	}
}
