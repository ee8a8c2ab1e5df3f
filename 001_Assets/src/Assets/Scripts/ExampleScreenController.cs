/*
 * Runs the assigned action, such as ErrorHandler's network retry, when pressed.
 */
using UnityEngine;

public class ButtonTryAgain : MonoBehaviour
{
    public System.Action action;

    void OnPressAnimated()
    {
        action();
    }
}
