/*
 * A map button that opens the details popup when it holds an event, or shows a locked alert when
 * only a locked event type is set; with neither, pressing it does nothing.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;
using EventType = EVTELIX.Network.Thrift.Model.EventType;

public class UIButtonShowEventDetails : MonoBehaviour
{
	public GameEvent GameEvent { get; set; }
	public EventType? LockedEventType { get; set; }

	public void OnPressAnimated()
	{
		if (GameEvent != null)
			NGUITools.FindInParents<MapPanel>(gameObject).ShowEventDetailsPopup(GameEvent, gameObject);
		else if (LockedEventType != null)
			UIScreenStaticManager.Alert(Localization.instance.Get("labelEventLocked"));
	}
}
