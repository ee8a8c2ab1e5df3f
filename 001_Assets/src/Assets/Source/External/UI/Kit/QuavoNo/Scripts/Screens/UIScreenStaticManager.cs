/*
 * Static entry point for screens under the UIRoot named "UI". It creates, finds and replaces them,
 * builds popups from named prefabs, drives the loading overlay and starts async scene loads.
 * InstantiateScreen parents the prefab under Root and attaches the callbacks. It then calls
 * Activate before the new screen's Start, so activation and fade-in happen on its first frame.
 * ChangeScreen destroys the screen that owns a widget and creates the replacement only once the
 * hide fade is done. The loading overlay lives under a separate root that InstantiateLoadingRoot
 * must create first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public static class UIScreenStaticManager
{
    public delegate void ScreenInstantiatedCallback(GameObject screen);

    /// <summary>
    /// Raised for each screen created by either InstantiateScreen variant, after activation has
    /// been requested.
    /// </summary>
    public static event ScreenInstantiatedCallback onScreenInstantiated;

	/// <summary>
	/// These are method names that UIScreen calls through SendMessage; a receiver must declare a
	/// method with exactly the same name.
	/// </summary>
	public static string MESSAGE_NAME_SHOWN = "OnScreenShown";
	public static string MESSAGE_NAME_HIDDEN = "OnScreenHidden";
	public static string MESSAGE_NAME_ACTIVATED = "OnScreenActivated";
	public static string MESSAGE_NAME_DEACTIVATED = "OnScreenDeactivated";
	public static string MESSAGE_NAME_START_HIDING = "OnScreenStartHiding";
	public static string MESSAGE_NAME_START_SHOWING = "OnScreenStartShowing";
	public static string MESSAGE_NAME_HARDWARE_BACK_PRESSED = "OnScreenHardwareBackPressed";

    public class TooManyScreensException : Exception
    {
        public TooManyScreensException()
        {
        }
    }

	public delegate void DelegateCallback(UIScreen screen);
	
	/// <summary>
	/// Holds the name passed to LoadScene(name, firstScreen) until ResetFirstSceneScreen clears it;
	/// nothing in this class reads it.
	/// </summary>
	public static string FirstSceneScreen { get; private set; }

    #region Base screens functions

    public static UIRoot Root
    {
        // Enumerable.First throws when no root is named "UI", so this getter never returns null.
        get { return UIRoot.list.First(r => r.name == "UI"); }
    }

    public static GameObject InstantiateScreenWithoutActivation(GameObject screenPrefab)
    {
        var parentTransform = Root.transform;

        // With 7 children an eighth screen is still allowed; with 8 or more the call throws.
        if (parentTransform.childCount > 7)
            throw new TooManyScreensException();

        var go = screenPrefab.Instantiate(parentTransform);

        // margin is never reset, so the third screen ever created lands at y = -30 in world space.
        go.transform.position = Vector3.down * (++margin) * 10; //to send it outside the screen while hidden

        return go;
    }
    static int margin = 0;

    public static GameObject InstantiateScreen(string screenPrefabName)
    {
        return InstantiateScreen(DependencyInjector.Resolve<UIAssetManager>().GetPrefab(screenPrefabName));
    }

    public static GameObject InstantiateScreen(GameObject screenPrefab)
    {
        return InstantiateScreen(screenPrefab, null, null);
    }

    public static GameObject InstantiateScreen(GameObject screenPrefab, DelegateCallback callbackActivate)
    {
        return InstantiateScreen(screenPrefab, callbackActivate, null);
    }

    public static GameObject InstantiateScreen(string screenPrefabName, DelegateCallback callbackActivate)
    {
        return InstantiateScreen(DependencyInjector.Resolve<UIAssetManager>().GetPrefab(screenPrefabName), callbackActivate, null);
    }


    public static GameObject InstantiateScreen(string screenPrefabName, DelegateCallback callbackActivate, DelegateCallback callbackDeactivate)
    {
        return InstantiateScreen(DependencyInjector.Resolve<UIAssetManager>().GetPrefab(screenPrefabName), callbackActivate, callbackDeactivate);
    }

    /// <summary>
    /// The callbacks are subscribed before Activate, so they are in place when the new screen's
    /// Start fires onActivated. If activateOnInstantiation is false, activating is left to the
    /// caller.
    /// </summary>
    public static GameObject InstantiateScreen(GameObject screenPrefab, DelegateCallback callbackActivate, DelegateCallback callbackDeactivate)
    {
        GameObject go = InstantiateScreenWithoutActivation(screenPrefab);

        UIScreen screen = go.GetComponent<UIScreen>();

        if (callbackActivate != null)
            screen.onActivated += callbackActivate;

        if (callbackDeactivate != null)
            screen.onDeactivated += callbackDeactivate;

        if (screen.activateOnInstantiation)
            screen.Activate();

        if(onScreenInstantiated != null)
            onScreenInstantiated(go);

        return go;
    }

    public static T InstantiateScreen<T>(GameObject screenPrefab) where T : Component
    {
        return InstantiateScreen<T>(screenPrefab, null, null);
    }

    public static T InstantiateScreen<T>(string screenPrefabName) where T : Component
    {
        return InstantiateScreen<T>(screenPrefabName, null, null);
    }
    public static T InstantiateScreen<T>(GameObject screenPrefab, DelegateCallback callbackActivate) where T : Component
    {
        return InstantiateScreen<T>(screenPrefab, callbackActivate, null);
    }

    public static T InstantiateScreen<T>(string screenPrefabName, DelegateCallback callbackActivate) where T : Component
    {
        return InstantiateScreen<T>(screenPrefabName, callbackActivate, null);
    }


    public static T InstantiateScreen<T>(string screenPrefabName, DelegateCallback callbackActivate, DelegateCallback callbackDeactivate) where T : Component
    {
        return InstantiateScreen<T>(DependencyInjector.Resolve<UIAssetManager>().GetPrefab(screenPrefabName), callbackActivate, callbackDeactivate);
    }

    /// <summary>
    /// Returns T from the screen's root object, otherwise from the first child that has it; null if
    /// neither has it.
    /// </summary>
    public static T InstantiateScreen<T>(GameObject screenPrefab, DelegateCallback callbackActivate, DelegateCallback callbackDeactivate) where T : Component
    {
        GameObject go = InstantiateScreenWithoutActivation(screenPrefab);

        UIScreen screen = go.GetComponent<UIScreen>();

        if (callbackActivate != null)
            screen.onActivated += callbackActivate;

        if (callbackDeactivate != null)
            screen.onDeactivated += callbackDeactivate;

        if (screen.activateOnInstantiation)
            screen.Activate();

        if (onScreenInstantiated != null)
            onScreenInstantiated(go);

        T component = go.GetComponent<T>();
        if (component == null)
            component = go.GetFirstChildrenByType<T>();

        return component;
    }
    #endregion

    #region Alerts

    public static GameObject Alert(string text)
    {
        return Alert(text, null, null);
    }

    public static GameObject Alert(string text, DelegateCallback callbackActivate)
    {
        return Alert(text, callbackActivate, null);
    }

    /// <summary>
    /// Alert and AlertLeft share one popup prefab: this one fills the "Label-Text" label and turns
    /// off the left-aligned one, and AlertLeft does the reverse.
    /// </summary>
    public static GameObject Alert(string text, DelegateCallback callbackActivate, DelegateCallback callbackDeactivate)
    {
        HideLoadingScreen();

        GameObject screen = InstantiateScreen("Popup-AbstractMessage", callbackActivate, callbackDeactivate);
        screen.GetFirstChildByName("Label-Text").GetComponent<UILabel>().text = text;
        screen.GetFirstChildByName("Label-Text-Left").SetActive(false);

        return screen;
    }

    public static GameObject AlertLeft(string text)
    {
        return AlertLeft(text, null, null);
    }

    public static GameObject AlertLeft(string text, DelegateCallback callbackActivate)
    {
        return AlertLeft(text, callbackActivate, null);
    }

    public static GameObject AlertLeft(string text, DelegateCallback callbackActivate, DelegateCallback callbackDeactivate)
    {
        HideLoadingScreen();

        GameObject screen = InstantiateScreen("Popup-AbstractMessage", callbackActivate, callbackDeactivate);
        screen.GetFirstChildByName("Label-Text").SetActive(false);
        GameObject label = screen.GetFirstChildByName("Label-Text-Left");
        label.SetActive(true);
        label.GetComponent<UILabel>().text = text;

        return screen;
    }

    public static GameObject Ticker(string text, DelegateCallback callbackActivate = null, DelegateCallback callbackDeactivate = null)
    {
        HideLoadingScreen();

        GameObject screen = InstantiateScreen("Popup-Ticker", callbackActivate, callbackDeactivate);
        screen.GetFirstChildByName("Label-Text").GetComponent<UILabel>().text = text;

        return screen;
    }

    #endregion

    #region Confirms

    /// <summary>
    /// Init runs in the same call as instantiation, before the new screen's Start sends its
    /// activation messages.
    /// </summary>
    public static void Confirm(string message, string okText, string cancelText, Action onOk, Action onCancel = null)
    {
        HideLoadingScreen();

        var confirm = InstantiateScreen<ScreenAbstractConfirmController>("Popup-AbstractConfirm");
        confirm.Init(message, okText, cancelText, onOk, onCancel);
    }

    public static void ConfirmPremiumPrice(string message, string okText, string cancelText, int premiumFunds, Action onOk, Action onCancel = null)
    {
        HideLoadingScreen();

        var confirm = InstantiateScreen<ScreenAbstractConfirmController>("Popup-AbstractConfirm-PremiumPrice");
        confirm.Init(message, okText, cancelText, premiumFunds, onOk, onCancel);
    }

    #endregion

    #region ShopConfirms

    /// <summary>
    /// Unlike the alert and confirm helpers, this one leaves the loading screen as it is and
    /// returns the controller to the caller.
    /// </summary>
    public static ScreenNotEnoughtFundsOrResourcesController ShowNotEnoughPopup(Price price, Car car, CrewSpeciality? crewMemberSpeciality, 
        Action<Price> onYes, Action onNo = null)
    {
        var notEnoughPopup = InstantiateScreen<ScreenNotEnoughtFundsOrResourcesController>("Popup-NotEnoughFundsOrResources");
        notEnoughPopup.Init(price, car, crewMemberSpeciality, onYes, onNo);

        return notEnoughPopup;
    }
	#endregion

	#region Loading Screen

	/// <summary>
	/// Turns FPS recording back on. It needs InstantiateLoadingRoot to have run first, because
	/// GetLoadingScreen returns null otherwise.
	/// </summary>
	public static GameObject HideLoadingScreen()
	{
	    FpsMeter.isRecordingFps = true;
		GameObject loadingScreen = GetLoadingScreen();
		loadingScreen.GetComponent<LoadingScreen>().Hide();
		return loadingScreen;
	}

	/// <summary>
	/// Pauses FPS recording; the callback is passed on only if the loading screen is not already
	/// shown.
	/// </summary>
	public static LoadingScreen ShowLoadingScreen(Action callback = null)
	{
	    FpsMeter.isRecordingFps = false;
		GameObject loadingScreen = GetLoadingScreen();
		LoadingScreen loadingComp = loadingScreen.GetComponent<LoadingScreen>();

        if(!loadingComp.Shown)
		    loadingComp.Show(callback);

		return loadingComp;
    }

    static GameObject loadingRoot;

	/// <summary>
	/// Only the first call instantiates; later calls are ignored. The root is not parented under
	/// the UI root.
	/// </summary>
	public static void InstantiateLoadingRoot(GameObject prefab)
	{
        if (loadingRoot == null)
        {
            loadingRoot = UnityEngine.Object.Instantiate(prefab) as GameObject;
        }
	}

	public static GameObject GetLoadingScreen()
	{
        // The loading screen is expected as the first child of the loading root.
        return loadingRoot != null ? loadingRoot.transform.GetChild(0).gameObject : null;
	}

	#endregion

	/// <summary>
	/// Looks the name up among Root's descendants by GameObject name.
	/// </summary>
	public static GameObject GetScreen(string screenName)
	{
		GameObject screen = Root != null ? Root.gameObject.GetFirstChildByName(screenName) : null;
		return screen;
	}

    /// <summary>
    /// Проверяет, отображен ли UIScreen с заданным именем
    /// </summary>
    public static bool IsScreenVisible(string screenName)
    {
        // The first UIScreen with a matching name decides the result; false if none matches.
        UIScreen[] screens = UIScreenStaticManager.Root.GetComponentsInChildren<UIScreen>();

        foreach (UIScreen screen in screens)
            if (screen.name.Equals(screenName))
                return screen.visible;

        return false;
    }

    /// <summary>
    /// То же что и GetScreen, но делает GetComponent в конце
    /// </summary>
    public static UIScreen GetUIScreen(string screenName)
    {
        GameObject screen = GetScreen(screenName);
        return screen != null ? screen.GetComponent<UIScreen>() : null;
    }

    public static void ChangeScreen(GameObject widget, string screenPrefabName)
    {
        UIScreen screen = GetGameObjectParentUIScreen(widget);
        GameObject prefab = DependencyInjector.Resolve<UIAssetManager>().GetPrefab(screenPrefabName);
        ChangeScreen(screen, prefab, true);
    }

    public static void ChangeScreen(GameObject widget, GameObject screenPrefab)
    {
		UIScreen screen = GetGameObjectParentUIScreen(widget);
		ChangeScreen(screen, screenPrefab, true);
	}

    public static void ChangeScreen(GameObject widget, string screenPrefabName, bool hideLoading)
    {
        UIScreen screen = GetGameObjectParentUIScreen(widget);
        GameObject prefab = DependencyInjector.Resolve<UIAssetManager>().GetPrefab(screenPrefabName);
        ChangeScreen(screen, prefab, hideLoading);
    }
	
	public static void ChangeScreen(GameObject widget, GameObject screenPrefab, bool hideLoading)
    {
		UIScreen screen = GetGameObjectParentUIScreen(widget);
		ChangeScreen(screen, screenPrefab, hideLoading);
	}
	
	static void ChangeScreen(UIScreen screen, GameObject screenPrefab, bool hideLoading)
	{
        // Nothing happens if the screen or prefab is null or the screen is mid-fade, which also
        // ignores repeated requests during a hide.
        if (screen != null && !screen.IsAnimating() && screenPrefab != null)
        {
            screen.Deactivate(() => {
                // With hideLoading, the new screen's onActivated hides the loading screen and
                // ignores its UIScreen argument.
                InstantiateScreen(screenPrefab, hideLoading ? _ => HideLoadingScreen() : (DelegateCallback)null);
            });
        }
	}
	
	/// <summary>
	/// Walks up from the widget and returns the first UIScreen found on the way, or null.
	/// </summary>
	public static UIScreen GetGameObjectParentUIScreen(GameObject objGO)
    {
		var t = objGO.transform;
		var screen = t.GetComponent<UIScreen>();

		while(screen == null && t.parent != null)
		{
			screen = t.GetComponent<UIScreen>();
			t = t.parent;
		};

		return screen;
	}

    public static bool IsLoadingScreenVisible()
    {
        GameObject loadingScreen = GetLoadingScreen();
        return loadingScreen.GetComponent<LoadingScreen>().Shown;
    }

    public static void ResetFirstSceneScreen()
    {
        FirstSceneScreen = null;
    }

    /// <summary>
    /// Records which screen to open first, then loads the scene as LoadScene(name) does.
    /// </summary>
    public static void LoadScene(string name, string firstScreen)
	{
		FirstSceneScreen = firstScreen;
		LoadScene(name);
	}
	
    static string loadingLevel;
	
	/// <summary>
	/// The coroutine runs on the ApplicationEventDispatcher, because a static class cannot start
	/// coroutines itself.
	/// </summary>
	public static void LoadScene(string name)
	{
        loadingLevel = name;

		ShowLoadingScreen(null);

        StartLoadingCoroutine();
	}

    static void StartLoadingCoroutine()
	{
        DependencyInjector.Resolve<ApplicationEventDispatcher>().StartCoroutine(LoadSceneAsync());
	}

    static IEnumerator LoadSceneAsync()
    {
        // Waits one frame, so the loading screen shown just before can render before the load
        // starts.
        yield return null;

        // Reads the static loadingLevel at this point, so if two LoadScene calls come in one
        // frame, the later name is used.
        Application.LoadLevelAsync(loadingLevel);
    }
}
