/*
 * Sends messageName to target when a press begins and ignores releases.
 */
using UnityEngine;

public class UIButtonSendMessage : MonoBehaviour
{
    public GameObject target;

    public string messageName;

    void OnPress(bool isPressed)
    {
        if (!isPressed)
            return;

        target.SendMessage(messageName);
    }
}
