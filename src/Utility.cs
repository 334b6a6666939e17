using UnityEngine;
using System.Collections;

// Mostly for abstracting functions that arent in C#
public static class Utility {

	public const string WEBSITE_TEST = "https://www.google.com.au/";

	/// <summary>
	/// Returns the clip length for waiting on, or 0 when muted.
	/// </summary>
	public static float PlaySound (AudioSource audioSource, AudioClip audioClip)
	{
		float numSeconds = 0;
		if(!Settings.Mute)
		{
			numSeconds = audioClip.length;
			audioSource.clip = audioClip;
			audioSource.Play();
		}
		
		return numSeconds;
	}
	
	// Easier to just provide the resource folder string - shouldnt affect performance
	// Return the length of the clip in seconds (for waiting purposes)
	public static float PlaySound (AudioSource audioSource, string audioClipRsc)
	{
		float numSeconds = 0;
		if(!Settings.Mute)
		{
			AudioClip ac = Resources.Load<AudioClip>(audioClipRsc);
			// Throws if nothing loads at the path, since the clip isn't checked for null.
			numSeconds = ac.length;
			audioSource.clip = ac;
			audioSource.Play();
		}
		
		return numSeconds;
	}


	public static GameObject ResourceLoadObj (string resourceName)
	{
		GameObject obj = Resources.Load<GameObject>(resourceName);
		if(obj == null) {
			// Logs and returns null; the caller must check for a missing resource.
			Debug.Log(string.Format("<color=red><b>Error: Could not find resource name '{0}'. Check your spelling and that it exists in a Resources folder.</b></color>", resourceName));
		}
		return obj;
	}
	
	public static Texture2D ResourceLoadTex (string resourceName)
	{
		Texture2D obj = Resources.Load<Texture2D>(resourceName);
		if(obj == null) {
			Debug.Log(string.Format("<color=red><b>Error: Could not find resource name '{0}'. Check your spelling and that it exists in a Resources folder.</b></color>", resourceName));
		}
		return obj;
	}


	/// <summary>
	/// Coroutine: any reply from the test address counts as online; any error counts as offline.
	/// </summary>
	public static IEnumerator IsInternetAvailable (string url, System.Action<bool> action)
	{	
		bool connected = false;
		
		WWW www = new WWW(url);
		float startTime = Time.time;
		Debug.Log("Testing connection to " + url);

		// Wait for the request to finish
		yield return www; 
		
		if(www.error != null) {
			Debug.Log(string.Format("<color=red><b>Failed</b></color> to connect to {0} after {1}s\n {2}", url, Time.time - startTime, www.error));
		}
		else {
			connected = true;
			Debug.Log(string.Format("<color=green><b>Successful</b></color> hit on {0} after {1}s (Internet is connected)\n {2}", url, Time.time - startTime, www.text));
		}
		www.Dispose();
		
		// Use action callback to have the answer for us once the request is finished
		action.Invoke(connected);
	}
	
	public static void SpawnOkPanel (GameObject prefab, string message, Transform parent)
	{
		// Spawn the prefab
		GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
		// False keeps the panel's own layout under the parent.
		obj.transform.SetParent(parent, false); // Parent by canvas
		
		// Set the properties
		OkPanel okPanel = obj.GetComponent<OkPanel>();
		okPanel.SetProperties(message);
	}
}
