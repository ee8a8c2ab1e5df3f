/*
 * Plays a random rotation sound when the podium or the customization camera turns far enough.
 * Start picks the target transform from the injected environment manager. Update compares the
 * rotation with a baseline that is taken again every resetTime seconds, and allows at most one
 * sound in each window.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewCarSound : MonoBehaviour
{
    [Inject]
    private EnvironmentManager garageManager;
    
    public BehaviorType target;
    public float rotationForSound = 0.4f;
    public List<AudioClip> rotationSounds = new List<AudioClip>();
    public float volume = 1f;
    float resetTime = 1.0f;

    Transform targetTransform;
    float lastRotation;
    float currTime;
    bool soundPlaying;

    public enum BehaviorType
    {
        Podium,
        Camera
    };

    void Start()
    {
        DependencyInjector.Inject(this);

	    switch(target)
	    {
            case BehaviorType.Podium:
                targetTransform = garageManager.GetGarageEnvironment().podiumTransform;
		        break;
            case BehaviorType.Camera:
                Camera camera = garageManager.GetEnvironment<CustomizationEnvironment>().mainCamera;
                targetTransform = camera.transform;
		        break;
        default:
            // Returning here leaves targetTransform null, so Update does nothing.
            Debug.LogError("Undefine behavior type!");
            return;
        }

        lastRotation = targetTransform.rotation.y;
    }
    
    void Update ()
    {
        if (targetTransform == null)
        {
            return;
        }

        currTime += Time.deltaTime;

        // When the window ends, the baseline is taken again and the sound lock is cleared. A turn
        // too slow to change y by rotationForSound within one window stays silent.
        if (currTime >= resetTime)
        {
            lastRotation = targetTransform.rotation.y;
            currTime = 0;
            soundPlaying = false;
        }

        // rotation.y is the quaternion's y component, not an angle, so rotationForSound is
        // measured in quaternion units.
        if (System.Math.Abs(targetTransform.rotation.y - lastRotation) >= rotationForSound && !soundPlaying)
        {
            AudioTools.PlayRandomSound(rotationSounds, volume);
            lastRotation = targetTransform.rotation.y;
            currTime = 0;
            soundPlaying = true;
        }
    }
}
