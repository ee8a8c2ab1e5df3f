/*
 * Base class for the drag-race camera: every hook is an empty virtual method, so any camera
 * behaviour comes from subclasses.
 */
using UnityEngine;

public class DragRaceCameraController : MonoBehaviour {
	public virtual void SetTrackPoints(CarDragRace car1, CarDragRace car2) {
	}
	
	public virtual void reportFinishCamera(Vector3 center) {
	}

	public virtual void onPlayerFinish() {
	}

	public virtual void ShowCrash() {
	}
	
	public virtual void NotifyCloseUpCameraRequested(FinishCheckerOnTick finishChecker) {
	}

	public virtual void FullClear() {
	}
}
