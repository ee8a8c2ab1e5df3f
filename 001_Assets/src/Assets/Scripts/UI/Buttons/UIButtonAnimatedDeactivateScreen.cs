/*
 * Deactivates the UIScreen on the assigned screen object when pressed.
 */
using UnityEngine;

public class UIButtonAnimatedDeactivateScreen : MonoBehaviour 
{
    public GameObject screen;

    private void OnPressAnimated()
    {
        screen.GetComponent<UIScreen>().Deactivate();
    }
}
