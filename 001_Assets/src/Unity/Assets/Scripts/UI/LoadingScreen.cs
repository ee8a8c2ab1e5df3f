/*
 * Fades a persistent loading overlay in and out by stepping its panel alpha in Update. A Show
 * called before Start is replayed from Start. If assets are preloaded and no hints element exists
 * yet, Show creates one and waits for its car image before fading in, then runs the caller's
 * callback once the overlay is fully opaque. Fading in from inactive disables UI cameras outside
 * this screen. Hide fades out, re-enables those cameras, deactivates the object and unloads the
 * hint texture. The progress methods act on whichever bar set is current, either the screen's own
 * or the hints'.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using UnityEngine;

[RequireComponent( typeof(UIScreen) )]
public class LoadingScreen : MonoBehaviour
{
	/// <summary>
	/// Fade length in seconds: alpha moves by deltaTime/0.2 each frame, so a full fade takes about
	/// 0.2 s.
	/// </summary>
	const float DURATION = 0.2f;

	[Inject]
	private Settings settings;
	[Inject]
	private UIAssetManager assetManager;

	[SerializeField]
	private GameObject noHintProgress;
	[SerializeField]
	private Transform hintsParent;
	[SerializeField]
	private GameObject progressBar;
	[SerializeField]
	private GameObject[] progressBars;
	[SerializeField]
	private Transform textureFX;

	private LoadingScreenHints hints;
	private Action onScreenInstantiate;
	
	private Transform currentTextureFX;
	private GameObject currentProgressBar;
	private GameObject[] currentProgressBars;

	private UIPanel _panel;

	private FadeState state = FadeState.Idle;

	private bool bShow;
	private bool bStarted;

	private UIPanel panel
	{
		get
		{
			return _panel ?? ( _panel = GetComponent<UIPanel>() );
		}
	}

	void Awake()
	{
		DependencyInjector.Inject( this );
		SetDefaultProgressBar();
		Shown = true;

		// The parent object survives scene loads.
		DontDestroyOnLoad( transform.parent.gameObject );
	}

	void Start()
	{
		bStarted = true;

		if( bShow )
		{
			Show();
		}
	}

	private void SetDefaultProgressBar()
	{
		currentProgressBar = progressBar;
		currentProgressBars = progressBars;
		currentTextureFX = textureFX;
	}

	void Update()
	{
		switch( state )
		{
			case FadeState.In:
				panel.alpha += Time.smoothDeltaTime / DURATION;
				if( panel.alpha > 0.99f )
				{
					state = FadeState.Idle;
					panel.alpha = 1f;
					// The callback runs once, when the fade-in completes.
					if( onScreenInstantiate != null )
					{
						onScreenInstantiate();
						onScreenInstantiate = null;
					}
				}
				break;
			case FadeState.Out:
				panel.alpha -= Time.smoothDeltaTime / DURATION;
				if( panel.alpha < 0.01f )
				{
					Shown = false;
					state = FadeState.Idle;
					panel.alpha = 0f;

					SetOtherUiCamerasEnabled( true );

					gameObject.SetActive( false );

					if( hints != null )
					{
						hints.UnloadTexture();
					}
				}
				break;
		}
	}

	public void DestroyHints()
	{
		if( hints != null )
		{
			Destroy( hints.gameObject );
		}

		noHintProgress.gameObject.SetActive( true );
		SetDefaultProgressBar();
	}

	public void Show( Action callback = null )
	{
		if( callback != null )
		{
			// A later callback replaces one that is still pending.
			onScreenInstantiate = callback;
		}

		if( !bStarted )
		{
			bShow = true;
			return;
		}

		InstantiateHints();

		if( hints != null )
		{
			hints.ActivateCarInfo( FadeingBackground );
		}
		else
		{
			FadeingBackground();
		}
	}

	private void InstantiateHints()
	{
		if( hints != null || !assetManager.IsPreloaded() )
		{
			return;
		}

		var hintGO = assetManager.GetPrefab( "Element-LoadingHints" ).Instantiate( hintsParent );
		hintGO.transform.localPosition = new Vector3( 0f, 0f, -100f );

		hints = hintGO.GetComponent<LoadingScreenHints>();
		currentProgressBar = hints.progressBar;
		currentProgressBars = hints.progressBars;
		currentTextureFX = hints.textureFX;

		noHintProgress.gameObject.SetActive( false );
	}

	public bool Shown
	{
		get;
		private set;
	}

	private void FadeingBackground()
	{
		bShow = false;

		if( !gameObject.activeSelf )
		{
			gameObject.SetActive( true );

			SetOtherUiCamerasEnabled( false );

			state = FadeState.In;
			Shown = true;
		}
		else if( panel.alpha < 0.99f )
		{
			// If the object is already active but not opaque, a fade from Idle restarts at 0,
			// while a fade-out in progress reverses from the current alpha. When the overlay is
			// already opaque nothing happens, and a pending callback waits for the next completed
			// fade-in.
			if( state == FadeState.Idle )
				panel.alpha = 0;

			state = FadeState.In;
			Shown = true;
		}
	}

	public void Hide()
	{
		if( !gameObject.activeSelf )
			return;

		if( state == FadeState.Idle )
			panel.alpha = 1f;

		state = FadeState.Out;
	}

	public void SwitchProgressBar( bool value )
	{
		currentProgressBar.SetActive( value );

		currentTextureFX.gameObject.SetActive( false );
		
		foreach( var bar in currentProgressBars )
			bar.SetActive( false );
	}

	public bool HasProgressBar()
	{
		return currentProgressBar.activeSelf;
	}

	public void SetProgress( float value )
	{
		var bars = currentProgressBars;
		// With 10 bars and value 0.43, RoundToInt(4.3) is 4, so bars 0–3 light up and the effect
		// moves to bar 3's x; values outside 0..1 are clamped.
		var i = Mathf.Clamp( Mathf.RoundToInt( value * bars.Length ), 0, bars.Length );

		for( var j = 0; j < bars.Length; j++ )
			bars[j].SetActive( j < i );

		// At zero progress the effect keeps its previous state.
		if( i > 0 )
		{
			currentTextureFX.gameObject.SetActive( true );
			currentTextureFX.localPosition = new Vector3( bars[i - 1].transform.localPosition.x, 0, -10 );
		}
	}

	private void SetOtherUiCamerasEnabled( bool value )
	{
		var cameras = new List<UICamera>();

		foreach( var uiRoot in UIRoot.list )
			cameras.AddRange( uiRoot.GetComponentsInChildren<UICamera>() );
		
		foreach( var cam in cameras )
		{
			// Cameras parented directly to this object are left alone.
			if( cam != null && cam.transform.parent != transform )
				cam.enabled = value;
		}
	}

	private enum FadeState
	{
		Idle,
		In,
		Out
	}
}
