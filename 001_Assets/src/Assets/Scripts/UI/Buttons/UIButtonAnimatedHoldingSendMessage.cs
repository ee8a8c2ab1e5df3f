/*
 * Forwards an animated press and a held press to target as two named messages, passing this
 * button's GameObject.
 */
using UnityEngine;

public class UIButtonAnimatedHoldingSendMessage : MonoBehaviour
{
    public GameObject target;
    public string pressMessageName;
    public string holdMessageName;

	void OnPressAnimated()
    {
        target.SendMessage(pressMessageName, gameObject);
	}	
    
    void OnPressHolding()
    {
        target.SendMessage(holdMessageName, gameObject);
    }
}
