/*
 * On an animated press of an enabled component, optionally shows the loading screen, then replaces
 * this button's screen with the prefab named by screenPrefab.
 */
using UnityEngine;

public class UIButtonAnimatedChangeScreen : MonoBehaviour
{
    [Inject] private UIAssetManager assetManager;
    
    public string screenPrefab;
    public bool showLoadingScreen;
    public bool hideLoadingScreenOnActivated = true;

    private void Start()
    {
        DependencyInjector.Inject(this);
    }

    private void OnPressAnimated()
    {
        if (enabled)
        {
            if (showLoadingScreen)
                UIScreenStaticManager.ShowLoadingScreen();

            UIScreenStaticManager.ChangeScreen(gameObject, assetManager.GetPrefab(screenPrefab), hideLoadingScreenOnActivated);
        }
    }
}
