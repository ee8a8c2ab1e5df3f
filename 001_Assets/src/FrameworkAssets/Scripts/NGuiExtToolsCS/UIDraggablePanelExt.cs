/*
 * Plays soundOnDrag on the frame the panel's momentum turns from zero to non-zero. It keeps the
 * previous frame's momentum, so the sound fires once each time motion starts.
 */
using UnityEngine;

public class UIDraggablePanelExt : UIDraggablePanel
{
    public AudioClip soundOnDrag;
    
    private Vector3 lastMomentum = Vector3.zero;

    new void Update()
    {
        if (currentMomentum != Vector3.zero && lastMomentum == Vector3.zero && soundOnDrag != null)
        {
            NGUITools.PlaySound(soundOnDrag);
        }

        lastMomentum = currentMomentum;
    }
}
