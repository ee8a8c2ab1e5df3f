/*
 * The shop's garage scene. It hides the panel reflection until the scene has faded half in, then
 * renders a fresh texture from the panel camera for it, and clears the reflection again when the
 * car is unloaded.
 */
using Car = EVTELIX.Cars.Car;
using UnityEngine;

public class ShopEnvironment : AbstractGarageEnvironment
{
	[Inject]
	private CarThumbnailRenderer _snapshotRenderer;

	[SerializeField]
	private Camera panelShotCamera;

	[SerializeField]
	private GameObject panelReflectionGO;

	[SerializeField]
	private GaragePanelReflection panelReflection;

	public ShopViewController viewController;

	protected override void Start()
	{
		panelReflectionGO.SetActive(false);
		base.Start();
	}

	public override void onSceneHalfUnFaded()
	{
		if (UIScreenStaticManager.IsLoadingScreenVisible())
		{
			UIScreenStaticManager.HideLoadingScreen();
		}
		Texture2D panelTexture = _snapshotRenderer.Render(999, 479, 40, panelShotCamera);
		// Apply uploads the rendered pixels to the GPU before the reflection uses the texture.
		panelTexture.Apply();
		panelReflectionGO.SetActive(true);
		panelReflection.reflectionTexture = panelTexture;
	}

	public void SetFovCenter(Vector2 center)
	{
		viewController.fovCenter = center;
		viewController.SetCameraFieldOfView();
	}

	public override void UnloadCurrentCar()
	{
		base.UnloadCurrentCar();
		panelReflectionGO.SetActive(false);
		panelReflection.reflectionTexture = null;
	}
}
