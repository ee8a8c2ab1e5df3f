/*
 * Drives the car shop's main screen. A list of cars calls Refresh with a car id, which syncs the
 * info panels and asks the garage environment to load that car's stock model. While a car loads,
 * CarCanBeSwitched and CanPreview are false and a loading indicator slides in; CarLoaded sets both
 * back to true and slides it out. Navigation handlers check the name of the last animated button
 * that was pressed, so a press acts only on its own button. The two static filters are mutually
 * exclusive and, being static, outlive the screen instance.
 */
using System;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;


public class ShopMainScreen : UIScreenAbstractController
{
    [Inject] EVTELIX.Settings settings;
	[Inject] UIAssetManager uiAssetManager;
    [Inject] EnvironmentManager garageManager;
	[Inject] BundleDownloadManager bundleDownloadManager;

    [SerializeField] Camera screenCamera;
    [SerializeField] ShopCarsList carsList;
    [SerializeField] Transform leftDecor;
    [SerializeField] Transform rightDecor;
    [SerializeField] Transform loadingIndicator;
    [SerializeField] ShopCarParameters carParameters;
    [SerializeField] UIButtonAnimatedDisabler filtersButton;
    [SerializeField] UIButtonAnimationColorScaleList[] ScreenAnimatedButtons;

    private ScreenPlayerCurrentCarInfo carInfoPanel;

    private ScreenPlayerCurrentCarInfo CarInfoPanel
    {
        get { return carInfoPanel ?? (carInfoPanel = gameObject.GetFirstChildrenByType<ScreenPlayerCurrentCarInfo>()); }
    }

    public bool CanPreview { get; private set; }
    public bool CarCanBeSwitched { get; private set; }
    public int CurrentShownCarId { get; private set; }

    /// <summary>
    /// Setting either filter clears the other, so at most one of brand or class-tier filtering is
    /// active at a time.
    /// </summary>
    static int? brandFilter = null;
    public static int? BrandFilter 
    { 
        set
        {
            brandFilter = value;
            classTierFilter = null;
        }
        get { return brandFilter; }
    }
    
    static CarClassTierKey[] classTierFilter = null;
    public static CarClassTierKey[] ClassTierFilter
    {
        set
        {
            classTierFilter = value;
            brandFilter = null;
        }
        get
        {
            return classTierFilter;
        }
    }

    protected override void OnActivated()
    {
        // The handlers gate on this name, so it is cleared on activation and recorded by every
        // animated button when its animation starts.
        pressedButtonName = string.Empty;
        foreach (var anim in ScreenAnimatedButtons)
            anim.OnAnimationStarted = OnSomeButtonPressed;

        // Set before InitEnvironmentView so that, if a car is already shown, the indicator
        // animates toward its off-screen target.
        CarCanBeSwitched = true;

        loadingIndicator.localPosition = new Vector3(GetNGUICenterPoint(), 0, 0);
        carParameters.Sync(null);

        InitEnvironmentView();
        carsList.Populate();
    }

    public void DisableNavigation()
    {
        uiScreen.backButton.GetComponent<UIButtonAnimatedDisabler>().SetEnabled(false);
        filtersButton.SetEnabled(false);
    }

    /// <summary>
    /// Entry point for showing a car: the panels update at once, but the 3D model is reloaded only
    /// when the garage's current car object has a different name than the car's AssetName.
    /// </summary>
    public void Refresh(int carId)
    {
        CurrentShownCarId = carId;

        var car = settings.Cars[CurrentShownCarId];

        CarInfoPanel.Sync(car);
        carParameters.Sync(car);

        var currentCar = garageManager.GetGarageEnvironment().CurrentCar;
        // The loading indicator is used only when a car is already on the podium; the very first
        // load skips the tween.
        if (currentCar == null || car.AssetName != currentCar.name)
            ShowCar(car, currentCar != null);
    }

    public void OfferDownloadCar(Car car)
    {
        // The loading screen is hidden before the download prompt opens. Confirming tells the car
        // list the car is ready; declining reloads this same screen.
        UIScreenStaticManager.HideLoadingScreen();

        var downloadCarsScreen = UIScreenStaticManager.InstantiateScreen<DownloadCarsScreen>("Popup-ConfirmDownloadCars");
        downloadCarsScreen.Init(car, 
            () => { carsList.OnCarDownloaded(car.Id); }, 
            () => { UIScreenStaticManager.ChangeScreen(gameObject, "Screen-ShopMain"); });
    }

    /// <summary>
    /// Direction depends on CarCanBeSwitched. With center 0: while loading (false), the indicator
    /// starts at 2000 and slides to 0; once loaded (true), it starts at 0 and slides to -2000.
    /// Without a tween it jumps straight to the target.
    /// </summary>
    private void AnimateLoadingIndicator(Action callback, bool useTween = true)
    {
        // Any tween still on the indicator is removed first, so a new Begin does not run alongside
        // the previous animation and its callback.
        DestroyLoadingIndicatorTween();

        loadingIndicator.SendMessage("OnActivate", !CarCanBeSwitched, SendMessageOptions.DontRequireReceiver);

        var targetPos = new Vector3(GetNGUICenterPoint() - (CarCanBeSwitched ? 2000 : 0), 0, 0);

        if (useTween) 
        {
            loadingIndicator.localPosition = new Vector3(GetNGUICenterPoint() + (CarCanBeSwitched ? 0 : 2000), 0, 0);    
            TweenPosition
                .Begin(loadingIndicator.gameObject, uiScreen.duration, targetPos)
                .onFinished = tweener => OnTweenFinish(callback, tweener);
        }
        else
        {
            loadingIndicator.localPosition = targetPos;
        }
    }

    private void OnTweenFinish(Action callback, UITweener tweener)
    {
        // The handler is detached before the callback runs so the same callback does not fire
        // again if the tweener is reused.
        tweener.onFinished = null;
        if (callback != null) callback();
    }

    /// <summary>
    /// Adds each decor's local x to its parent's local x, giving both in the grandparent's space,
    /// then averages them. Left -300 and right 500 give 100.
    /// </summary>
    private float GetNGUICenterPoint()
    {
        var leftDecorXInNGUI = leftDecor.localPosition.x + leftDecor.parent.localPosition.x;
        var rightDecorXInNGUI = rightDecor.localPosition.x + rightDecor.parent.localPosition.x;
        return (leftDecorXInNGUI + rightDecorXInNGUI) / 2f;
    }

    private void DestroyLoadingIndicatorTween()
    {
        var tween = loadingIndicator.GetComponent<UITweener>();
        if (tween == null) return;
        
        tween.enabled = false;
        DestroyImmediate(tween);
    }

    /// <summary>
    /// Centers the camera's view axis between the two decor objects as a fraction of screen width:
    /// screen x values of 200 and 600 on a 1000-pixel screen give 0.4, with y fixed at the middle.
    /// </summary>
    private void InitEnvironmentView()
    {
        var shopEnv = garageManager.GetEnvironment<ShopEnvironment>();

        shopEnv.viewController.enabled = true;

        shopEnv.viewController.SetInitial();

        var leftDecorX = screenCamera.WorldToScreenPoint(leftDecor.position).x;
        var rightDecorX = screenCamera.WorldToScreenPoint(rightDecor.position).x;
        var center = (leftDecorX + rightDecorX) / 2 / Screen.width;
        var centerVector = new Vector2(center, 0.5f);

        // When a car is already loaded, the view center is animated and the indicator slides away;
        // otherwise the center is set at once, since the first load will follow.
        if (garageManager.GetGarageEnvironment().CurrentCar != null)
        {
            CanPreview = true;
            StartCoroutine(ShopFreeViewCameraController.ChangeFovCenter(shopEnv, centerVector));
            AnimateLoadingIndicator(null);
        } 
        else 
        {
            shopEnv.SetFovCenter(centerVector);
        }
    }

    private void ShowCar(Car car, bool showLoading)
    {
        // Both flags stay false until CarLoaded, which blocks buying, filtering and previewing
        // while the model loads.
        CarCanBeSwitched = false;
        CanPreview = false;

        // With loading shown, the load starts only after the slide-in tween finishes.
        if (showLoading)
            AnimateLoadingIndicator(() => garageManager.ShowStockCar(car, CarLoaded));
        else
            garageManager.ShowStockCar(car, () => CarLoaded(false));
    }

    private void CarLoaded()
    {
        CarLoaded(true);
    }
    
    private void CarLoaded(bool useTween)
    {
        CarCanBeSwitched = true;
        CanPreview = true;

        AnimateLoadingIndicator(null, useTween);
    }

    string pressedButtonName;

    void OnSomeButtonPressed(GameObject buttonGO)
    {   	
        pressedButtonName = buttonGO.name;
    }

    void GoToFilter()
    {
        // Acts only if the Filters button was the last pressed and no car load is in progress; the
        // current car is unloaded before the filter screen opens.
        if(!pressedButtonName.Equals("Button-Filters") || !CanPreview)
            return;

        garageManager.GetGarageEnvironment().UnloadCurrentCar();
        UIScreenStaticManager.ChangeScreen(this.gameObject, uiAssetManager.GetPrefab("Screen-ShopFilterScreen"));
        CanPreview = false;
    }  

    void OnBackPressed()
    {
        if(!pressedButtonName.Equals("Button-Back"))
            return;

        UIScreenStaticManager.LoadScene("Garage");
    }

    void OnPreviewCar()
    {
        // Preview is meant for a press that recorded no button name, which keeps named buttons
        // from also opening the viewer.
        if (!string.IsNullOrEmpty(pressedButtonName) || !CanPreview)
            return;

        UIScreenStaticManager.ChangeScreen(this.gameObject, "Screen-Shop-ViewCar");
        CanPreview = false;
    }
}
