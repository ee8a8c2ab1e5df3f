/*
 * Opens the named popup the same way as its base class, then deactivates the screen this button
 * sits in, if there is one.
 */
using UnityEngine;

public class UIButtonAnimatedShowPopupAndClose : UIButtonAnimatedShowPopup
{

    void OnPressAnimated()
    {
        if (!string.IsNullOrEmpty(popupName))
        {
            if (checkIfAlreadyShown && UIScreenStaticManager.IsScreenVisible(popupName))
                return;
                

            if (showLoadingScreen)
                UIScreenStaticManager.ShowLoadingScreen();
            
            UIScreenStaticManager.InstantiateScreen(popupName);

            // The new popup is created before the current screen is closed.
            UIScreen currentScreen = UIScreenStaticManager.GetGameObjectParentUIScreen(gameObject);
            if (currentScreen != null)
                currentScreen.Deactivate();
        }
    }
}
