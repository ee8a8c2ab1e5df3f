/*
 * Error screen with two ways out: go back to the main-menu screen, or turn on offline mode and
 * reload the current scene opening on the main menu.
 */
using UnityEngine;

public class NetworkErrorScreen : MonoBehaviour {
	[Inject] private UIAssetManager assetManager;
	[Inject] private OfflineModeManager offlineModeManager;

	private void Start() {
		DependencyInjector.Inject(this);
	}

	private void OpenMainMenu() {
		UIScreenStaticManager.ChangeScreen(gameObject, assetManager.GetPrefab("Screen-MainMenu"));
	}

	private void OfflineMode() {
		offlineModeManager.EnableOfflineMode();
		UIScreenStaticManager.LoadScene(Application.loadedLevelName, "Screen-MainMenu");
	}
}
