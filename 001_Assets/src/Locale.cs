/*
 * Decides whether distances should be shown in metric units, based on the device's region.
 */
using UnityEngine;

public class Locale
{
	public static bool IsMetric()
	{
		if (Application.platform != RuntimePlatform.Android) // the Java locale exists on Android only
			return System.Globalization.RegionInfo.CurrentRegion.IsMetric;
		// On Android the default Java locale's country is read. Only GB, US, LR and MM give false;
		// any other code gives true.
		AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
		AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
		string country = locale.Call<string>("getCountry");
		return country != "GB" && country != "US" && country != "LR" && country != "MM";
	}
}
