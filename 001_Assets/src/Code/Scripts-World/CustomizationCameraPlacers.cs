/*
 * Finds preset camera placers among this object's children by name and caches them, so later
 * requests for the same name skip the child search; a cached entry is never looked up again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomizationCameraPlacers : MonoBehaviour
{
	private Dictionary<string, CustomizationCameraPlacer> _placers = new Dictionary<string, CustomizationCameraPlacer>();
	
	private CustomizationCameraPlacer GetPlacer(string placerName)
	{
		if (!_placers.ContainsKey(placerName))
		{
			_placers.Add(placerName, gameObject.GetFirstChildByName(placerName).GetComponent<CustomizationCameraPlacer>());
		}
		return _placers[placerName];
	}
	
	public void PlaceCamera(string placerName)
	{
		PlaceCamera(placerName, null);
	}
	
	public void PlaceCamera(string placerName, GarageCameraMover.OnMoverFinished callback)
	{
		GetPlacer(placerName).PlaceCamera(callback);
	}
}
