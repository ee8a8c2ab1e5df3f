/*
 * Base for screens that use the customization environment. On activation it enables that
 * environment's view controller and asks the garage environment to show the profile's current car.
 * Only when that display callback runs does it mark the screen activated, hide the loading screen
 * and call OnEnvironmentReady for subclasses.
 */
using EVTELIX;
using UnityEngine;

public class AbstractCustomizationScreen : UIScreenAbstractController
{
    [Inject]
    protected EnvironmentManager _garageManager;

    [Inject]
    protected Settings _settings;

    [Inject]
    protected PurchaseManager _purchaseManager;

    [Inject]
    protected UIAssetManager _uiAssetManager;

    [Inject]
    protected DecalLibrary _decalLibrary;

	[Inject]
	protected FlurryAnalytics flurryAnalytics;

	[Inject]
	protected FlurryEvents flurryEvents;

	private bool _activated;

	private CustomizationEnvironment _environment;

	protected bool activated
	{
		get
		{
			return this._activated;
		}
	}

	protected CustomizationEnvironment environment
	{
		get
		{
			// Looked up on first use and cached for later calls.
			if (this._environment == null)
			{
				this._environment = this._garageManager.GetEnvironment<CustomizationEnvironment>();
			}
			return this._environment;
		}
	}

	protected override void OnActivated()
	{
		this._garageManager.GetEnvironment<CustomizationEnvironment>().viewController.enabled = true;
		this._garageManager.GetGarageEnvironment().ShowPlayerCar(this._settings.Profile.PlayerCars.CurrentCar, delegate
		{
			// Set inside the callback, so activated stays false while the car is still being
			// shown.
			this._activated = true;
			UIScreenStaticManager.HideLoadingScreen();
			this.OnEnvironmentReady();
		});
	}

	protected virtual void OnEnvironmentReady()
	{
	}
}
