/*
 * Holds a race scene's references, assignable in the inspector; RacePhysics reads the two start
 * points from it to place the cars.
 */
using UnityEngine;

public class RaceEnvironment : MonoBehaviour
{
    public Camera mainCamera;

    public PlayerController playerController;

    public DragRaceHud hud;

    public Transform startPoint;

    public Transform startPointOpponent;

    public CutSceneController startCutSceneController;

    public CutSceneCameraFlyover flyoverSceneController;

    public DragRaceCameraController cameraController;

    public CloseUpCameraTrigger closeupCameraTrigger;

    public CarDragRace playerCar;
}
