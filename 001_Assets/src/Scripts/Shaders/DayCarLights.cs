/*
 * Adds daytime reflection objects to a car, all parented to it at a fixed 1.6 x offset. It creates
 * one rim-reflection copy at the z of each of wheelFR and wheelRR, and one body-reflection copy.
 */
using UnityEngine;

public class DayCarLightsSetter : CarLightsSetter
{
    [SerializeField]
    private GameObject rimReflectedLightPrefab;

    [SerializeField]
    private GameObject bodyReflectedLightPrefab; 

    public override void SetLights(GameObject car)
    {
        // Requires a CarDragRace component on the car. The rim copies face +90 degrees about y,
        // while the body copy faces -90.
        CreateRimReflectedLight(car, car.GetComponent<CarDragRace>().wheelFR);
        CreateRimReflectedLight(car, car.GetComponent<CarDragRace>().wheelRR);

        GameObject bodyGameObject = (Instantiate(bodyReflectedLightPrefab)) as GameObject;
        bodyGameObject.transform.parent = car.transform;
        bodyGameObject.transform.localPosition = new Vector3(1.6f, 0.001f, 0);
        bodyGameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
    }

    void CreateRimReflectedLight(GameObject car, Transform wheel)
    {
        GameObject otherGameObject = (Instantiate(rimReflectedLightPrefab)) as GameObject;
        otherGameObject.transform.parent = car.transform;
        otherGameObject.transform.localPosition = new Vector3(1.6f, 0.001f, wheel.transform.localPosition.z);
        otherGameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
    }
}
