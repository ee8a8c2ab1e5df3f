using System;
using System.Collections.Generic;
using UnityEngine;

public class TapJoyClient : MonoBehaviour, ITapjoyEvent
{
	private const string TAPJOY_ENABLE_LOGGING = "enable_logging";

	[Inject]
	private EVTELIX.Settings settings;

	private void Start()		
	{
		DependencyInjector.Inject (this);
		if (settings.Profile == null)
		{
		    var connectFlags = new Dictionary<string, object>();
	        if (Debug.isDebugBuild)
			{
	            connectFlags.Add(TAPJOY_ENABLE_LOGGING, true);
	            TapjoyPlugin.EnableLogging(true);
	        }
			
            TapjoyPlugin.SetCallbackHandler(gameObject.name);
            TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", connectFlags);
		}
	}
			
	
    /// Receives the TapjoyEvent message when the app successfully sends an event to the Tapjoy server.
    /// contentIsAvailable determines whether or not the content associated with the event is currently available.
    public void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable)
    {
        Debug.Log("SendEventSucceeded");
    }
    
    /// Receives the TapjoyEvent message when the app fails to send an event to the Tapjoy server.
    /// A detailed error message is provided.
    public void SendEventFailed(TapjoyEvent tapjoyEvent, string error)
    {
        Debug.Log("SendEventFailed: " + error);
    }

    /// Receives the TapjoyEvent message when a content associated to the event appears.
    public void ContentDidAppear(TapjoyEvent tapjoyEvent)
    {
        Debug.Log("ContentDidAppear");
    }

    /// Receives the TapjoyEvent message when a content associated to the event disappears.
    public void ContentDidDisappear(TapjoyEvent tapjoyEvent)
    {
        Debug.Log("ContentDidDisappear");
    }

    /// Currency Menu and Direct Action content uses a different call back to alert the app about currency events 
    ///  -This message is sent to the application immediately after a reward is earned
    public void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request)
    {
        Debug.Log("DidRequestAction" + 
            " type:" + request.type +
            ", identifier:" + request.identifier +
            ", quantity:" + request.quantity);

        // Call this to approve the event request if the reward is granted, 
 		// otherwise the event will eventually time out and the reward voided
 		request.EventRequestCompleted();
    }
}
