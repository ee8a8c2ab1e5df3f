/*
 * Calls the onCrash callback whenever any collider enters this object's trigger.
 */
using UnityEngine;

public class CrashChecker : MonoBehaviour
{
	public System.Action onCrash;

	void OnTriggerEnter()
	{
		onCrash();
	}
}
