/*
 * Shows the achievement level and points label and a horizontal bar where each level takes
 * OneLevelWidth. Init writes the last-shown level and points and sizes the bar. It also places a
 * pin for levels that unlock cars, customization assets or premium funds, and hooks the bar's pin
 * callbacks. Animate puts the bar at the last-shown position and, if points grew, tweens it to the
 * current one. OnTweenUpdate counts the points up and, at the end, pops the level label and copies
 * the current level and points into the last-shown fields. Init must run before Animate so the
 * pins and callbacks exist.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
public class ElementAchievementLevelAndProgress : MonoBehaviour
{
	[Inject]
	private Settings settings;
	[SerializeField]
	private UILabel LabelAchievementLevel;
	[SerializeField]
	private UILabel LabelAchievementPoints;
	[SerializeField]
	private ElementScrollableHorizontalProgressBar ProgressBar;
	[SerializeField]
	private GameObject achievementLevelObject;
	[SerializeField]
	private GameObject pinCarPrefab;
	[SerializeField]
	private GameObject pinCustomizationPrefab;
	[SerializeField]
	private GameObject pinPremiumPrefab;
	[SerializeField]
	private float OneLevelWidth = 325f;
	public void Init()
	{
		this.Inject();
		LabelAchievementLevel.text = settings.Profile.AchievementLevelLastShown.ToString("0");
		// The target shown is the next level's points. At the top level, where no next level
		// exists, it falls back to the current level, and "???" appears if neither is found.
		AchievementLevel achievementLevelX = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevelLastShown + 1);
		if (achievementLevelX == null)
		{
			achievementLevelX = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevelLastShown);
		}
		LabelAchievementPoints.text = settings.Profile.AchievementPointsLastShown + "/" + ((achievementLevelX != null) ? achievementLevelX.Points.ToString("0") : "???");
		// Full bar width. For example, 10 levels × 325 = 3250.
		float num = (float)settings.Config.AchievementLevels.Count * OneLevelWidth;
		ProgressBar.Init(num);
		foreach (AchievementLevel achievementLevel in settings.Config.AchievementLevels)
		{
			// A pin's fraction along the bar is level × width / total, so level 4 of 10 gives
			// 1300/3250 = 0.4.
			float num2 = (float)achievementLevel.Level * OneLevelWidth;
			float num3 = num2 / num;
			GameObject gameObject = null;
			// Cars take priority over customization, which takes priority over premium. Levels
			// with none of these get no pin.
			if (achievementLevel.__isset.unlockCars)
			{
				gameObject = ProgressBar.PlaceObject(pinCarPrefab, num3);
			}
			else if (achievementLevel.__isset.unlockCustomizationAssets)
			{
				gameObject = ProgressBar.PlaceObject(pinCustomizationPrefab, num3);
			}
			else if (achievementLevel.__isset.premiumFunds && achievementLevel.PremiumFunds > 0L)
			{
				gameObject = ProgressBar.PlaceObject(pinPremiumPrefab, num3);
			}
			if (gameObject != null)
			{
				ElementAchievementLevelPin component = gameObject.GetComponent<ElementAchievementLevelPin>();
				if (component != null)
				{
					component.AchievementLevel = achievementLevel;
				}
			}
		}
		ProgressBar.OnObjectPassed = OnObjectPassed;
		ProgressBar.OnObjectPassThroughTween = OnObjectPassThroughTween;
		ProgressBar.OnObjectNotPassed = OnObjectNotPassed;
	}
	public void Animate()
	{
		int achievementPointsLastShown = settings.Profile.AchievementPointsLastShown;
		int achievementPoints = settings.Profile.AchievementPoints;
		AchievementLevel achievementLevel = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevelLastShown);
		int num = (achievementLevel == null) ? 0 : achievementLevel.Points;
		AchievementLevel achievementLevel2 = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevelLastShown + 1);
		int num2 = (achievementLevel2 == null) ? 0 : achievementLevel2.Points;
		AchievementLevel achievementLevel3 = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevel);
		int num3 = (achievementLevel3 == null) ? 0 : achievementLevel3.Points;
		AchievementLevel achievementLevel4 = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevel + 1);
		int num4 = (achievementLevel4 == null) ? 0 : achievementLevel4.Points;
		// Each position is the level's start plus the fraction of points gained inside that level.
		// For example, level 2 spans 100 to 200 points, so 150 points gives 0.5 and 325×2 + 162.5
		// = 812.5.
		int num5 = achievementPointsLastShown - num;
		int num6 = achievementPoints - num3;
		float num7 = num2 - num;
		float num8 = num4 - num3;
		float num9 = (float)num5 / num7;
		float num10 = (float)num6 / num8;
		float num11 = OneLevelWidth * (float)settings.Profile.AchievementLevelLastShown + OneLevelWidth * num9;
		float num12 = OneLevelWidth * (float)settings.Profile.AchievementLevel + OneLevelWidth * num10;
		float num13 = (float)settings.Config.AchievementLevels.Count * OneLevelWidth;
		float num14 = num11 / num13;
		// Both positions are clamped to the bar as fractions of the total width.
		num14 = Mathf.Clamp01(num14);
		float num15 = num12 / num13;
		num15 = Mathf.Clamp01(num15);
		ProgressBar.SetProgress(num14);
		// Without a points gain the bar only jumps to the last-shown position.
		if (achievementPoints > achievementPointsLastShown)
		{
			ProgressBar.TweenProgress(num15, OnTweenUpdate);
		}
	}
	private void OnTweenUpdate(float factor, bool finished)
	{
		int num = settings.Profile.AchievementPointsLastShown;
		int num2 = settings.Profile.AchievementPoints;
		// Interpolates from the last-shown points to the current points by the tween factor.
		int showPoints = Mathf.RoundToInt(Mathf.Lerp(num, num2, factor));
		// The old level stays in the label until the pop at the end.
		LabelAchievementLevel.text = settings.Profile.AchievementLevelLastShown.ToString("0");
		AchievementLevel nextAchievementLevel = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevelLastShown + 1);
		if (nextAchievementLevel == null)
		{
			nextAchievementLevel = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevelLastShown);
		}
		LabelAchievementPoints.text = showPoints + "/" + ((nextAchievementLevel != null) ? nextAchievementLevel.Points.ToString("0") : "???");
		if (finished)
		{
			// Resets the scale before the pop, so the 1.5 pop and the return to 1 always start
			// from normal size.
			achievementLevelObject.transform.localScale = Vector3.one;
			TweenScale.Begin(achievementLevelObject, 0.15f, new Vector3(1.5f, 1.5f, 1f)).onFinished = delegate
			{
				LabelAchievementLevel.text = settings.Profile.AchievementLevel.ToString("0");
				nextAchievementLevel = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevel + 1);
				if (nextAchievementLevel == null)
				{
					nextAchievementLevel = settings.Config.GetAchievementLevel(settings.Profile.AchievementLevel);
				}
				LabelAchievementPoints.text = showPoints + "/" + ((nextAchievementLevel != null) ? nextAchievementLevel.Points.ToString("0") : "???");
				TweenScale.Begin(achievementLevelObject, 0.15f, Vector3.one);
				// The last-shown values are updated only after the pop, so later Init and Animate
				// calls start from the new values and do not replay this gain.
				settings.Profile.AchievementLevelLastShown = settings.Profile.AchievementLevel;
				settings.Profile.AchievementPointsLastShown = settings.Profile.AchievementPoints;
			};
		}
	}
	private void OnObjectPassed(GameObject pinObject)
	{
		ElementAchievementLevelPin component = pinObject.GetComponent<ElementAchievementLevelPin>();
		if (component != null)
		{
			component.MarkAlreadyGained();
		}
	}
	private void OnObjectPassThroughTween(GameObject pinObject)
	{
		ElementAchievementLevelPin component = pinObject.GetComponent<ElementAchievementLevelPin>();
		// Pins already marked when the bar starts are not animated again.
		if (component != null && !component.IsMarkedAsGained())
		{
			component.AnimateGained(0.2f);
		}
	}
	private void OnObjectNotPassed(GameObject pinObject)
	{
		ElementAchievementLevelPin component = pinObject.GetComponent<ElementAchievementLevelPin>();
		if (component != null)
		{
			component.MarkNotGained();
		}
	}
}
