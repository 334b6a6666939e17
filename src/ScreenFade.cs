/*
 * Fades a full-screen Image between opaque and transparent black. Fade resets Progress and the two
 * end colors, and Update then lerps toward the target until Progress reaches 1, hiding the image
 * once it is fully clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour {

	private Image FadeImage;
	private float Progress = 0;
	public float FadeTime = 1;
	
	private Color32 BlackOpaque = new Color32(0, 0, 0, 255);
	private Color32 BlackTransparent = new Color32(0, 0, 0, 0);
	private Color32 StartColor = new Color32(0, 0, 0, 255);
	private Color32 TargetColor = new Color32(0, 0, 0, 255);
	
	void Awake ()
	{
		FadeImage = GetComponent<Image>();
		FadeImage.color = BlackOpaque;
	}
	
	void Start ()
	{
		FadeIn();
	}

	void Update ()
	{
		// Progress grows by deltaTime/FadeTime, so a FadeTime of 1 finishes in about a second. A
		// FadeTime of 0 never advances.
		if(Progress < 1 && FadeTime != 0) {
			FadeImage.enabled = true;
			Progress += Time.deltaTime/FadeTime;
			FadeImage.color = Color32.Lerp(StartColor, TargetColor, Progress);
		}
		else if(FadeImage.color.a == 0) {
			FadeImage.enabled = false; // Hide after finished, if invisible
		}
	}
	
	private void Fade(Color32 startColor, Color32 endColor)
	{
		Progress = 0;
		StartColor = startColor;
		TargetColor = endColor;
	}

	public void FadeIn()
	{
		Fade(BlackOpaque, BlackTransparent);
	}
	
	public void FadeOut()
	{
		Fade(BlackTransparent, BlackOpaque);
	}
}
