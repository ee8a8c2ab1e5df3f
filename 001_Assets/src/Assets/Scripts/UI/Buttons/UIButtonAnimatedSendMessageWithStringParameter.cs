 /*
  * On an animated press, sends messageName to target with messageParameter as its argument.
  */
 using UnityEngine;

public class UIButtonAnimatedSendMessageWithStringParameter : MonoBehaviour
{
    [SerializeField] private GameObject target;
    [SerializeField] private string messageName = string.Empty;
    [SerializeField] private string messageParameter = string.Empty;
    
    void OnPressAnimated()
    {
        // Nothing is sent if the target is missing or if either string is empty.
        if (target != null && !string.IsNullOrEmpty(messageName) && !string.IsNullOrEmpty(messageParameter))
            target.SendMessage(messageName, messageParameter);
    }   
    
}
