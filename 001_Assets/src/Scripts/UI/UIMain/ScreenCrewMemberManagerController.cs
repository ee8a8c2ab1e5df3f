/*
 * Lets the player buy a pack of races for the manager crew member. Activation wires the checkbox
 * animation callbacks, fills the variant names from _nums, the prices for variants 1 to 3 and the
 * races-left label, then checks the first variant. The chosen variant is never stored;
 * selectedVariant rescans the checkboxes on each read. Accepting checks availability and funds,
 * routes a sleeping member through the not-enough popup with DoManagerAction as its continuation,
 * and refreshes the labels and crew icons once the purchase completes.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenCrewMemberManagerController : UIScreenAbstractController 
{
    [Inject]
    private EVTELIX.Settings _settings;
    [Inject]
    private CrewManager crewManager;

    [SerializeField]
    private UIAnimatedCheckbox[] variantSelectionButtons;

    [SerializeField]
    private UILabel[] variantNames;

    [SerializeField]
    private ScreenPremiumAmountLabel[] variantPrices;

    [SerializeField]
    private UILabel labelRacesLeft;

    [SerializeField] 
    private ScreenCrewMemberIcon memberIcon;

    [SerializeField]
    private UILabel _labelActionDescription;



    /// <summary>
    /// Race counts shown for each variant. Index i lines up with the checkbox, name and price
    /// arrays, so none of those arrays may be longer than four.
    /// </summary>
    private int[] _nums = new[] {3, 10, 50, 200};
	
	private void OnScreenActivated() 
	{
        DependencyInjector.Inject(this);
        foreach (UIAnimatedCheckbox button in variantSelectionButtons)
        {
            button.onAnimationFinishedForcedEvent = OnVariantAnimationFinished;
        }

        for (int i = 0; i < variantNames.Length; i++)
        {
            // For i = 2 the "{1}" placeholder becomes "50".
            variantNames[i].text = Localization.instance.Get("labelManagerVariant").Replace("{1}", _nums[i].ToString("0"));
        }

	    // Only variants 1 to 3 get a price label here; index 0 keeps whatever the scene set up.
	    variantPrices[1].Init(_settings.GetPrice(network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID).PremiumAmount);
        variantPrices[2].Init(_settings.GetPrice(network_commonConstants.CREW_MANAGER_50_RACES_PRICE_ID).PremiumAmount);
        variantPrices[3].Init(_settings.GetPrice(network_commonConstants.CREW_MANAGER_200_RACES_PRICE_ID).PremiumAmount);

        labelRacesLeft.text = Localization.instance.Get("labelManagerRacesLeft").Replace("{1}", _settings.Profile.ManagerRacesCount.ToString("0"));

        SetVariant(variantSelectionButtons[0].gameObject); //Select 3 races by default
	}

    private void SetVariant(GameObject buttonGO)
    {
        foreach (UIAnimatedCheckbox button in variantSelectionButtons)
        {
            // Checks exactly the matching button and clears the rest, so the buttons act as a
            // radio group.
            button.isChecked = (button.gameObject == buttonGO);
        }
    }

    private void OnVariantAnimationFinished()
    {
        if (selectedVariant >= 0)
        {
            _labelActionDescription.text =
            Localization.instance.Get("labelManagerActionDescription")
                    .Replace("{1}", _nums[selectedVariant].ToString("0"));
        }
        else
        {
            _labelActionDescription.text = "---";
        }
    }

    /// <summary>
    /// Returns the index of the first checked button, or -1 when none is checked; each read loops
    /// over all the buttons.
    /// </summary>
    private int selectedVariant
    {
        get
        {
            for (int buttonsId = 0; buttonsId < variantSelectionButtons.Length; buttonsId++)
            {
                if (variantSelectionButtons[buttonsId].isChecked)
                {
                    return buttonsId;
                }
            }
            return -1;
        }
    }

    private void OnAcceptPressed()
    {
        if (memberIcon.IsMemberAvailable())
        {

            Price price;
            if (selectedVariant == 1)
            {
                price = _settings.GetPrice(network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID);
            }
            else if (selectedVariant == 2)
            {
                price = _settings.GetPrice(network_commonConstants.CREW_MANAGER_50_RACES_PRICE_ID);
            }
            else if (selectedVariant == 3)
            {
                price = _settings.GetPrice(network_commonConstants.CREW_MANAGER_200_RACES_PRICE_ID);
            }
            else
            {
                // Variant 0 and no selection both use a default-constructed Price.
                price = new Price();
            }

            // Affordability is tested before sleep state, so a short balance always opens the
            // premium popup instead of the crew popup.
            if (!price.IsEnough(_settings.Profile))
            {
                UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughPremium");
            }
            else if (memberIcon.IsMemberSleeps())
            {
                UIScreenStaticManager.ShowNotEnoughPopup(
                    price,
                    _settings.Profile.PlayerCars.CurrentCar.StockCar,
                    CrewSpeciality.MANAGER, 
                    DoManagerAction);
            }
            else
            {
                DoManagerAction(price);
            }
        }
        else
        {
            UIScreenStaticManager.Alert("Crew member not available");
        }
    }

    private void DoManagerAction(Price price)
    {
        // Stays null for variant 0 or no selection.
        int? variantRaceCount = null;
        if (selectedVariant == 1)
        {
            variantRaceCount = network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID;
        }
        else if (selectedVariant == 2)
        {
            variantRaceCount = network_commonConstants.CREW_MANAGER_50_RACES_PRICE_ID;
        }
        else if (selectedVariant == 3)
        {
            variantRaceCount = network_commonConstants.CREW_MANAGER_200_RACES_PRICE_ID;
        }

        // The completion callback rereads ManagerRacesCount from the profile and refreshes every
        // crew member icon.
        crewManager.UseCrewManager(_settings.Profile, price, variantRaceCount, () =>
        {
            labelRacesLeft.text = Localization.instance.Get("labelManagerRacesLeft").Replace("{1}", _settings.Profile.ManagerRacesCount.ToString("0"));
            ScreenCrewMemberIcon.RefreshAll();
        });
    }

}
