/*
 * Plays a popup for each achievement queued in the static AchievementsOrder list, one at a time.
 * Update calls Init whenever the queue has items and no popup is animating. Init takes the first
 * item, fills the medal, title and description, removes the item and starts the animation.
 * CheckForDeactivation clears the animating flag and, once the queue is empty, closes the parent
 * UIScreen and sets the queue to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AchievementMessageController : MonoBehaviour
{
    [SerializeField]
    private UISprite[] Stars = null;
    [SerializeField]
    private UILabel LabelTitle = null;
    [SerializeField]
    private UILabel LabelDesc = null;

    private Animation _anim;

    public static List<EVTELIX.Network.Thrift.Model.Achievement> AchievementsOrder { get; set; }

    private Animation Anim
    {
        get
        {
            if (_anim == null)
            {
                // The component is cached on first use; RequireComponent ensures an Animation is
                // present.
                _anim = animation;
            }
            return _anim;
        }
    }

    private bool _animating;

    private void Init()
    {
        if (_animating)
        {
            return;
        }

        if (AchievementsOrder == null || AchievementsOrder.Count <= 0)
        {
            CheckForDeactivation();
            return;
        }

        // In scenes whose name starts with Race, queued items are left in place so they can be
        // shown later.
        if (Application.loadedLevelName.StartsWith("Race"))
        {
            return;
        }

        var achievement = AchievementsOrder[0];
        var prefix = achievement.Prefix();

        var points = Localization.instance.Get(prefix + "-ap");
        // When Get returns the key unchanged there is no points text, so the medal stars are left
        // as they were.
        if (!points.Equals(prefix + "-ap"))
        {
            ChooseMedal(points);
        }
        var name = Localization.instance.Get(prefix + "-name");
        LabelTitle.text = name;

        var description = Localization.instance.Get(prefix + "-desc");
        LabelDesc.text = description;

        AchievementsOrder.RemoveAt(0);

        Anim.Play("AchievementPopupAnimation");
        _animating = true;
    }

    void ChooseMedal(string points)
    {
        var medalName = AchievementsScreenController.GetMedalName(points);
        foreach (var s in Stars)
        {
            // Uses an exact name match, so only the star named after the medal stays active.
            s.gameObject.SetActive(s.name.Equals(medalName));
        }
    }

    void Update()
    {
        if (AchievementsOrder != null && AchievementsOrder.Count > 0 && !_animating)
        {
            Init();
        }
    }

    private void CheckForDeactivation()
    {
        _animating = false;

        if (AchievementsOrder == null || AchievementsOrder.Count <= 0)
        {
            DeactivateUIScreen();
            AchievementsOrder = null;
        }
    }

    private void DeactivateUIScreen()
    {
        var parentScreen = gameObject.GetFirstParentByType<UIScreen>();
        if (parentScreen != null)
        {
            parentScreen.Deactivate(null);
        }
    }
}
