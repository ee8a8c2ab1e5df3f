/*
 * Renders a thumbnail image for each car name in the stock whitelist. After car assets are
 * preloaded, a coroutine loads each car's garage prefab and builds the car under this object at a
 * fixed pose. It renders the car through snapshotCamera into THUMBNAILS_PATH under the car's name,
 * then destroys it.
 */
using System.Collections;
using UnityEngine;

public class CarThumbnailsMaker : MonoBehaviour
{
    public static readonly string THUMBNAILS_PATH = "Assets/Generated/CarThumbnails";

    [Inject]
    private CarFactory carFactory;
    [Inject]
    private CarAssetManager carAssetManager;
    [Inject]
    private CarThumbnailRenderer carSnapshotRenderer;
    [SerializeField]
    private Camera snapshotCamera;

    void Awake()
    {
        DependencyInjector.Inject(this);

        Application.runInBackground = true;

        // The snapshot loop starts only once preloading calls back.
        carAssetManager.PreloadAssets(() => StartCoroutine(SaveSnapshots()));
    }

    private IEnumerator SaveSnapshots()
    {
        yield return null;
        foreach (var name in OfflineModeManager.STOCK_CARS_WHITELIST)
        {
            var saved = false;
            carAssetManager.LoadGarageCarPrefab(name, (prefab) =>
            {
                var car = carFactory.CreateStockCarGarage(prefab);
                car.transform.parent = transform;
                car.transform.localScale = Vector3.one;
                car.transform.localRotation = Quaternion.Euler(0f, 230f, 0f);
                car.transform.localPosition = Vector3.zero;
                carSnapshotRenderer.Render(512, 392, 40, THUMBNAILS_PATH, name, snapshotCamera);

                Destroy(car.gameObject);
                saved = true;
            });
            yield return new WaitForEndOfFrame();
            // The prefab loads asynchronously, so the loop waits frame by frame until the callback
            // sets saved before it moves to the next car.
            while (!saved)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
