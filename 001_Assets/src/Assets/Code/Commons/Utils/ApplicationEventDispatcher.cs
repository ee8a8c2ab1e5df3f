/*
 * Forwards Unity's per-frame and lifecycle callbacks to plain C# events, so classes that are not
 * MonoBehaviours can subscribe to them. The constructor finds or creates one persistent
 * ApplicationEventDispatcherBehaviour and points it at the new dispatcher. From then on that
 * behaviour raises OnUpdate each frame and OnLevelLoaded on scene loads. It also raises
 * OnSuspend/OnSuspendLast or OnResume on mobile pause, and the suspend pair on quit. A static
 * constructor hooks Unity's log callback so that errors and exceptions reach the static OnLogError
 * event. StartCoroutine lets plain code run coroutines on the behaviour.
 */
using System.Collections;
using EVTELIX;
using UnityEngine;

public class ApplicationEventDispatcher
{
    public class InternalDispatcherBehaviour : MonoBehaviour
    {
        private ApplicationEventDispatcher _dispatcher;

        public ApplicationEventDispatcher dispatcher
        {
            get
            {
                // Falls back to resolving the dispatcher through DependencyInjector only while no
                // dispatcher has been assigned; the dispatcher constructor assigns itself
                // explicitly.
                return _dispatcher ?? (_dispatcher = DependencyInjector.Resolve<ApplicationEventDispatcher>());
            }
            set
            {
                _dispatcher = value;
            }
        }

        private void Awake()
        {
            // Keeps the object alive across scene loads, so subscribers keep getting updates and
            // level-load notifications after a scene change.
            DontDestroyOnLoad(this);
        }

        private void Start()
        {
            EVTELIX.Debug.Log("ApplicationEventDispatcher::Start()");
            DebugFunctions.DebugLogInit();
        }

        private void Update()
        {
            // Each event is null until something subscribes, so every raise is guarded.
            if (dispatcher != null && dispatcher.OnUpdate != null)
            {
                dispatcher.OnUpdate(Time.deltaTime);
            }
        }

        private void OnLevelWasLoaded()
        {
            if (dispatcher.OnLevelLoaded != null)
            {
                dispatcher.OnLevelLoaded();
            }
        }

        protected virtual void OnApplicationPause(bool pause)
        {
            var platform = Application.platform;
            // Pause and resume are only handled on Android and iOS; on other platforms suspend
            // handlers run only from OnApplicationQuit.
            if (platform != RuntimePlatform.Android && platform != RuntimePlatform.IPhonePlayer)
            {
                return;
            }

            EVTELIX.Debug.Log("ApplicationEventDispatcher::OnApplicationPause({0})", pause);

            // While this screen is visible, a pause raises neither suspend nor resume events.
            if (UIScreenStaticManager.IsScreenVisible("Screen-PremiumShop"))
            {
                return;
            }

            if(pause)
                OnSuspend();
            else
            if (dispatcher.OnResume != null)
                dispatcher.OnResume();
        }

        private void OnApplicationQuit()
        {
            EVTELIX.Debug.Log("ApplicationEventDispatcher::OnApplicationQuit()");
            OnSuspend();
        }

        private void OnSuspend()
        {
            // OnSuspend handlers always run before OnSuspendLast handlers, so work that must
            // happen last belongs in OnSuspendLast.
            if (dispatcher.OnSuspend != null)
                dispatcher.OnSuspend();
            if (dispatcher.OnSuspendLast != null)
                dispatcher.OnSuspendLast();
        }
    }

    private readonly ApplicationEventDispatcherBehaviour _behaviour;

    public event System.Action<float> OnUpdate;
    public event System.Action OnSuspend;
    public event System.Action OnSuspendLast;
    public event System.Action OnResume;
    public event System.Action OnLevelLoaded;

    public static event Application.LogCallback OnLogError;

    public ApplicationEventDispatcher()
    {
        // Reuses an existing behaviour if one is in the scene, so each new dispatcher rebinds that
        // single object to itself instead of creating a duplicate.
        _behaviour = UnityEngine.Object.FindObjectOfType(typeof(ApplicationEventDispatcherBehaviour)) as ApplicationEventDispatcherBehaviour;
        if (_behaviour == null) {
            GameObject _go = new GameObject("ApplicationEventDispatcher");
            _behaviour = _go.AddComponent<ApplicationEventDispatcherBehaviour>();
        }
        _behaviour.dispatcher = this;
    }

    static ApplicationEventDispatcher() 
    {
		// Runs once, before the type is first used; only Error and Exception log entries are
		// forwarded, and other log types are dropped.
		Application.RegisterLogCallback(
			(condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
            	{
					if(OnLogError != null)
					{
						OnLogError(condition, stackTrace, type); 
					}
              	}
        	});
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        // The coroutine belongs to the persistent behaviour, so it keeps running across scene
        // loads.
        return _behaviour.StartCoroutine(routine);
    }
}

/// <summary>
/// The constructor searches for and adds this concrete top-level type; all of its logic is
/// inherited from the nested base class.
/// </summary>
public class ApplicationEventDispatcherBehaviour : ApplicationEventDispatcher.InternalDispatcherBehaviour { }
