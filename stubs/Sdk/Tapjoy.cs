// Stand-in for the Tapjoy Unity plugin (TapjoyPlugin, ITapjoyEvent, TapjoyEvent, TapjoyEventRequest): a service that cannot connect and has no offer to show.
using System.Collections.Generic;
using UnityEngine;

public interface ITapjoyEvent
{
	void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
	void ContentDidAppear(TapjoyEvent tapjoyEvent);
	void ContentDidDisappear(TapjoyEvent tapjoyEvent);
	void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request);
}

public class TapjoyEvent
{
}

public class TapjoyEventRequest
{
	public int type;
	public string identifier;
	public int quantity;
	public void EventRequestCompleted() { }
}

public static class TapjoyPlugin
{
	static string callbackHandler;
	static bool loggingEnabled;

	public static void EnableLogging(bool enable) { loggingEnabled = enable; }

	public static void SetCallbackHandler(string handlerName) { callbackHandler = handlerName; }

	// The Tapjoy server cannot be reached: the plugin answers the handler object with TapjoyConnectFail, as the real one does.
	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags)
	{
		if (loggingEnabled) Debug.Log("Tapjoy: connect " + appId + " failed: not connected");
		var handler = callbackHandler == null ? null : GameObject.Find(callbackHandler);
		if (handler != null) handler.SendMessage("TapjoyConnectFail", "not connected", SendMessageOptions.DontRequireReceiver);
	}
}
