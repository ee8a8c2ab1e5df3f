/*
 * Sends messageName to target with this button's GameObject on an animated press.
 */
using UnityEngine;

public class UIButtonAnimatedSendMessage : MonoBehaviour
{
	public GameObject target;
	public string messageName;

	void OnPressAnimated()
    {
        target.SendMessage(messageName, gameObject);
	}	
}
