/*
 * Sends one app-view hit per process to the Google Analytics collect endpoint, and only in
 * non-debug builds. Log checks a static flag and hands the request coroutine to the injected
 * dispatcher to run. LogAsync builds the query string, waits for the response and logs only
 * warnings.
 */
using System.Collections;
using UnityEngine;

public class GoogleAnalytics : InjectTarget
{
	[Inject]
	private ApplicationEventDispatcher appEventDispatcher;
	
	private const string PropertyID = "UA-XXXXXXXX-X";
	private const string BundleID = "com.cyrevex.evtelix";
	private const string AppName = "NitroNation";
	/// <summary>
	/// Static, so every instance shares the once-only guard. Log sets it before the request starts,
	/// so a failed request is never sent again in the same process.
	/// </summary>
	private static bool logged = false;

	public void Log()
	{
		if(logged == false && (Debug.isDebugBuild == false))
		{
			logged = true;
			appEventDispatcher.StartCoroutine(LogAsync());
		}
	}
	
	private IEnumerator LogAsync()
	{
		string url = string.Format("http://www.google-analytics.com/collect?v=1&ul=en-us&t=appview&sr={0}&an={1}&a=448166238&tid={2}&aid={3}&cid={4}&_u=.sB&av={5}&_v=ma1b3&cd={6}&qt=2500&z=185",
		                                     Screen.width + "x" + Screen.height, WWW.EscapeURL(AppName), PropertyID, BundleID, WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier), WWW.EscapeURL(BundleManager.GetVersion()), WWW.EscapeURL(Application.loadedLevelName));
		Debug.Log("Google Analytics request: " + url);
		WWW request = new WWW(url);
		yield return request;
		// A transport error, a missing STATUS header and a status line other than 200 OK each only
		// log a warning. Nothing is retried.
		if (string.IsNullOrEmpty(request.error))
		{
			if(request.responseHeaders.ContainsKey("STATUS"))
			{
				if (request.responseHeaders["STATUS"] != "HTTP/1.1 200 OK")
				{
					Debug.LogWarning(request.responseHeaders["STATUS"]);
				}
			}
			else 
			{
				Debug.LogWarning("Google analytics failed");
			}
		}
		else
		{
			Debug.LogWarning(request.error);
		}
		   
	}
}
