/*
 * Shows a localized back-in-race message; pressing OK resumes normal time, closes the screen and
 * loads the Map scene.
 */
using UnityEngine;

public class BackInRacePopUp : MonoBehaviour
{
	public UILabel LabelMessage;
	private UIScreen _uiScreen;

	private void Awake()
	{
		_uiScreen = GetComponent<UIScreen>();
		LabelMessage.text = Localization.instance.Get("backInRace");
	}

	private void OnOkPressed()
	{
		Time.timeScale = 1;
		_uiScreen.Deactivate(null);
		UIScreenStaticManager.LoadScene("Map");
	}
}
