/*
 * When clicked, deactivates the UIScreen component on the assigned screen object, passing null.
 */
using UnityEngine;

public class UIButtonDeactivateScreen : MonoBehaviour
{
    public GameObject screen;

    void OnClick()
    {
        screen.GetComponent<UIScreen>().Deactivate(null);
    }
}
