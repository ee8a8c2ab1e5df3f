/*
 * Base class for the garage scene, which shows one car on a podium and swaps it behind a screen
 * fade. ShowPlayerCar or ShowStockCar stores a callback, starts fading out and loads the car's
 * garage prefab. The car is instantiated only once both the fade has finished and the prefab has
 * arrived, whichever happens last; the callback then runs and the fade is reversed after the car
 * is placed. Player cars first wait for their decals to load. The stock path is chosen whenever a
 * stock car has been set. The class also plays the scene music, following the music option and
 * raising the volume gradually.
 */
using System;
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;
using Car = EVTELIX.Cars.Car;

[RequireComponent(typeof(AudioSource))]  
public abstract class AbstractGarageEnvironment : MonoBehaviour, ScreenFade.Listener
{
    /// <summary>
    /// Yaw in degrees given to each newly placed car. ModifyCarAngle measures angles relative to
    /// it.
    /// </summary>
    public float initialCarAngle = -140;
    
    [Inject]
    private CarAssetManager _carAssetManager;
    
    [Inject]
    private CarFactory _carFactory;

    [Inject]
    private DecalLibrary _decalLibrary;

    [Inject] 
    private StereoscopicCameraManager stereoscopicCameraManager;
    
    public Transform podiumTransform;
    public Transform pointOfInterest;

    public ScreenFade screenFade;
    public Camera mainCamera;

    public GarageCameraMover cameraMover;
    
    private CarGarage _currentCarPrefab;
    private CarGarage _currentCar;
    protected PlayerCar currentPlayerCar;
    private Car _currentStockCar;
    private Action onCarInstantiated;
    /// <summary>
    /// One of the two readiness flags that InstantiateCarIfReady needs; the loaded prefab is the
    /// other.
    /// </summary>
    private bool _sceneFaded;

    public CarGarage CurrentCar
    {
        get { return _currentCar; }
    }

    public PlayerCar CurrentPlayerCar
    {
        get { return currentPlayerCar; }
    }
    
    private void Awake()
    {
        DependencyInjector.Inject(this);
    }

    protected virtual void Start()
    {
        // Makes this object receive the fade events, such as onSceneFaded.
        screenFade.setListener(this);
        if (audio != null)
        {
            audio.Play();
        }
        stereoscopicCameraManager.InitStereoscopicCamera(mainCamera);
    }

    private void Update()
    {
        if (audio != null)
        {
            bool turnOff = !Options.IsMusicEnabled;
            if (audio.mute != turnOff)
            {
                audio.mute = turnOff;
            }
            if (!turnOff)
            {
                if (audio.isPlaying && audio.volume < 1)
                {
                    // Volume moves a fraction of the remaining gap toward 1 each frame. Example:
                    // at 0.5 with a 0.1 s frame it rises to 0.55.
                    audio.volume += (1 - audio.volume) * Time.deltaTime;
                }
            }
        }
    }
    
    public bool IsLoadingCar()
    {
        // A car counts as loading while the screen is fading in or waiting fully faded.
        return screenFade.state == ScreenFade.State.FadeIn || screenFade.state == ScreenFade.State.FadeWait;
    }

    public virtual void ShowPlayerCar(PlayerCar playerCar, Action callback)
    {
        onCarInstantiated = callback;

        // Re-showing the same instance runs the callback at once, with no fade and no reload.
        if (currentPlayerCar != null && ReferenceEquals(currentPlayerCar, playerCar))
        {
            onCarInstantiated();
        }
        else
        {
            currentPlayerCar = playerCar;
            // The listener is detached and onFadedCallback set, so the faded event reaches OnFaded
            // rather than onSceneFaded.
            screenFade.onFadedCallback = OnFaded;
            screenFade.setListener(null);
            screenFade.StartEffect(true);            
        }
    }

    void OnFaded()
    {
        screenFade.onFadedCallback = null;
        screenFade.setListener(this);      
        // The flag is set before the load starts, so a prefab that arrives immediately is
        // instantiated at once. The old car is unloaded while the screen is covered.
        _sceneFaded = true;
        UnloadCurrentCar();
        _carAssetManager.LoadGarageCarPrefab(currentPlayerCar.AssetName, delegate(CarGarage prefab) {
            OnCarLoaded(prefab);
        });
    } 

    public void ShowStockCar(Car car, Action callback)
    {
        onCarInstantiated = callback;
        _currentStockCar = car;
        // The stock path keeps the listener, so onSceneFaded sets the flag. The load runs in
        // parallel with the fade.
        screenFade.StartEffect(true);
        _carAssetManager.LoadGarageCarPrefab(car.AssetName, delegate(CarGarage prefab) {
            OnCarLoaded(prefab);
        });
    }

    private void OnCarLoaded(CarGarage prefab)
    {
        // Unity's overloaded comparison makes a destroyed component equal null, so a load that
        // finishes after this object is destroyed is ignored.
        if (this != null)
        {
            _currentCarPrefab = prefab;
            InstantiateCarIfReady();
        }
    }

    private void InstantiateCarIfReady()
    {
        // Whichever of the fade or the load completes second triggers instantiation.
        if (_sceneFaded && _currentCarPrefab != null)
        {
            InstantiateCar(_currentCarPrefab);
            // The callback runs as soon as InstantiateCar returns. For player cars the car itself
            // is created later, when the decals arrive.
            onCarInstantiated();
            // Clearing both inputs makes the next request wait for a fresh fade and load.
            _currentCarPrefab = null;
            _sceneFaded = false;
            onCarInstantiated = null;
        }
    }

    public virtual void onSceneFaded()
    {
        _sceneFaded = true;
        InstantiateCarIfReady();
    }
    
    public virtual void onSceneHalfUnFaded()
    {
    }
    
    public virtual void onSceneUnFaded()
    {
    }
    
    public virtual void UnloadCurrentCar()
    {
        if (_currentCar != null)
        {
            // The car is detached before DestroyImmediate, then unused assets are unloaded to free
            // its resources.
            _currentCar.transform.parent = null;
            DestroyImmediate(_currentCar.gameObject);
            _currentCar = null;
            Resources.UnloadUnusedAssets();
        }
    }
    
    protected virtual void InstantiateCar(CarGarage prefab)
    {
        if (_currentStockCar != null)
        {
            InstantiateStockCar(prefab);
        }
        else
        {
            LoadDecalsAndInstantiatePlayerCar(prefab);
        }
    }

    protected virtual void LoadDecalsAndInstantiatePlayerCar(CarGarage prefab)
    {
        // Requests every decal the car's customization uses. The loaded decals are not passed on;
        // the callback only signals that instantiation can proceed.
        String[] decals = currentPlayerCar.CustomizationData.GetAllDecalsAssetNames();
        _decalLibrary.requestDecals(decals, delegate(Decal[] loadedDecals) {
            InstantiatePlayerCar(prefab);
        });
    }

    protected virtual void InstantiateStockCar(CarGarage prefab)
    {
        PrepareLoadingCar();
        _currentCar = _carFactory.CreateStockCarGarage(prefab);
        FinishLoadingCar();
    }

    protected virtual void InstantiatePlayerCar(CarGarage prefab)
    {
        PrepareLoadingCar();
        _currentCar = _carFactory.CreateCarGarage(currentPlayerCar, prefab);
        FinishLoadingCar();
    }

    private void PrepareLoadingCar()
    {
        // FPS recording pauses during the swap and resumes in FinishLoadingCar.
        FpsMeter.isRecordingFps = false;
        UnloadCurrentCar();
        DiffuseCubemapGenerator.clearCache();
        SpecularCubemapGenerator.clearCache();
        // The podium rotation is reset before the new car is placed on it.
        podiumTransform.rotation = Quaternion.identity;
    }

    protected virtual void FinishLoadingCar()
    {
        _currentCar.gameObject.ResetTransform(podiumTransform);      
        // Sets the world rotation to initialCarAngle around the up axis. The fade-out is reversed
        // only after this.
        _currentCar.transform.rotation = Quaternion.AngleAxis(initialCarAngle, Vector3.up);
        screenFade.StartUnfadeEffect();
        FpsMeter.isRecordingFps = true;
    }

    public float ModifyCarAngle(float desiredAngle)
    {
        // Example: initialCarAngle -140 and desiredAngle 30 give 170.
        return desiredAngle - initialCarAngle;
    }
}
