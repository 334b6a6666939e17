/*
 * Pulses a UI Image's color between its starting color and ColorHigh, taking TransitionTime
 * seconds per direction. Time only advances while unpaused, and OverrideColor pauses the pulse and
 * pins a fixed color.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AnimateImageColor : MonoBehaviour {
	
	[SerializeField] float TransitionTime = 2;
	private Color ColorBase;
	public Color ColorHigh;
	private Color ColorDiff;
	private float TimeElapsed = 0;
	private Image Image;
	private bool Paused;
	
	void Awake ()
	{
		Image = GetComponent<Image>();
		ColorBase = Image.color;
		// Computed once in Awake, so later changes to ColorHigh are ignored.
		ColorDiff = new Color(ColorHigh.r - ColorBase.r, ColorHigh.g - ColorBase.g, ColorHigh.b - ColorBase.b);
	}
	
	void Update ()
	{
		if(!Paused) {
			TimeElapsed += Time.deltaTime;
			SetColor();
		}
	}
	
	private void SetColor ()
	{
		float progress = (TimeElapsed % TransitionTime) / TransitionTime;
		// Odd half-cycles run backwards: with TransitionTime 2 and 2.5s elapsed, progress 0.25
		// becomes 0.75.
		if(TimeElapsed % (TransitionTime * 2) > TransitionTime) { // Make transition reversable
			progress = 1 - progress;
		}
		
		Image.color = new Color(ColorBase.r + ColorDiff.r*progress, ColorBase.g + ColorDiff.g*progress, ColorBase.b + ColorDiff.b*progress);
	}
	
	public void SetPaused (bool pause)
	{
		Paused = pause;
		if(!Paused) {
			SetColor();
		}
	}
	
	public void OverrideColor (Color color)
	{
		SetPaused(true);
		Image.color = color;
	}
}
