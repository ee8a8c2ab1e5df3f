/*
 * Opens a fixed store page URL when pressed.
 */
using UnityEngine;

public class UIButtonAnimatedUpdateApp : MonoBehaviour
{
    private void OnPressAnimated()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cyrevex.nno");
    }
}
