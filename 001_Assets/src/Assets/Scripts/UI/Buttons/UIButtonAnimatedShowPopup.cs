/*
 * Opens the screen named popupName on an animated press. It can skip the popup when that screen is
 * already visible and can show the loading screen first.
 */
using UnityEngine;

public class UIButtonAnimatedShowPopup : MonoBehaviour
{
	public string popupName;
    public bool checkIfAlreadyShown;
    public bool showLoadingScreen;

	void OnPressAnimated()
    {
        if (!string.IsNullOrEmpty(popupName))
        {
            if (checkIfAlreadyShown && UIScreenStaticManager.IsScreenVisible(popupName))
                return;
                

            if (showLoadingScreen)
                UIScreenStaticManager.ShowLoadingScreen();

            UIScreenStaticManager.InstantiateScreen(popupName);
        }
    }    
}
