/*
 * Runs the car decal customization screen, where the player adds, moves, scales, rotates, flips,
 * mirrors, colors and deletes decal layers on one car side at a time. Button handlers and popup
 * callbacks set two state values: decalsActionState (what the player is doing) and decalEditState
 * (a per-frame placement step). Update reads decalEditState every frame and moves through caching,
 * gesture-driven placement and final apply on the purchase manager's decals object. InputWrapper
 * turns raw touches into one-finger drags and two-finger pinch and rotate values. SwitchConfirm
 * keeps the back-or-confirm panel and its price in step with the current and mirrored decals.
 */
#define EVTELIX_DEBUG


using System;
using System.Collections.Generic;
using UnityEngine;

using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using Thrift.Transport;


public class ScreenCustomizeDecalsController : AbstractCustomizationScreen 
{
	private enum DecalEditState
	{
		Initial,
		Idle,
		BeginPlacing,
		DoPlacing,
		EndPlacing,
	}

	private enum DecalsActionState
	{
		Idle,
		Editing,
		Adding,
	}

	/// <summary>
	/// Pairs a decal layer with the side it sits on, and can keep a copy of the layer so that
	/// Cancel can put back the state from before editing.
	/// </summary>
	private class DecalLayerInfo
	{
		public readonly DecalView side;
		public readonly DecalLayer layer;
		private DecalLayer _layerBeforeEditing;

		public DecalLayerInfo(DecalView s, DecalLayer l)
		{
			side = s;
			layer = l;
		}

		public DecalLayer layerBeforeEditing { get { return _layerBeforeEditing; } }

		/// <summary>
		/// Must be called before any change to layer; EditDecal calls it just after creating the
		/// info, and OnCancelPressed passes the copy to RestoreDecalLayer.
		/// </summary>
		public void Clone()
		{
			_layerBeforeEditing = layer.Clone();
		}
	}

	/// <summary>
	/// Tracks up to two touches by finger id. After each Update it reports either a one-finger drag
	/// (Move) or a two-finger scale ratio and rotation in degrees for that frame.
	/// </summary>
	private class InputWrapper
	{
		private float _rotate = 0.0f;
		private bool _move = false;
		private float _scale = 1.0f;

		private Vector3 _prevPosition = Vector3.zero;

		public float scale { get { return _scale; } }
		
		public float rotate { get { return _rotate; } }

		/// <summary>
		/// touch0 is the first finger's position at the start of this frame, touch1 its position
		/// now; the return value is true only while exactly one finger is tracked.
		/// </summary>
		public bool Move(out Vector2 touch0, out Vector2 touch1) { touch0 = _prevPosition; touch1 = finger1_position; return _move; }

		private Vector3 finger1_position = Vector3.zero;
		private int finger1_id = -1;
		
		private Vector3 finger2_position = Vector3.zero;
		private int finger2_id = -1;
		
		/// <summary>
		/// Call once per frame before reading scale, rotate or Move, because each value describes
		/// only the change since the previous call.
		/// </summary>
		public void Update()
		{
			if (finger1_id != -1 && finger2_id == -1)
			{
				_prevPosition = finger1_position;
			}

			// The distance and angle are measured before touches are processed, so the ratios
			// below compare this frame to the last one.
			float prevDistance = 0.0f;
			float prevAngle = 0.0f;
			if (finger1_id != -1 && finger2_id != -1)
			{
				prevDistance = Vector3.Distance(finger1_position, finger2_position);
				prevAngle = Mathf.Atan2(finger2_position.y - finger1_position.y, finger2_position.x - finger1_position.x);
			}

			foreach (Touch tch in Input.touches)
			{
				switch (tch.phase)
				{
				case TouchPhase.Began:
					if (finger1_id == -1)
					{
						finger1_id = tch.fingerId;
						finger1_position = tch.position;
						_prevPosition = finger1_position;
					}
					else if (finger2_id == -1)
					{
						finger2_id = tch.fingerId;
						finger2_position = tch.position;
						prevDistance = Vector3.Distance(finger1_position, finger2_position);
						prevAngle = Mathf.Atan2(finger2_position.y - finger1_position.y, finger2_position.x - finger1_position.x);
					}
					break;
					
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if (finger1_id == tch.fingerId)
					{
						if (finger2_id == -1)
						{
							finger1_id = -1;
						}
						else
						{
							finger1_id = finger2_id;
							finger1_position = finger2_position;
							_prevPosition = finger1_position;
							finger2_id = -1;
						}
					}
					else if (finger2_id == tch.fingerId)
					{
						finger2_id = -1;
						_prevPosition = finger1_position;
					}
					break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					if (finger1_id == tch.fingerId) { _prevPosition = finger1_position; finger1_position = tch.position; }
					if (finger2_id == tch.fingerId) finger2_position = tch.position;
					break;
				}
			}

			_move = false;
			if (finger1_id != -1 && finger2_id == -1)
			{
				_move = true;
			}

			if (finger1_id != -1 && finger2_id != -1) 
			{
				// Example: fingers 100 px apart last frame and 150 px now give a scale of 1.5; a
				// finger-to-finger line that turned from 0 to pi/2 radians gives a rotate of 90.
				_scale = Vector3.Distance(finger1_position, finger2_position) / prevDistance;
				_rotate = (Mathf.Atan2(finger2_position.y - finger1_position.y, finger2_position.x - finger1_position.x) - prevAngle) * Mathf.Rad2Deg;
			}
			else
			{
				_scale = 1.0f;
				_rotate = 0.0f;
			}
		}
	}

	#region Inspector variables

	public CustomizationCameraPlacers cameraPlacers = null;

	public ScreenInstalledDecalsList installedDecalsList;

	public UIButtonAnimatedDisabler buttonDeleteAll;

	public UIButtonAnimatedDisabler buttonDeleteOne;

	public UIButtonAnimatedDisabler buttonFlip;

	public UIButtonAnimatedDisabler buttonMirror;

	public UIButtonAnimatedDisabler buttonPreview;

	public UIButtonAnimatedDisabler buttonColor;

	public ScreenDecalsSideVariant[] sideSelectionButtons;

	public GameObject modeDecalsElements;

	public GameObject modeColorElements;

	public GameObject modeColorPulseFX;

	public ScreenCurrentPaint currentDecalPaint;

	public UIWidget currentDecalPaintOnButton;

	public ColorPicker colorPicker;

	#endregion

	#region Variables

	/// <summary>
	/// Created in OnEnvironmentReady; Update uses it only in the DoPlacing step.
	/// </summary>
	private InputWrapper _inputWrapper;

	private BackOrConfirmPanelController _backOrConfirmPanel;

	/// <summary>
	/// UIPanels found under modeDecalsElements and modeColorElements; isDecalsMode fades them in
	/// and out.
	/// </summary>
	private List<UIPanel> _modeDecalsPanels;
	private List<UIPanel> _modeColorPanels;

	private bool _isDecalsMode = false;

	/// <summary>
	/// Nullable so that the first assignment in OnEnvironmentReady is never skipped by the setter's
	/// equality check and always sets up the buttons.
	/// </summary>
	private DecalsActionState? _decalsActionState = null;

	private DecalEditState _decalEditState = DecalEditState.Initial;

	private bool _currentDecalCanBeColored = false; 

	private bool _currentDecalChanged = false;
	
	private Color _selectedColor = Color.white;

	private DecalLayerInfo _currentDecal = null;

	private DecalLayerInfo _mirroredDecal = null;

	/// <summary>
	/// True while the camera visits the mirrored side and comes back; Update does nothing during
	/// that time.
	/// </summary>
	private bool _mirroring = false;

	private DecalView _currentSelectedSide = DecalView.RIGHT;

	#endregion

	#region Properties

	/// <summary>
	/// The setter also updates the color button tint and the current paint display, so assign
	/// through the property to keep the UI in step.
	/// </summary>
	private Color selectedColor 
	{
		get 
		{ 
			return _selectedColor; 
		}

		set 
		{ 
			_selectedColor = value; 
			currentDecalPaintOnButton.color = _selectedColor;
			currentDecalPaint.SetCurrentPaint(_selectedColor, null);
		}	
	}
	
	private bool isDecalsMode
	{
		get
		{
			return _isDecalsMode;
		}
		
		// Fades one group of panels in and the other out over 0.2 seconds. The group fading out is
		// deactivated only when the last started tween finishes, and the handler clears onFinished
		// so it runs once.
		set
		{
			_isDecalsMode = value;

			TweenAlpha tweener = null;
			
		    if (_isDecalsMode) 
		    {
		        modeDecalsElements.SetActive(true);
		     
		        foreach (UIPanel panel in _modeDecalsPanels) 
		        {
		            TweenAlpha.Begin(panel.gameObject, 0.2f, 1.0f);
		        }
		 
		        foreach (UIPanel panel in _modeColorPanels) 
		        {
		            tweener = TweenAlpha.Begin(panel.gameObject, 0.2f, 0.0f);
		        }

                if (tweener != null) 
                {
                    tweener.onFinished += delegate (UITweener tw) 
                    {
                        tw.onFinished = null; 
                        modeColorElements.SetActive(false);
                    };
                }
		    }
		    else 
		    {
		        foreach (UIPanel panel in _modeDecalsPanels) 
		        {
		            tweener = TweenAlpha.Begin(panel.gameObject, 0.2f, 0.0f);
                }
                
                if (tweener != null)
                {
                    tweener.onFinished += delegate (UITweener tw)
                    {
                        tw.onFinished = null;
                        modeDecalsElements.SetActive(false);
                    };
                 }

                modeColorElements.SetActive(true);
		
		        foreach (UIPanel panel in _modeColorPanels) 
		        {
		            TweenAlpha.Begin(panel.gameObject, 0.2f, 1.0f);
		        }

                // Moves the picker sliders to the decal's current color each time the color mode
                // opens.
                colorPicker.UpdateSliders(selectedColor);
                modeColorPulseFX.SendMessage(UIScreenStaticManager.MESSAGE_NAME_START_SHOWING);
		    }
		}
	}
	
	public DecalView currentSelectedSide 
	{
		get 
		{ 
			return _currentSelectedSide; 
		}
	}

	private DecalsActionState decalsActionState
	{
		get
		{
			return _decalsActionState != null ? (DecalsActionState)_decalsActionState : DecalsActionState.Idle;
		}
		
		// Returns early when the value is unchanged. Otherwise it turns each toolbar button on or
		// off for the new state, and going back to Idle resets the selected color to white.
		set
		{
			if (_decalsActionState == value) return;

			_decalsActionState = value;

			if (value == DecalsActionState.Idle) selectedColor = Color.white;
			
			buttonDeleteAll.SetEnabled((value == DecalsActionState.Idle) && (installedDecalsList.GetDecalsCount() > 0));
			buttonDeleteOne.SetEnabled(value == DecalsActionState.Editing);
			
			buttonFlip.SetEnabled(value == DecalsActionState.Editing || value == DecalsActionState.Adding);
			// Mirroring is turned off on the top view; OnMirrorPressed checks the same rule.
			buttonMirror.SetEnabled((value == DecalsActionState.Editing || value == DecalsActionState.Adding) && currentSelectedSide != DecalView.TOP);
			
			buttonPreview.SetEnabled(value == DecalsActionState.Idle);

            buttonColor.SetEnabled((value == DecalsActionState.Editing || value == DecalsActionState.Adding) && currentDecalCanBeColored);

			foreach (ScreenDecalsSideVariant button in sideSelectionButtons) button.SetEnable(value == DecalsActionState.Idle);
		}
	}
	
	private DecalEditState decalEditState
	{
		get
		{
			return _decalEditState;
		}
		
		set
		{
			_decalEditState = value;
		}
	}

    /// <summary>
    /// Setting this also refreshes the color button. It can be enabled only while editing or
    /// adding, and only for decals of the Shape type.
    /// </summary>
    private bool currentDecalCanBeColored
    {
        get
        {
            return _currentDecalCanBeColored;
        }

        set
        {
            _currentDecalCanBeColored = value;
            buttonColor.SetEnabled((decalsActionState == DecalsActionState.Editing || decalsActionState == DecalsActionState.Adding) && currentDecalCanBeColored);
        }
    }

	private bool currentDecalChanged
	{
		get
		{
			// A decal being added always counts as changed, so its price shows on the confirm
			// panel before any gesture.
			return decalsActionState == DecalsActionState.Adding || _currentDecalChanged;
		}
		
		// During Editing, a true value reports the edit to the purchase manager. Every assignment
		// then refreshes the confirm panel, showing confirm unless the action state is Idle.
		set
		{
			_currentDecalChanged = value;

			if (_currentDecalChanged && decalsActionState == DecalsActionState.Editing)
			{
                _purchaseManager.decals.DecalWasEdited(currentDecal.side, currentDecal.layer);
			}

			SwitchConfirm(decalsActionState != DecalsActionState.Idle);
		}
	}
	
	private DecalLayerInfo currentDecal
	{
		get
		{
			return _currentDecal;
		}
		
		// Assigning a decal, or null, resets the changed flag, and through that setter it also
		// refreshes the confirm panel.
		set
		{
			_currentDecal = value; currentDecalChanged = false;
		}
	}
	
	private DecalLayerInfo mirroredDecal
	{
		get
		{
			return _mirroredDecal;
		}
		
		set
		{
			_mirroredDecal = value;
		}
	}

	#endregion



	#region OnEnvironmentReady
	
	/// <summary>
	/// Sets up the screen once the environment is ready: wires the panel callbacks, lets the
	/// purchase manager check its clone of the car's customization, shows decals mode, places the
	/// camera on the starting side and enters the Idle action state.
	/// </summary>
	protected override void OnEnvironmentReady()
	{
		UIScreenStaticManager.HideLoadingScreen();

		flurryAnalytics.LogEvent(FlurryEvents.Shown_Customization_Decals);

		_backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
		
		_backOrConfirmPanel.onBack = delegate { OnBackPressed(); };
		_backOrConfirmPanel.onConfirm = delegate { OnConfirmPressed(); };
		_backOrConfirmPanel.onCancel = delegate { OnCancelPressed(); };

		CarCustomizationData cleanCustomizationLocal = environment.CurrentPlayerCar.CustomizationData;
		CarCustomizationApplier cleanCustomizationApplier = environment.CurrentCar.CustomizationApplier;
		_purchaseManager.CheckClone(environment.CurrentPlayerCar, cleanCustomizationLocal, cleanCustomizationApplier);

		_inputWrapper = new InputWrapper();

		_modeDecalsPanels = modeDecalsElements.GetRecoursivelyAllObjectsByType<UIPanel>();
		_modeColorPanels = modeColorElements.GetRecoursivelyAllObjectsByType<UIPanel>();

		// The field is cleared first and then the property is set, so the setter always runs and
		// shows the decal panels while hiding the color panels.
		_isDecalsMode = false; isDecalsMode = true;
		
		cameraPlacers.PlaceCamera(currentSelectedSide.ToString());

		foreach (ScreenDecalsSideVariant side in sideSelectionButtons) 
		{
			side.SetSelection(side.side == currentSelectedSide, null);
		}

		installedDecalsList.InitList();

		decalsActionState = DecalsActionState.Idle;

		SwitchConfirm(false);
	}

	/// <summary>
	/// Ends the decal edit session that the Initial step of Update began.
	/// </summary>
	private void OnScreenDeactivated() {
		_purchaseManager.EndDecalEdit();
	}

	
	#endregion OnEnvironmentReady
	
	
	
	
	
	#region Event Handlers

	#region OnUpdate

	/// <summary>
	/// Advances the placement state machine once per frame, only while the screen is activated and
	/// no mirror camera move is running.
	/// </summary>
	private void Update()
	{
		if (!activated) return;

		if (_mirroring) return;

		switch (decalEditState)
		{
		case DecalEditState.Initial:
			
			_purchaseManager.BeginDecalEdit();
			
			// The null layer caches the side's layers with no decal under edit.
			_purchaseManager.decals.CacheDecalLayers(currentSelectedSide, null);
			
			decalEditState = DecalEditState.Idle;
			
			break;
			
		case DecalEditState.Idle:
			
			break;
			
		case DecalEditState.BeginPlacing:
			
			// Waits until EditDecal or OnDecalLoaded has set currentDecal, then caches the side's
			// layers with that layer under edit and starts placing.
			if (currentDecal != null)
			{
				_purchaseManager.decals.CacheDecalLayers(currentSelectedSide, currentDecal.layer);

				decalEditState = DecalEditState.DoPlacing;
				
				SwitchConfirm(true);
			}
				
			break;

		case DecalEditState.DoPlacing:

			// Returns instead of breaking, so a placement with no decal stays in DoPlacing.
			if (currentDecal == null) return;

			_inputWrapper.Update();

			int rotate = Util.ToInt(_inputWrapper.rotate);
			if (rotate != 0) currentDecalChanged = true;
			currentDecal.layer.Angle += rotate;

			int prevScale = currentDecal.layer.Scale;
			// The pinch ratio multiplies the stored scale, and the result is kept at 10 or more so
			// a decal can't shrink away.
			currentDecal.layer.Scale = Mathf.Max(Util.ToInt(_inputWrapper.scale * Util.ToFloat(currentDecal.layer.Scale)), 10);
			if (currentDecal.layer.Scale != prevScale) currentDecalChanged = true;

			Vector2 touch0, touch1;
			// A drag moves the decal only when the touch is not over a UI element, so pressing
			// toolbar buttons doesn't shift it.
			if (_inputWrapper.Move(out touch0, out touch1) && UICamera.hoveredObject == null)
			{
				ProjectionPlane plane = _purchaseManager.decals.GetProjectionPlane(currentSelectedSide);

				Camera camera = Camera.main;

				// Both screen points are cast onto the side's projection plane, and their
				// difference in plane coordinates is added to the layer's X and Y.
				Vector2 p0 = plane.intersectRay(camera.ScreenPointToRay(new Vector3(touch0.x, touch0.y, 0.0f)));
				Vector2 p1 = plane.intersectRay(camera.ScreenPointToRay(new Vector3(touch1.x, touch1.y, 0.0f)));

				Vector2 delta = p1 - p0;

				currentDecal.layer.X += Util.ToInt(delta.x);
				currentDecal.layer.Y += Util.ToInt(delta.y);
				currentDecalChanged = true;
			}

			_purchaseManager.decals.ApplyDecalLayer(currentSelectedSide, currentDecal.layer);
			
			break;

		// Reached from Confirm or Cancel: applies all decals, returns both states to Idle,
		// refreshes the list and drops the current and mirrored decals.
		case DecalEditState.EndPlacing:
			
			_purchaseManager.decals.ApplyAllDecals();
			decalEditState = DecalEditState.Idle; decalsActionState = DecalsActionState.Idle;
			installedDecalsList.Refresh();

			SwitchConfirm(false);
			
			currentDecal = null;
			mirroredDecal = null;
			
			break;

		default:
			EVTELIX.Debug.Assert(false);
			break;
		}
	}

	#endregion OnUpdate

	public bool CanEditDecal()
	{
		return decalsActionState == DecalsActionState.Idle;
	}

	/// <summary>
	/// Switching sides moves the camera, refreshes the list and returns to Idle. The installed list
	/// uses currentSelectedSide, so it is set first.
	/// </summary>
	public void SelectSide(DecalView side)
	{
		_currentSelectedSide = side;
		cameraPlacers.PlaceCamera(currentSelectedSide.ToString());
		installedDecalsList.Refresh();
		decalsActionState = DecalsActionState.Idle;
	}
	
	/// <summary>
	/// Opens the decal picker only in Idle; when the popup closes, OnAddNewPopupDeactivated
	/// receives it.
	/// </summary>
	public void OnAddNewDecalPressed()
	{
		if (decalsActionState != DecalsActionState.Idle) return;
		UIScreenStaticManager.InstantiateScreen(_uiAssetManager.GetPrefab("Popup-SelectNewDecal"), null, OnAddNewPopupDeactivated);
	}
	
	/// <summary>
	/// Starts editing an installed layer only in Idle and only if the purchase manager knows its
	/// decal id. It keeps a copy for Cancel, enables coloring for Shape decals and shows the
	/// layer's color, or white if none is set.
	/// </summary>
	public void EditDecal(DecalLayer decalLayer)
	{
		if (decalsActionState != DecalsActionState.Idle) return;

		if (decalLayer != null && _purchaseManager.decals.GetDecalInfo(decalLayer.DecalId) != null)
		{
			currentDecal = new DecalLayerInfo(currentSelectedSide, decalLayer);
			currentDecal.Clone();

			decalsActionState = DecalsActionState.Editing;
			decalEditState = DecalEditState.BeginPlacing;

            Decal decal = _decalLibrary.getDecal(_purchaseManager.decals.GetDecalInfo(currentDecal.layer.DecalId).AssetName);
            currentDecalCanBeColored = (decal.decalType == Decal.DecalType.Shape);

			selectedColor = currentDecal.layer.__isset.color ? CarCustomizationData.ToColor(currentDecal.layer.Color) : Color.white;
		}
	}
	
	private void OnChangeColorPressed()
	{
		isDecalsMode = false;
	}

    private void OnChangeColorEndPressed()
    {
        isDecalsMode = true;
    }

	/// <summary>
	/// Works only while a decal is being edited or added and the color panels are showing. It
	/// writes the picker color to the layer and updates the action price.
	/// </summary>
	private void OnColorPickerSetColor()
	{
        if (decalsActionState == DecalsActionState.Idle) return;
        if (currentDecal == null) return;
        if (isDecalsMode) return;

		selectedColor = colorPicker.brightnessIndicator.color;
		currentDecal.layer.Color = CarCustomizationData.FromColor(selectedColor);

        _purchaseManager.decals.UpdateDecalActionPrice(currentDecal.side, currentDecal.layer);

        currentDecalChanged = true;
	}
	
	private void OnRandomColorPressed()
	{
        if (decalsActionState == DecalsActionState.Idle) return;
        if (currentDecal == null) return;
        if (isDecalsMode) return;

		// Each color channel is drawn from 0 to 1 and alpha is fixed at 1.
		selectedColor = new Color(UnityEngine.Random.Range(0.0f, 1.0f) , UnityEngine.Random.Range(0.0f, 1.0f) , UnityEngine.Random.Range(0.0f, 1.0f), 1.0f);

        colorPicker.UpdateSliders(selectedColor);

        currentDecal.layer.Color = CarCustomizationData.FromColor(selectedColor);

        _purchaseManager.decals.UpdateDecalActionPrice(currentDecal.side, currentDecal.layer);

        currentDecalChanged = true;
	}

    private void OnResetColorPressed()
    {
        if (decalsActionState == DecalsActionState.Idle) return;
        if (currentDecal == null) return;
        if (isDecalsMode) return;

        // Does nothing unless the layer has an explicit color. Clearing the isset flag means the
        // price lookups in SwitchConfirm no longer treat the layer as colored.
        if (currentDecal.layer.__isset.color)
        {
            selectedColor = Color.white;

            colorPicker.UpdateSliders(selectedColor);

            currentDecal.layer.Color = CarCustomizationData.FromColor(selectedColor);
            currentDecal.layer.__isset.color = false;

            _purchaseManager.decals.UpdateDecalActionPrice(currentDecal.side, currentDecal.layer);

            currentDecalChanged = true;
        }
    }

    /// <summary>
    /// Hides this screen, and the car preview opens in OnHiddenForPreview.
    /// </summary>
    private void OnPreviewPressed() {
        uiScreen.AnimateHide(OnHiddenForPreview);
    }
	
	/// <summary>
	/// In Idle, asks for confirmation before removing every decal; the removal, apply and list
	/// refresh run only if the player confirms.
	/// </summary>
	private void OnDeleteAllPressed()
	{
		if (decalsActionState != DecalsActionState.Idle) return ;

		ScreenConfirmPopupController popup = UIScreenStaticManager.InstantiateScreen(_uiAssetManager.GetPrefab("Popup-DecalsDeleteConfirm")).GetComponent<ScreenConfirmPopupController>();

		popup.onConfirmAction = delegate {
			_purchaseManager.decals.RemoveAllDecals();
			_purchaseManager.decals.ApplyAllDecals();
			installedDecalsList.Refresh();
			SwitchConfirm(false);
		};
	}
	
	/// <summary>
	/// Removes the decal being edited and its mirror, if any, then applies the change and returns
	/// both states to Idle right away instead of going through EndPlacing.
	/// </summary>
	private void OnDeleteOnePressed()
	{
		if (currentDecal != null) 
		{
			if (currentDecal != null)
            {
                _purchaseManager.decals.RemoveDecal(currentDecal.side, currentDecal.layer);
            }

			currentDecal = null;

			if (mirroredDecal != null)
            {
                _purchaseManager.decals.RemoveDecal(mirroredDecal.side, mirroredDecal.layer);
            }
			
			mirroredDecal = null;
			
			_purchaseManager.decals.ApplyAllDecals();
			decalEditState = DecalEditState.Idle;
            decalsActionState = DecalsActionState.Idle;
            installedDecalsList.Refresh();
			SwitchConfirm(false);
		}
	}
	
	private void OnFlipPressed() {
        bool NEED_FLIP = true;
        if (currentDecal != null) {
			// XOR with true toggles the flip each time it is pressed.
			currentDecal.layer.Flipped ^= NEED_FLIP;
			currentDecalChanged = true;
		}
	}
	
	/// <summary>
	/// The first press creates a mirrored copy on the opposite side. Later presses copy the current
	/// layer's position, angle, flip, scale and color onto that copy. Either way the camera visits
	/// the mirror side and OnMirroringCameraPlaced brings it back.
	/// </summary>
	private void OnMirrorPressed()
	{
		if (currentSelectedSide == DecalView.TOP) return;
		
		_mirroring = true;

		if (mirroredDecal != null)
		{
			// X is reflected as 1 minus the value, after converting through Util, and the angle
			// and flip are inverted so the copy reads as a mirror image.
			mirroredDecal.layer.X = Util.ToInt(1.0f - Util.ToFloat(currentDecal.layer.X));
			mirroredDecal.layer.Y = currentDecal.layer.Y;
			mirroredDecal.layer.Angle = -currentDecal.layer.Angle;
			mirroredDecal.layer.Flipped = !currentDecal.layer.Flipped;
			mirroredDecal.layer.Scale = currentDecal.layer.Scale;
			if (currentDecal.layer.__isset.color) mirroredDecal.layer.Color = currentDecal.layer.Color;

		    _purchaseManager.decals.UpdateDecalActionPrice(mirroredDecal.side, mirroredDecal.layer);
		
			_purchaseManager.decals.ApplyDecalLayer(mirroredDecal.side, mirroredDecal.layer);

			cameraPlacers.PlaceCamera(mirroredDecal.side.ToString(), OnMirroringCameraPlaced);
		}
		else
		{
			// Any side other than LEFT mirrors to LEFT; TOP was already ruled out above.
			DecalView side = currentSelectedSide == DecalView.LEFT ? DecalView.RIGHT : DecalView.LEFT;

			DecalLayer l = currentDecal.layer.Clone();

			// Clearing the id flag makes AddDecal treat the copy as a new layer instead of the one
			// it was cloned from.
			l.__isset.id = false;
			l.X = Util.ToInt(1.0f - Util.ToFloat(currentDecal.layer.X));
			l.Angle = -currentDecal.layer.Angle;
			l.Flipped = !currentDecal.layer.Flipped;

			_purchaseManager.decals.AddDecal(side, l);
			
			mirroredDecal = new DecalLayerInfo(side, l);
		
			_purchaseManager.decals.ApplyDecalLayer(mirroredDecal.side, mirroredDecal.layer);

			cameraPlacers.PlaceCamera(side.ToString(), OnMirroringCameraPlaced);
		}
		
		SwitchConfirm(true);
	}
	
	/// <summary>
	/// Rolls back the current action: an edited layer is restored from its saved copy, an added
	/// layer is removed, and any mirror is removed. EndPlacing then lets the next Update apply all
	/// decals and refresh the list.
	/// </summary>
	private void OnCancelPressed()
	{
        if (decalsActionState == DecalsActionState.Editing || decalsActionState == DecalsActionState.Adding) {
			if (decalsActionState == DecalsActionState.Editing) {
				if (currentDecal != null && currentDecal.layerBeforeEditing != null) {
					_purchaseManager.decals.RestoreDecalLayer(currentSelectedSide, currentDecal.layer, currentDecal.layerBeforeEditing);
				}
			} else if (decalsActionState == DecalsActionState.Adding) {
				if (currentDecal != null) {
					_purchaseManager.decals.RemoveDecal(currentDecal.side, currentDecal.layer);
				}
			}
			
			if (mirroredDecal != null) {
				_purchaseManager.decals.RemoveDecal(mirroredDecal.side, mirroredDecal.layer);
			}
			
			currentDecal = null;
			mirroredDecal = null;
			
			decalsActionState = DecalsActionState.Idle;
			decalEditState = DecalEditState.EndPlacing;
			
			_purchaseManager.decals.ApplyAllDecals();

			SwitchConfirm(false);

            // Passes null to the installed list's DecalPressed.
            installedDecalsList.DecalPressed(null);

            isDecalsMode = true;
		}
	}
	
	/// <summary>
	/// In Idle this leaves the screen. Otherwise it keeps the changes and leaves the apply and
	/// reset to the EndPlacing step of the next Update.
	/// </summary>
	private void OnConfirmPressed() {
        if (decalsActionState == DecalsActionState.Idle) {
            QuitFromDecals();
        } else {
			SwitchConfirm(false);

            isDecalsMode = true;

            decalEditState = DecalEditState.EndPlacing;
		}
	}

	private void OnBackPressed() {
        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-Customization"));
    }
	
	/// <summary>
	/// True shows Confirm with the price of the pending decal, if changed, plus the mirror. False
	/// shows Back with the total decal price from the purchase actions. Either way the screen's
	/// back button is pointed at the matching panel button.
	/// </summary>
	private void SwitchConfirm(bool value)
	{
		if (value)
		{
			Price price = null;
			Price mirrorPrice = null;

			if (currentDecal != null && currentDecalChanged) price = _purchaseManager.decals.GetDecalPrice(currentDecal.layer.DecalId, currentDecal.layer.__isset.color);
			if (mirroredDecal != null) mirrorPrice = _purchaseManager.decals.GetDecalPrice(mirroredDecal.layer.DecalId, mirroredDecal.layer.__isset.color);

			if (price != null || mirrorPrice != null)
			{
				// Only the amounts present in a source price are set on the total. Example: a
				// decal costing amount 100 with a mirror costing 100 gives amount 200, and
				// premiumAmount stays unset.
				Price totalPrice = new Price();
			
				if (price != null)
				{
					if (price.__isset.amount) { if (!totalPrice.__isset.amount) totalPrice.Amount = 0; totalPrice.Amount += price.Amount; }
					if (price.__isset.premiumAmount) { if (!totalPrice.__isset.premiumAmount) totalPrice.PremiumAmount = 0; totalPrice.PremiumAmount += price.PremiumAmount; }
				}
				
				if (mirrorPrice != null)
				{
					if (mirrorPrice.__isset.amount) { if (!totalPrice.__isset.amount) totalPrice.Amount = 0; totalPrice.Amount += mirrorPrice.Amount; }
					if (mirrorPrice.__isset.premiumAmount) { if (!totalPrice.__isset.premiumAmount) totalPrice.PremiumAmount = 0; totalPrice.PremiumAmount += mirrorPrice.PremiumAmount; }
				}

				_backOrConfirmPanel.ShowConfirm(totalPrice);
			}
			else
			{
				_backOrConfirmPanel.ShowConfirm();
			}

            uiScreen.backButton = _backOrConfirmPanel.buttonCancel;
		}
		else
		{
            Price total = _purchaseManager.purchaseActions.GetTotalPriceForDecals();

            if (total != null)
				_backOrConfirmPanel.ShowBackWithPrice(total);
			else
				_backOrConfirmPanel.ShowBack();

            uiScreen.backButton = _backOrConfirmPanel.buttonBack;
        }
	}
	
	/// <summary>
	/// Reads the decal chosen in the picker popup. If it has a non-empty asset name, it shows the
	/// loading screen while the library fetches it, then passes the first decal returned, or null,
	/// to OnDecalLoaded.
	/// </summary>
	private void OnAddNewPopupDeactivated(UIScreen screen)
	{
		CustomizationAsset decalInfo = screen.GetComponent<ScreenSelectNewDecalController>().SelectedDecalInfo;
		
		if (decalInfo != null && decalInfo.AssetName.Length > 0)
		{
			UIScreenStaticManager.ShowLoadingScreen();
			_decalLibrary.requestDecals(new string[] { decalInfo.AssetName }, 
				(Decal[] decals) => {
					UIScreenStaticManager.HideLoadingScreen();
					OnDecalLoaded(decalInfo, decals != null && decals.Length > 0 ? decals[0] : null);
				}
			);
		}
	}
	
	/// <summary>
	/// Adds a new layer for the loaded decal at scale 500 on the current side, enters Adding and
	/// lets Update begin placing it. A null info or decal is only logged.
	/// </summary>
	private void OnDecalLoaded(CustomizationAsset info, Decal decal) {
		if (info != null && decal != null)
		{
			DecalLayer l = new DecalLayer();
			l.__isset.id = false; l.DecalId = info.Id; l.Scale = 500; l.X = Util.ToInt(0.5f); l.Y = Util.ToInt(0.2f);

			_purchaseManager.decals.AddDecal(currentSelectedSide, l);

			selectedColor = Color.white;

			currentDecal = new DecalLayerInfo(currentSelectedSide, l);

            currentDecalCanBeColored = decal.decalType == Decal.DecalType.Shape;

            decalsActionState = DecalsActionState.Adding;
			decalEditState = DecalEditState.BeginPlacing;
		}
		else
		{
			Debug.Log("OnDecalLoaded is null [" + info + "][" + decal + "]");
		}
	}
	
	private void OnHiddenForPreview()
    {
        // The preview's back button is changed to close the popup instead of changing screens, so
        // closing the preview returns here through OnPreviewDeactivated.
        UIScreen screen = UIScreenStaticManager.InstantiateScreen(_uiAssetManager.GetPrefab("Screen-Customization-ViewCar"), null, OnPreviewDeactivated).GetComponent<UIScreen>();
        screen.backButton.GetComponent<UIButtonAnimatedChangeScreen>().enabled = false;
        screen.backButton.AddComponent<UIButtonAnimatedClosePopup>();
	}
	
	private void OnPreviewDeactivated(UIScreen screen)
    {
        // Shows this screen again and puts the camera back on the selected side once the animation
        // ends.
        uiScreen.AnimateShow(() => { cameraPlacers.PlaceCamera(currentSelectedSide.ToString()); });
	}
	
	/// <summary>
	/// Runs once the camera reaches the mirror side. It moves back to the selected side and clears
	/// _mirroring when that move ends, which lets Update run again.
	/// </summary>
	private void OnMirroringCameraPlaced()
	{
		if (cameraPlacers != null)
        {
            cameraPlacers.PlaceCamera(currentSelectedSide.ToString(), () => { _mirroring = false; });
        } else {
			_mirroring = false;
		}
	}
	
	private void QuitFromDecals() {
        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-Customization"));
    }
	#endregion EventHandlers
}
