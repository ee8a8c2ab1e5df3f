/*
 * Each LateUpdate, shrinks the sibling UIDraggablePanel's scale as its content is pulled past the
 * panel edges, then pushes the content back once the overshoot goes beyond springLength.
 */
using UnityEngine;

public class UIDragPanelSpringSmoother : MonoBehaviour
{
    public float springLength = 100.0f;
    private UIDraggablePanel dragPanel;
    private Vector3 origScale;

    void Start()
    {
        this.dragPanel = this.GetComponent<UIDraggablePanel>();
        this.origScale = this.dragPanel.scale;
    }

    void LateUpdate()
    {
        this.SmoothSpring();
        this.RestrictWithinBounds();
    }

    private void SmoothSpring()
    {
        var constraint = dragPanel.panel.CalculateConstrainOffset(dragPanel.bounds.min, dragPanel.bounds.max);
        // Expresses the overshoot in springLength units. With length 100 and a 50-unit horizontal
        // overshoot, an original x scale of 1 becomes 0.5, and it is clamped at zero.
        constraint = constraint / springLength;
        float newX = origScale.x - Mathf.Abs(constraint.x);
        float newY = origScale.y - Mathf.Abs(constraint.y);

        dragPanel.scale = new Vector3((newX > 0) ? newX : 0, (newY > 0) ? newY : 0);
    }

    public void RestrictWithinBounds()
    {
        Vector3 constraint = dragPanel.panel.CalculateConstrainOffset(dragPanel.bounds.min - Vector3.one * springLength, dragPanel.bounds.max + Vector3.one * springLength);
        if (constraint.magnitude > 0.001f)
        {
            dragPanel.MoveRelative(constraint);
            // Clears momentum so the panel stops pushing past the limit it was just moved back to.
            dragPanel.currentMomentum = Vector3.zero;
        }
    }
}
