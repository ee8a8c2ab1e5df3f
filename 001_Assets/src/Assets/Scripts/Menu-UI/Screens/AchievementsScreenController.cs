/*
 * Builds and shows the achievements grid. On activation it destroys the old buttons and creates
 * one button for each localized achievement key of every AchievementType. It then sorts them with
 * the stored order delegate, lays them out in rows of five and selects the first. Selecting a
 * button fills the title, description, medal stars and progress bar from localization and the
 * achievement's progress. The order setters rebuild the grid with a new sort delegate, and the
 * popup's button messages are sent to this screen so they can reach those setters. The progress
 * controller is initialized on activation and animated only once the screen is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Extensions;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
public class AchievementsScreenController : UIScreenAbstractController
{
	[Inject]
	private Settings settings;
	[Inject]
	private UIAssetManager assetManager;
	private List<AchievementButton> buttons = new List<AchievementButton>();
	[SerializeField]
	private Transform buttonsHolder;
	[SerializeField]
	private GameObject buttonPrefab;
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel description;
	[SerializeField]
	private UILabel progressNumber;
	[SerializeField]
	private Transform progressSlider;
	[SerializeField]
	private GameObject[] stars;
	[SerializeField]
	private UIAnimatedCheckbox showCompletedCheckbox;
	[SerializeField]
	private UILabel orderLabel;
	[SerializeField]
	private Transform orderArrow;
	[SerializeField]
	private ElementAchievementLevelAndProgress progressController;
	/// <summary>
	/// Sort delegate used by the last rebuild. It is null until the first spawn, which falls back
	/// to OrderDown, and it is kept so reactivations reuse the chosen order.
	/// </summary>
	private Action order;
	protected override void OnActivated()
	{
		SpawnAchievements();
		// Select reads the first button, so an empty grid skips selection.
		if (buttons.Count > 0)
		{
			Select(buttons.First().gameObject);
		}
		progressController.Init();
	}
	protected override void OnShown()
	{
		progressController.Animate();
	}
	private void SpawnAchievements()
	{
		SpawnAchievements(order ?? new Action(OrderDown));
	}
	private void SpawnAchievements(Action order)
	{
		this.order = order;
		// Old buttons must go first, or each rebuild would stack duplicates in the holder.
		buttons.ForEach(delegate(AchievementButton b)
		{
			UnityEngine.Object.Destroy(b.gameObject);
		});
		buttons.Clear();
		AchievementType[] values = (AchievementType[])Enum.GetValues(typeof(AchievementType));
		for (int i = 0; i < values.Length; i++)
		{
			AchievementType type = values[i];
			CreateButtonsOfType(type);
		}
		// Sorting happens before layout because positions are assigned by list index.
		order();
		SpawnAchievementButtons();
	}
	private void CreateButtonsOfType(AchievementType type)
	{
		// Probes suffixes 0 to 99. Index 0 uses the bare type name and any other index uses
		// "Type-i", so i=2 checks "Type-2-number". Only keys with a "-number" entry produce a
		// button.
		for (int i = 0; i < 100; i++)
		{
			string key = type + ((i != 0) ? ("-" + i) : string.Empty);
			if (Localization.instance.Contains(key + "-number"))
			{
				// Matches the profile entry by type and Value equal to the suffix. A null
				// achievements list counts as no entries.
				Achievement achievement = (settings.Profile.Achievements == null) ? null : settings.Profile.Achievements.FirstOrDefault((Achievement a) => a.Type == type && a.Value == i);
				// Achievements missing from the profile become not-started placeholders and ignore
				// the completed filter. Value is set only for suffixes above 0.
				if (achievement == null)
				{
					achievement = new Achievement
					{
						Type = type
					};
					if (i != 0)
					{
						achievement.Value = i;
					}
					CreateButton(achievement, true);
				}
				else if (IsNotFiltered(achievement))
				{
					CreateButton(achievement, false);
				}
			}
		}
	}
	private void SpawnAchievementButtons()
	{
		buttons.Each(delegate(AchievementButton b, int i)
		{
			// Five columns 240 apart. For example, i=7 gives column 2 and row 1, so the position
			// is (280, 60).
			b.transform.localPosition = new Vector3((float)(i % 5 * 240 - 200), -(float)(i / 5 * 240) + 300f);
		});
	}
	private bool IsNotFiltered(Achievement ac)
	{
		// Completed achievements are hidden unless the checkbox is checked.
		return showCompletedCheckbox.isChecked || !ac.IsCompleted();
	}
	private void CreateButton(Achievement achievement, bool notStarted)
	{
		GameObject gameObject = buttonPrefab.Instantiate(buttonsHolder);
		gameObject.SetActive(true);
		AchievementButton component = gameObject.GetComponent<AchievementButton>();
		component.Init(achievement, notStarted);
		buttons.Add(component);
	}
	private void Select(GameObject button)
	{
		buttons.ForEach(delegate(AchievementButton b)
		{
			b.selection.SetActive(b.gameObject == button);
		});
		Achievement achievement = button.GetComponent<AchievementButton>().achievement;
		// Reaching MaxProgress switches the description to the "-descafter" text.
		bool flag = achievement.Progress >= achievement.MaxProgress;
		string text = achievement.Prefix();
		title.text = "#" + Localization.instance.Get(text + "-number") + " " + Localization.instance.Get(text + "-name");
		description.text = Localization.instance.Get(text + (flag ? "-descafter" : "-desc"));
		string medalName = GetMedalName(Localization.instance.Get(text + "-ap"));
		// Shows only the star objects whose names start with the medal name.
		stars.ToList().ForEach(delegate(GameObject s)
		{
			s.SetActive(s.name.StartsWith(medalName));
		});
		// The bar appears only when the progress field is set. The slider's x scale is 300 times
		// the fraction, so 3/4 gives 225.
		if (achievement.__isset.progress)
		{
			progressNumber.transform.parent.gameObject.SetActive(true);
			progressNumber.text = achievement.Progress + "/" + achievement.MaxProgress;
			Vector3 localScale = progressSlider.transform.localScale;
			progressSlider.transform.localScale = new Vector3(300f * (float)achievement.Progress / (float)achievement.MaxProgress, localScale.y, localScale.z);
		}
		else
		{
			progressNumber.transform.parent.gameObject.SetActive(false);
		}
	}
	public static string GetMedalName(string points)
	{
		// int.Parse throws on non-numeric text. For example, 5 points gives "Star4-6" and 12 gives
		// "Star10".
		int num = int.Parse(points);
		if (num <= 3)
		{
			return "Star1-3";
		}
		if (num <= 6)
		{
			return "Star4-6";
		}
		if (num <= 9)
		{
			return "Star7-9";
		}
		return "Star10";
	}
	private void OpenOrderPopup()
	{
		UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-AchievementsOrder")).GetComponentsInChildren<UIButtonMessage>().ToList().ForEach(delegate(UIButtonMessage b)
		{
			b.target = base.gameObject;
		});
	}
	private void OrderDown()
	{
		// Ascending by the number label's text parsed as an int.
		buttons.Sort((AchievementButton b1, AchievementButton b2) => int.Parse(b1.number.text).CompareTo(int.Parse(b2.number.text)));
	}
	private void SetOrderDown()
	{
		orderLabel.text = Localization.instance.Get("achievementsOrderDown");
		orderArrow.localRotation = Quaternion.Euler(Vector3.zero);
		SpawnAchievements(new Action(OrderDown));
	}
	private void SetOrderUp()
	{
		orderLabel.text = Localization.instance.Get("achievementsOrderUp");
		orderArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
		SpawnAchievements(delegate
		{
			buttons.Sort((AchievementButton b1, AchievementButton b2) => int.Parse(b2.number.text).CompareTo(int.Parse(b1.number.text)));
		});
	}
	private void SetValueDown()
	{
		orderLabel.text = Localization.instance.Get("achievementsValueDown");
		orderArrow.localRotation = Quaternion.Euler(Vector3.zero);
		SpawnAchievements(delegate
		{
			buttons.Sort((AchievementButton b1, AchievementButton b2) => GetAchivementValue(b1).CompareTo(GetAchivementValue(b2)));
		});
	}
	/// <summary>
	/// Reads the same "-ap" points that pick the medal.
	/// </summary>
	private static int GetAchivementValue(AchievementButton button)
	{
		return int.Parse(Localization.instance.Get(button.achievement.Prefix() + "-ap"));
	}
	private void SetValueUp()
	{
		orderLabel.text = Localization.instance.Get("achievementsValueUp");
		orderArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
		SpawnAchievements(delegate
		{
			buttons.Sort((AchievementButton b1, AchievementButton b2) => GetAchivementValue(b2).CompareTo(GetAchivementValue(b1)));
		});
	}
}
