using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat button; PlayerId and the AI toggle are set per seat in the inspector.
/// </summary>
public class SitDown : MonoBehaviour {

	[SerializeField] int PlayerId;
	[SerializeField] Toggle ToggleAI;
	private Button Button;
	private SitDownManager SitDownMan;
	
	// Use this for initialization
	void Start () {
		Button = GetComponent<Button>();
		SitDownMan = GameObject.FindGameObjectWithTag("SitDownManager").GetComponent<SitDownManager>();
	}
	
	// Click event
	public void ClickedReady ()
	{
		// Disable the button and toggle
		Button.interactable = false;
		// Locking the button and toggle before notifying keeps one seat from being counted twice
		// and its AI choice from changing.
		Button.image.color = Color.green;
		ToggleAI.interactable = false;
		
		// Notify the manager
		SitDownMan.SatDown(PlayerId, ToggleAI.isOn);
	}
}
