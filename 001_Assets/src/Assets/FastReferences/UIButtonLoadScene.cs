/*
 * Click handler that loads the scene in levelName, opening firstScreen, and disables itself so the
 * load runs only once.
 */
using UnityEngine;

public class UIButtonLoadScene : MonoBehaviour
{
    [Inject]
    private UIAssetManager assetManager;

    public string levelName;

    public string firstScreen;

    void Start()
    {
        DependencyInjector.Inject(this);
    }

    protected virtual void OnClick()
    {
        LoadLevel();
    }

    protected void LoadLevel()
    {
        if (!enabled)
        {
            return;
        }
        // Disabling before the load makes any repeat call return early until the component is
        // re-enabled.
        enabled = false;
        UIScreenStaticManager.LoadScene(levelName, firstScreen);
    }
}
