using UnityEngine;

public class SettingsInit : MonoBehaviour {
	
	/// <summary>
	/// Sets defaults in Awake, before any Start that reads settings.
	/// </summary>
	void Awake ()
	{
		// Allow persistent user setting in PlayerPrefs across app runs and updates
		Settings.InitSettings();
	}
}
