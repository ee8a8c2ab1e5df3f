/*
 * Base for per-screen logic beside a UIScreen. Dependencies are injected in Awake before OnAwake.
 * UIScreen's SendMessage notifications reach OnScreenActivated and OnScreenShown by name, and
 * these forward to overridable OnActivated and OnShown hooks.
 */
using UnityEngine;

[RequireComponent(typeof(UIScreen))]
public class UIScreenAbstractController : MonoBehaviour
{
	private UIScreen _uiScreen;
	protected UIScreen uiScreen
	{
		get
		{
			if (_uiScreen == null)
			{
				_uiScreen = GetComponent<UIScreen>();
			}
			
			return _uiScreen;
		}
	}
	
	void Awake() 
	{
		DependencyInjector.Inject(this);

		OnAwake();
	}
	
	protected virtual void OnAwake() {}
	
	void OnScreenActivated()
	{
		OnActivated();
	}
	
	protected virtual void OnActivated() {}
	
	void OnScreenShown()
	{
		OnShown();
	}
	
	protected virtual void OnShown() {}

	/// <summary>
	/// Simulates a click on the screen's back button with a press then a release.
	/// </summary>
	protected void PressBack()
	{
		uiScreen.backButton.SendMessage("OnPress", true);
		uiScreen.backButton.SendMessage("OnPress", false);
	}
}
