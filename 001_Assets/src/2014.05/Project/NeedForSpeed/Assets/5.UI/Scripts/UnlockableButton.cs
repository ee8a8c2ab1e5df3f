/*
 * Greys out and disables a button whose content the player's profile has not unlocked, or that is
 * flagged never to unlock. The check runs once in Awake after injection. LockCheck can be called
 * again and returns true only when the content is unlocked.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class UnlockableButton : MonoBehaviour
{
    [Inject]
    private Settings settings;
    public bool neverUnlock;
    public UnlockableContent content;
    public System.Collections.Generic.List<UIWidget> widgets;

    private void Awake()
    {
        // Injection must come first because LockCheck reads settings.
        DependencyInjector.Inject(this);
        LockCheck();
    }

    public bool LockCheck()
    {
        if (neverUnlock || !settings.Profile.Locks.IsUnlocked(content))
        {
            if (collider)
            {
                collider.enabled = false;
            }
            // Widgets are gathered from the hierarchy only when none were assigned, and the filled
            // list is then reused.
            if (widgets == null || widgets.Count == 0)
            {
                widgets = gameObject.GetRecoursivelyAllObjectsByType<UIWidget>();
            }
            widgets.ForEach(w =>
                {
                    // Every widget becomes mid grey while keeping its own alpha.
                    var color = new Color(0.5f, 0.5f, 0.5f);
                    color.a = w.color.a;
                    w.color = color;
                });
            return false;
        }
        
        return true;
    }
}
