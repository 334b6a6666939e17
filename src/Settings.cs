using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Player settings kept in PlayerPrefs, so they last across runs.
/// </summary>
public static class Settings
{
	private const string DECK_KEY = "Deck";
	private const string MUTE_KEY = "Mute";
	
	private const string DEFAULT_DECK = "ExplosiveCats/Deck/ExplosiveCats";
	private const bool DEFAULT_MUTE = false;
	
	public static bool Mute { get; private set; }
	
	// Initialize all settings
	public static void InitSettings ()
	{
		InitDeck();
		InitMute();
		
		// Init static settings
		Mute = GetMute();
	}

	public static void InitDeck ()
	{
		if(!PlayerPrefs.HasKey(DECK_KEY)) {
			SetDeck(DEFAULT_DECK);
			Debug.Log("No deck setting found - set to default: " + DEFAULT_DECK);
		}
	}
	
	public static string GetDeck ()
	{
		// Have to decode the string from Base64 (Used for nice PlayerPrefs undecipherable file write)
		return Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(DECK_KEY)));
	}
	
	public static void SetDeck (string deckRsc)
	{
		// Convert the string to Base64 (pretty PlayerPrefs write)
		string enc = Convert.ToBase64String(Encoding.UTF8.GetBytes(deckRsc));
		PlayerPrefs.SetString(DECK_KEY, enc);
	}
	

	public static void InitMute ()
	{
		if(!PlayerPrefs.HasKey(MUTE_KEY)) {
			SetMute(DEFAULT_MUTE);
			Debug.Log("No mute setting found - set to default: " + DEFAULT_MUTE);
		}
	}
	
	public static void ToggleMute ()
	{
		Mute = !Mute;
		SetMute(Mute);
		Debug.Log("Mute toggled to " + Mute);
	}
	
	private static bool GetMute ()
	{
		// Stored as "True" or "False" by SetMute; other text throws here.
		return Convert.ToBoolean(PlayerPrefs.GetString(MUTE_KEY));
	}
	
	// Not left public as we dont want to mess with this after toggling mute
	private static void SetMute (bool mute)
	{
		PlayerPrefs.SetString(MUTE_KEY, mute.ToString());
	}
}
