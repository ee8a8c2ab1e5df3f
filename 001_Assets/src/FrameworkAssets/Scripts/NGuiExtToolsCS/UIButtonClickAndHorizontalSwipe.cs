/*
 * Turns a press, drag and release into one of three messages: OnDrag adds up the horizontal drag
 * while the press lasts, and on release the total picks the swipe-left, swipe-right or click
 * target. Each target gets messageName only when it is set and active.
 */
using UnityEngine;

public class UIButtonClickAndHorizontalSwipe : MonoBehaviour
{
    public string messageName = "OnClick";

    public GameObject clickObject;
    public GameObject swipeLeftObject;
    public GameObject swipeRightObject;
    public float epsilon = 20.0f;

    private float _draggedDiff = 0.0f;

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _draggedDiff = 0.0f;
        }
        else
        {
            // A total inside ±epsilon counts as a click. For example, with epsilon 20, a net drag
            // of -35 goes to swipeLeftObject and +12 goes to clickObject.
            if (_draggedDiff < -epsilon)
            {
                if (swipeLeftObject != null && swipeLeftObject.activeSelf)
                {
                    swipeLeftObject.SendMessage(messageName);
                }
            }
            else if (_draggedDiff > epsilon)
            {
                if (swipeRightObject != null && swipeRightObject.activeSelf)
                {
                    swipeRightObject.SendMessage(messageName);
                }
            }
            else
            {
                if (clickObject != null && clickObject.activeSelf)
                {
                    clickObject.SendMessage(messageName);
                }
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
		_draggedDiff += delta.x;
    }
}
