/*
 * Plays the achievement popup animation when started; CheckForDeactivation deactivates the
 * UIScreen returned by GetFirstParentByType, and does nothing when none is returned.
 */
using UnityEngine;

[RequireComponent( typeof(Animation) )]
public class PopupTickerController : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Animation>().Play( "AchievementPopupAnimation" );
    }

    private void CheckForDeactivation()
    {
        DeactivateUIScreen();
    }

    private void DeactivateUIScreen()
    {
        var screen = gameObject.GetFirstParentByType<UIScreen>();
        if( screen != null )
        {
            screen.Deactivate( null );
        }
    }
}
