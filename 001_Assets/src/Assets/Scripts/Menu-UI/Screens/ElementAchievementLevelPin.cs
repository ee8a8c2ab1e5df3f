/*
 * A pin on the achievement progress bar for one AchievementLevel. Its gained state exists only as
 * its scale (x above 1 means gained) and its icon color. Pressing it opens a level info popup
 * showing that level.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
public class ElementAchievementLevelPin : ElementScrollableHorizontalProgressBarPlacingObject
{
	private Transform cachedTransform;
	private UIWidget iconWidget;
	public AchievementLevel AchievementLevel { get; set; }
	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = base.transform;
			}
			return cachedTransform;
		}
	}
	private UIWidget IconWidget
	{
		get
		{
			if (iconWidget == null)
			{
				// Looked up once from the first child UIWidget and then reused.
				iconWidget = base.gameObject.GetFirstChildrenByType<UIWidget>();
			}
			return iconWidget;
		}
	}
	public void MarkAlreadyGained()
	{
		IconWidget.color = Color.white;
		CachedTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
	}
	public void MarkNotGained()
	{
		IconWidget.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		CachedTransform.localScale = Vector3.one;
	}
	public void AnimateGained(float duration)
	{
		if (!IsMarkedAsGained())
		{
			// Tweens the icon to green and the pin to 1.2 scale, which also makes IsMarkedAsGained
			// true.
			TweenColor.Begin(IconWidget.gameObject, duration, new Color(0.5f, 1f, 0.5f, 1f)).onFinished = UnityEngine.Object.Destroy;
			TweenScale.Begin(base.gameObject, duration, new Vector3(1.2f, 1.2f, 1f)).onFinished = UnityEngine.Object.Destroy;
		}
	}
	public bool IsMarkedAsGained()
	{
		// MarkNotGained resets the scale to 1, so only gained states exceed 1.
		return CachedTransform.localScale.x > 1f;
	}
	protected override void OnObjectPressed()
	{
		// Prevents opening a second info popup on top of a visible one.
		if (UIScreenStaticManager.IsScreenVisible("Popup-AchievementLevel-Info"))
		{
			return;
		}
		AchievementLevelInfoController achievementLevelInfoController = UIScreenStaticManager.InstantiateScreen<AchievementLevelInfoController>("Popup-AchievementLevel-Info");
		achievementLevelInfoController.AchievementLevel = AchievementLevel;
	}
}
