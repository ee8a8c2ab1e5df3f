/*
 * Fills an info panel for one achievement level: a title, the points still needed and one reward.
 * The reward is the first unlocked car, otherwise the first unlocked decal, otherwise premium
 * funds. Both the AchievementLevel setter and OnScreenActivated call Init, which draws only when a
 * level is set and the screen is active, so the level can be assigned before or after activation.
 * OnScreenActivated injects the dependencies and hides all three reward panels first. Init itself
 * never hides them, so a panel it turns on stays on until the next activation.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;
using EVTELIX;
using System.Linq;
using static EVTELIX.Cars;
using NUnit.Framework;

public class AchievementLevelInfoController : UIScreenAbstractController 
{
    [Inject]
    private Settings _settings;
    [Inject]
    private CarAssetManager _carAssetManager;
    [Inject]
    private DecalLibrary _decalLibrary;

	private AchievementLevel _achievementLevel;

    [SerializeField]
    private UILabel LabelTitle;
    [SerializeField]
    private UILabel LabelPoints;

    [SerializeField]
    private GameObject InfoCarGO;    
    [SerializeField]
    private UITexture CarBrandLogoTexture;
	[SerializeField]
	private UILabel CarNameLabel;
    [SerializeField]
    private ScreenClassTierElement CarClassTierElement;
    
    [SerializeField]
    private GameObject InfoCustomizationGO;
    [SerializeField]
    private UITexture CustomizationTexture;

    [SerializeField]
    private GameObject InfoPremiumGO;
    [SerializeField]
    private ScreenPremiumAmountLabel PremiumLabel;


    public AchievementLevel AchievementLevel
    {
        get
        {
            return _achievementLevel;
        }
        set
        {
            _achievementLevel = value;
            Init();
        }
    }


    private void OnScreenActivated()
    {
        DependencyInjector.Inject(this);

        InfoCarGO.SetActive(false);
        InfoCustomizationGO.SetActive(false);
        InfoPremiumGO.SetActive(false);

        Init();
    }

    private void Init ()
    {
		// Returning early here means _settings is not read before OnScreenActivated has run the
		// injection.
		if (AchievementLevel == null || !uiScreen.activated)
		{
			return;
		}

		LabelTitle.text = Localization.instance.Get("labelAchievementLevelTitle")
				.Replace("{1}", AchievementLevel.Level.ToString("0"));

		// For example, a level at 500 points with 320 in the profile shows 180 remaining. A result
		// of 0 or less shows the gained text instead.
		int remainPointsString = AchievementLevel.Points - _settings.Profile.AchievementPoints;
		if (remainPointsString > 0)
		{
			LabelPoints.text = Localization.instance.Get("labelAchievementLevelPoints")
				.Replace ("{1}",remainPointsString.ToString("0"));
		}
		else
		{
			LabelPoints.text = Localization.instance.Get("labelAchievementLevelGained");
		}
    
		// The __isset flags guard against lists that were never set. Cars take precedence over
		// decals, and premium funds are the fallback when neither list has entries.
		if (AchievementLevel.__isset.unlockCars && AchievementLevel.UnlockCars.Count > 0)
		{
			InitCar();
		}
		else if (AchievementLevel.__isset.unlockCustomizationAssets && AchievementLevel.UnlockCustomizationAssets.Count > 0)
		{
			InitCustomization();
		}
		else
		{
			InitPremium();
		}
    }

    private void InitCar ()
    {
        // Only the first unlocked car is shown. If the lookup gives null, the car panel stays
        // hidden.
        EVTELIX.Cars.Car car = _settings.Cars [AchievementLevel.UnlockCars.First()];
        if (car != null)
        {
            InfoCarGO.SetActive (true);

            CarClassTierElement.Init (car.Class, car.Tier);
            CarNameLabel.text = car.ModelName;

            Texture2D carBrandLogo = _carAssetManager.GetBrandLogo (car.BrandName);
            if (carBrandLogo != null)
            {
                CarBrandLogoTexture.gameObject.SetActive (true);
                CarBrandLogoTexture.mainTexture = carBrandLogo;
            }
            else
            {
                CarBrandLogoTexture.gameObject.SetActive (false);
            }
        }
    }

    private void InitCustomization ()
    {
		// The texture stays hidden until the icon arrives, so no stale picture shows. If the decal
		// or its icon is missing, the panel stays visible without a picture.
		CustomizationTexture.gameObject.SetActive(false);
        InfoCustomizationGO.SetActive (true);

        int decalID = AchievementLevel.UnlockCustomizationAssets.First();
        // The decal is matched by id among the current car's stock customizations.
        var decals = _settings.Profile.PlayerCars.CurrentCar.StockCar.Customizations.Decals;
        var decal = decals.FirstOrDefault(customInfo => customInfo.Id == decalID);
        if (decal != null)
        {
            _decalLibrary.requestIcons(new []{decal.AssetName}, (UnityEngine.Texture2D[] icons) => 
            {     
                if (icons != null && icons.Length > 0 && icons[0] != null)
                {
					CustomizationTexture.gameObject.SetActive(true);
                    CustomizationTexture.mainTexture = icons[0];                  
                }
            });
        }

    }

    private void InitPremium()
    {
        InfoPremiumGO.SetActive (true);
        PremiumLabel.Init (AchievementLevel.PremiumFunds);
    }
}
