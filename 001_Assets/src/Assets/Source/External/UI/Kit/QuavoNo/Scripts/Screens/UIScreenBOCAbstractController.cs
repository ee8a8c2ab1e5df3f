/*
 * Adds a BackOrConfirmPanelController from the children to the base controller. It is found
 * lazily, and its back, confirm and cancel callbacks are routed to overridable methods. Each Show
 * call displays one button variant and stores the returned object as the screen's backButton, so
 * Escape on this screen presses it.
 */
using EVTELIX.Network.Thrift.Model;

public class UIScreenBOCAbstractController : UIScreenAbstractController
{
    private BackOrConfirmPanelController _backOrConfirm;

    /// <summary>
    /// The callbacks are wired once, when the child is first found; if no child exists the search
    /// repeats on the next access.
    /// </summary>
    protected BackOrConfirmPanelController BackOrConfirm
	{
		get
		{
			if (_backOrConfirm == null)
			{
                _backOrConfirm = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
				if (_backOrConfirm != null)
				{
					_backOrConfirm.onBack = OnBOCBackPressed;
					_backOrConfirm.onConfirm = OnBOCConfirmPressed;
					_backOrConfirm.onCancel = OnBOCCancelPressed;
				}
			}
			
			return _backOrConfirm;
		}
	}
	
	protected void ShowBack()
	{
		uiScreen.backButton = BackOrConfirm.ShowBack();
	}
	
	protected void ShowFX()
	{
		BackOrConfirm.PlayFX();
	}
	
	protected void ShowBackWithPrice(Price price)
	{
		uiScreen.backButton = BackOrConfirm.ShowBackWithPrice(price);
	}

    protected void ShowConfirm(Price price)
    {
        uiScreen.backButton = BackOrConfirm.ShowConfirm(price);
    }
	
	protected virtual void OnBOCBackPressed() {}
	
	protected virtual void OnBOCConfirmPressed() {}
	
	protected virtual void OnBOCCancelPressed() {}
}
