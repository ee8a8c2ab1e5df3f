using UnityEngine;

// An exhaust point of a race car: shows a flame on a gear shift (in race) or on a rev at the start line.
public class VfxGearUp : MonoBehaviour
{
    public GameObject inRaceEffect;
    public GameObject onStartEffect;

    void Awake()
    {
        Stop();
    }

    public void PlayInRace()
    {
        Show(onStartEffect, false);
        Show(inRaceEffect, true);
    }

    public void PlayOnStart()
    {
        Show(inRaceEffect, false);
        Show(onStartEffect, true);
    }

    public void Stop()
    {
        Show(inRaceEffect, false);
        Show(onStartEffect, false);
    }

    private static void Show(GameObject effect, bool visible)
    {
        if (effect != null)
            effect.SetActive(visible);
    }
}
