/*
 * Turns errors into popups for the player. Execute hands an operation a failure callback. On
 * failure the exception is logged as a warning and tested against the handlers in order; the first
 * match handles it, and a generic client error is the fallback. The constructor also routes logged
 * errors through string checks on the message. Network failures show a retry popup whose button
 * reruns the whole operation through Execute.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Facebook;
using Facebook.MiniJSON;
using EVTELIX;
using static EVTELIX.BundleDownloader;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using Thrift.Transport;
using Debug = UnityEngine.Debug;

public class ErrorHandler : InjectTarget
{
	[Inject]
	private UIAssetManager assetManager;
	[Inject]
	private FlurryAnalytics flurryAnalytics;

	public ErrorHandler()
	{
		ApplicationEventDispatcher.OnLogError += (condition, stackTrace, type) =>
		{
		    // The checks run in order and stop at the first match. A logged error that matches
		    // none falls through to ClientError.
		    if (DiskFullError(condition)) {}
		    else if (TooManyScreens(condition)) {}
		    else if (NetworkError(condition)) {}
		    else ClientError(condition, stackTrace);
		};
	}

	public void Execute(Action<Action<Exception>> action)
	{
		action (delegate(Exception exception) 
		{
			Debug.LogWarning(exception);
		    // Too-many-screens failures match but show nothing, so they are swallowed.
		    if (SessionError(exception)) {}
		    else if (ClientServerError(exception)) {}
		    else if (NetworkError(exception, action)) {}
		    else if (DiskFullError(exception.ToString())) {}
		    else if (FacebookError(exception)) {}
		    else if (TooManyScreens(exception)) {}
		    else ClientError(exception.ToString(), exception.StackTrace);
		});
	}

	private bool SessionError(Exception exception)
	{
		if (EVTELIX.Network.Client.IsSessionInvalidatedByConcurrentAccessException(exception))
		{
			UIScreenStaticManager.HideLoadingScreen();
			UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-SessionInvalidatedError"));
			return true;
		}
		return false;
	}

	private bool ClientServerError(Exception exception)
	{
		if (exception is EVTELIX.Network.Client.ClientServerException)
		{
			var cse = exception as EVTELIX.Network.Client.ClientServerException;
			// An unsupported client version hides the loading screen and shows a dedicated popup
			// instead of an alert.
			if (cse.Error == ResponseError.UNSUPPORTED_CLIENT_VERSION)
			{
				UIScreenStaticManager.HideLoadingScreen();
				UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-ClientVersionError"));
			}
			else
			{
				// Other server errors use the enum name as the localization key.
				UIScreenStaticManager.Alert(Localization.instance.Get(cse.Error.ToString()));
			}
			return true;
		}
		return false;
	}

	private bool NetworkError(string message)
	{
		if (message.Contains("SocketException: Access denied"))
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("networkAccessDenied"));
			return true;
		}
		return false;
	}

	private bool NetworkError(Exception exception, Action<Action<Exception>> action)
	{
		if (exception is SocketException || exception is IOException || exception is TimeoutException || exception is TTransportException || exception is BundleDownloadException)
		{
			// The popup is deferred until Initializer reports that prefabs are loaded.
			Initializer.RunOnPrefabsLoaded(() =>
			{
				// Whether the loading screen was active is captured, so a retry can show it again
				// before rerunning action.
				var wasLoadingScreen = UIScreenStaticManager.HideLoadingScreen().activeSelf;
				var screen = UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-NetworkError"));
				var button = screen.GetFirstChildByName("Button-TryAgain").AddComponent<ButtonTryAgain>();
				button.action = () =>
				{
					if (wasLoadingScreen)
					{
						UIScreenStaticManager.ShowLoadingScreen(null);
					}
					// Retrying calls Execute again, so the same failure handling applies to the
					// new attempt.
					Execute(action);
				};
			});
			return true;
		}
		return false;
	}
	
	private bool DiskFullError(string message)
	{
		if (message.Contains("IOException: Disk full"))
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("errorDiskFull"));
			return true;
		}
		return false;
	}
	
	private bool FacebookError(Exception exception)
	{
		if (exception is FacebookException)
		{
			Debug.LogWarning(exception.Message);
			UIScreenStaticManager.Alert(Localization.instance.Get("facebookLoginFailed"));
			return true;
		}
		return false;
	}

	private bool TooManyScreens(Exception e)
	{
		return e is UIScreenStaticManager.TooManyScreensException;
	}

	private bool TooManyScreens(string message)
	{
		return message.Contains("TooManyScreensException");
	}

	private void ClientError(string message, string stackTrace) 
	{
		LogErrorFlury(message, stackTrace);
		var msg = Localization.instance.Get("technicalErrorClient");
		if (Debug.isDebugBuild)
		{
			// Only debug builds append the raw error text to the alert.
			msg += "\n" + message;
		}
		UIScreenStaticManager.Alert(msg);
	}

	private void LogErrorFlury(string message, string stackTrace)
	{
		// Analytics reporting happens only outside debug builds.
		if (!Debug.isDebugBuild)
		{
			flurryAnalytics.LogError(message, message + "\n" + stackTrace, null);
		}
	}
}
