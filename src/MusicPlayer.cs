using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour {
	
	[SerializeField] string[] Tracks;
	private AudioSource AudioSource;
	/// <summary>
	/// Own generator seeded from a Guid, so track picks are not tied to Unity's shared Random.
	/// </summary>
	private System.Random RNG = new System.Random(Guid.NewGuid().GetHashCode());
	
	void Awake ()
	{
		AudioSource = GetComponent<AudioSource>();
	}
	
	public void PlayRandomTrack ()
	{
		if(Tracks.Length > 0) {
			// Upper bound is exclusive, so any index from 0 to Length-1 can come up.
			int trackIndex = RNG.Next(0, Tracks.Length);
			Debug.Log("Selected music for playback: " + Tracks[trackIndex]);
			Utility.PlaySound(AudioSource, Tracks[trackIndex]);
		}
		else {
			Debug.Log("<color><b>Error: No tracks found on music player</b></color>");
		}
	}
	
	public void StopTrack ()
	{
		audio.Stop();
	}
	
	public void StopTrack (float fadeTime)
	{
		StartCoroutine(FadeOut(fadeTime));
	}
	
	private IEnumerator FadeOut (float fadeTime)
	{
		if(fadeTime > 0)
		{
			float timeElapsed = 0;
			// Volume falls linearly; with fadeTime 1, after 0.25s it is 0.75.
			while(timeElapsed < fadeTime)
			{
				yield return null;
				timeElapsed += Time.deltaTime;
				audio.volume = (fadeTime - timeElapsed)/(fadeTime); // Start at 1, end at 0
			}
			
			StopTrack(); // Stop instantly after fade is finished
			// Back to the full volume the fade started from, so the next track is heard.
			audio.volume = 1;
		}
		else
		{
			StopTrack();
		}
	}
}
