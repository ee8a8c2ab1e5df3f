/*
 * Base class for components that add lighting objects to a given car object.
 */
using UnityEngine;

public abstract class CarLightsSetter : MonoBehaviour
{
	public abstract void SetLights(GameObject car);
}
