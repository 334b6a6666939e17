/*
 * Swaps its Image between speaker and mute sprites to match Settings.Mute, flipping that setting
 * on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour {

	[SerializeField] Sprite SpeakerIcon;
	[SerializeField] Sprite MuteIcon;
	private Image Image;
	
	void Awake ()
	{
		Image = GetComponent<Image>();
	}
	
	void Start ()
	{
		RefreshIcon();
	}
	
	public void ToggleMute ()
	{
		Settings.ToggleMute();
		RefreshIcon();
	}
	
	/// <summary>
	/// Reads the cached static flag, not PlayerPrefs.
	/// </summary>
	private void RefreshIcon ()
	{
		if(Settings.Mute) {
			Image.sprite = MuteIcon;
		}
		else {
			Image.sprite = SpeakerIcon;
		}
	}
}
