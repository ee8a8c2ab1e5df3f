using UnityEngine;

// The game's analytics service over the Flurry SDK; no Flurry SDK is linked, so events, the user id and errors go to the log.
public class FlurryAnalytics
{
    private string userId_;

    public void SetUserId(string userId)
    {
        userId_ = userId;
    }

    public void LogEvent(string eventName)
    {
        LogEvent(eventName, null, false);
    }

    // parameters are "key:value" pairs
    public void LogEvent(string eventName, string[] parameters, bool timed)
    {
        Debug.Log("Flurry: " + eventName + (parameters != null && parameters.Length > 0 ? " {" + string.Join(", ", parameters) + "}" : "")
            + (timed ? " (timed)" : "") + (userId_ != null ? " user " + userId_ : ""));
    }

    public void LogError(string errorId, string message, object exception)
    {
        Debug.Log("Flurry error " + errorId + ": " + message + (exception != null ? " " + exception : ""));
    }
}
