/*
 * On Awake, fills an empty Localization starting language from Options.Language and keeps any
 * language already set.
 */
using UnityEngine;

[RequireComponent(typeof(Localization))]
public class DeviceLanguageAwareLocalization : MonoBehaviour
{
	void Awake()
	{
		var local = GetComponent<Localization>();
		if(string.IsNullOrEmpty(local.startingLanguage))
		{
			local.startingLanguage = Options.Language;
		}
	}
}
