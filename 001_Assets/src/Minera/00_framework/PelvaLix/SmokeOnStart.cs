using UnityEngine;

// Smoke made when the engine starts: once the car has started its engine it stays where it was made, and the car drives out of it.
public class SmokeOnStart : MonoBehaviour
{
	private bool _placed;
	private Vector3 _position;

	public void LateTick()
	{
		if (!_placed)
		{
			_position = transform.position;
			_placed = true;
		}
		transform.position = _position;
	}
}
