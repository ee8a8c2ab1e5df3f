/*
 * On click, opens the screen prefab named by screenPrefab, but only once the garage environment
 * has a current car. Clicks before that are ignored.
 */
using UnityEngine;

public class UIButtonChangeScreenInGarageIfCarLoaded : MonoBehaviour
{
    [Inject]
    EnvironmentManager _garageManager;

    [Inject]
    UIAssetManager _uiAssetManager;

    public string screenPrefab;

    void Start()
    {
        DependencyInjector.Inject(this);
    }

    void OnClick()
    {
        AbstractGarageEnvironment garage = _garageManager.GetGarageEnvironment();

        if(garage.CurrentCar == null)
        {
            return;
        }

        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab(screenPrefab));
    }
}
