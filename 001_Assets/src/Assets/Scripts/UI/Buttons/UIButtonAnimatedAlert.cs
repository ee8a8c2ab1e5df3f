/*
 * When the animated press fires, shows an alert whose text is the localized string found under the
 * label key.
 */
using UnityEngine;

public class UIButtonAnimatedAlert : MonoBehaviour
{
    [Inject] private UIAssetManager assetManager;
    
    public string label;

    private void Start()
    {
        DependencyInjector.Inject(this);
    }

    private void OnPressAnimated()
    {
        UIScreenStaticManager.Alert(Localization.instance.Get(label));
    }
}
