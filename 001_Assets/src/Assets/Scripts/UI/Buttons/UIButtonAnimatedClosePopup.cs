/*
 * On an animated press, deactivates the first UIScreen under the static root that contains this
 * button, then stops looking.
 */
using UnityEngine;

public class UIButtonAnimatedClosePopup : MonoBehaviour 
{
    private void OnPressAnimated()
    {
        var screens = UIScreenStaticManager.Root.GetComponentsInChildren<UIScreen>();
        
        foreach (UIScreen screen in screens)
        {
            if (gameObject.transform.IsChildOf(screen.transform))
            {
                screen.Deactivate();
                return;
            }
        }
    }
}
