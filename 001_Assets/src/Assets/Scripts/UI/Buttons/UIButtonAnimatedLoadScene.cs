/*
 * Loads the level on an animated press instead of on a plain click.
 */
using UnityEngine;

public class UIButtonAnimatedLoadScene : UIButtonLoadScene {

    protected override void OnClick(){}

    protected virtual void OnPressAnimated()
    {
        LoadLevel();
    }
}
