using UnityEngine;
using System.Runtime.InteropServices;

public class DebugFunctions {
	[DllImport("__Internal")]
	private static extern void OpenLogToConsole();

	[DllImport("__Internal")]
	private static extern void LogToConsoleDebug(string message);

	[DllImport("__Internal")]
	private static extern void LogToConsoleError(string message);

	[DllImport("__Internal")]
	private static extern void LogToConsoleException(string message);

	public static void DebugLogInit()
	{
		#if UNITY_IPHONE
		OpenLogToConsole();
		Application.RegisterLogCallback(HandleLog);
		#endif
	}

	public static void HandleLog(string logString, [Optional, DefaultParameterValue("")] string stackTrace, [Optional, DefaultParameterValue(LogType.Log)] LogType type)
	{
		#if UNITY_IPHONE
		switch(type)
		{
		case LogType.Log:
			LogToConsoleDebug(logString);
			break;
		case LogType.Error:
		case LogType.Exception:
			string msg = logString;
			string file = "";
			int fileEnd = stackTrace.Length;
			if ((fileEnd = stackTrace.IndexOf(".cs", 1)) != -1) {
				int startIndex = fileEnd;
				while(--startIndex>0) { if (stackTrace[startIndex]=='(') break; }
				if (startIndex>0 && startIndex<fileEnd) { file = stackTrace.Substring(startIndex+1, fileEnd-startIndex-2); }
			}
			msg = string.Concat(new string[] {msg, (file.Length>0 ? "\nfile="+file : ""), "\n", stackTrace});
			LogToConsoleError(msg);
			break;
		default:
			break;
		}
		#endif
	}
}
