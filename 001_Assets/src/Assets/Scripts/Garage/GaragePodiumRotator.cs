/*
 * Spins the garage podium with momentum. Each frame, horizontal drag and gyro input add to an
 * angular speed, the podium turns by that speed, and friction shrinks it.
 */
using UnityEngine;

public class GaragePodiumRotator : MonoBehaviour
{
    [Inject]
    private EnvironmentManager garageManager;
	
	public float podiumRotationSpeedFactor = 700f;
	public float podiumRotationFrictionFactor = 0.08f;

	private float podiumRotationSpeed;
	private Transform podiumTransform;
	private InputWrapper input;
	
	void Start()
	{
        DependencyInjector.Inject(this);

		podiumTransform = garageManager.GetGarageEnvironment().podiumTransform;
		input = new InputWrapper(new Rect(0, 0, Screen.width, Screen.height));
	}
	
	void Update()
	{
		input.Update();
		podiumRotationSpeed -= podiumRotationSpeedFactor * (input.dx / Screen.width - input.gyro.x / 5);
        podiumTransform.Rotate(Vector3.up, podiumRotationSpeed * Time.smoothDeltaTime);
        // Raising the factor to the power of the frame time keeps the decay independent of frame
        // rate. With 0.08, the speed drops to 8% of its value each second.
        podiumRotationSpeed *= Mathf.Pow(podiumRotationFrictionFactor, Time.smoothDeltaTime);
	}
}
