/*
 * Trigger volume that, when a collider belonging to the assigned target car enters, reports this
 * object's position to the drag-race camera controller.
 */
using UnityEngine;

public class FinishCameraChecker : MonoBehaviour {
	public CarDragRace targetCar;
	public DragRaceCameraController dragRaceCameraController;
	
	void OnTriggerEnter(Collider collider) {
		if (targetCar != null) {
			CarDragRace car = collider.transform.root.GetComponent<CarDragRace>();
			if ((car != null) && (car == targetCar)) {
				dragRaceCameraController.reportFinishCamera(this.transform.position);
			}
		}
	}
}
