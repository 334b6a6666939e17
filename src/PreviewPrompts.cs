using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows the draw-again and end-turn prompts and, for a computer player, picks one of them after a
/// short pause.
/// </summary>
public class PreviewPrompts : MonoBehaviour {

	protected PlayerManager PlayerMan;
	private DeckManager DeckMan;
	
	[SerializeField] Image DrawAgainImage; // Nostradamus active
	[SerializeField] Button DrawAgainButton; // Nostradamus active
	[SerializeField] AnimateImageColor DrawAgainAnim; // Nostradamus active
	[SerializeField] Text DrawAgainText; // Nostradamus active
	
	[SerializeField] Image EndMyTurnImage; // Nostradamus active
	[SerializeField] Button EndMyTurnButton; // Nostradamus active
	[SerializeField] AnimateImageColor EndMyTurnAnim; // Nostradamus active
	[SerializeField] Text EndMyTurnText; // Nostradamus active
	
	void Awake() {
		PlayerMan = GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();
		DeckMan = GameObject.FindGameObjectWithTag("DeckManager").GetComponent<DeckManager>();
		
		// Disable everything
		ShowMembers(false, false);
	}

	public void ShowMembers (bool enable, bool isAI)
	{
		DrawAgainImage.enabled = enable;
		DrawAgainButton.enabled = enable;
		// Buttons stay visible for a computer player but cannot be clicked, so only the coroutine
		// answers the prompt.
		DrawAgainButton.interactable = (enable && !isAI);
		DrawAgainAnim.SetPaused(!enable);
		DrawAgainText.enabled = enable;
		
		EndMyTurnImage.enabled = enable;
		EndMyTurnButton.enabled = enable;
		EndMyTurnButton.interactable = (enable && !isAI);
		EndMyTurnAnim.SetPaused(!enable);
		EndMyTurnText.enabled = enable;
		
		if(enable && isAI)
		{
			// Only started when the prompts are being shown for a computer player; hiding never
			// starts it.
			StartCoroutine(StartAIControl());
		}
	}
	
	private IEnumerator StartAIControl ()
	{
		float aiThinking = 0.5f; // seconds
		yield return new WaitForSeconds(aiThinking);
		
		// 50% chance to take a sneak peek and draw again
		float rand = Random.Range(0f,1f);
		// Random.Range with float bounds includes both ends, so the split is about even.
		bool drawAgain = (rand < 0.5f) ? true : false;

		Debug.Log("AI decided to draw again? " + drawAgain);
		
		if(drawAgain)
		{
			// Pausing the pulse and painting the chosen button green shows the computer's choice
			// before it is acted on.
			DrawAgainAnim.OverrideColor(Color.green);
		}
		else
		{
			EndMyTurnAnim.OverrideColor(Color.green);
		}
		
		// Waits twice the thinking time, 1 second, so the highlighted choice stays on screen.
		yield return new WaitForSeconds(aiThinking*2);
		
		DrawAgain(drawAgain);
	}
	
	
	// Helper method
	private void DestroyPreviewCards ()
	{
		// Destroy any cards left in the preview
		GameObject[] cardPreviews = GameObject.FindGameObjectsWithTag("CardPreview");
		foreach(GameObject card in cardPreviews) {
			Destroy(card);
		}
	}
	
	
	/* Click event for 'yes' */
	public void DrawAgain (bool drawAgain)
	{
		// Hide!
		PlayerMan.ActivePlayer.ShowPreviewPrompts(false);
		
		// Cleanup
		DestroyPreviewCards();
		
		// Continue turn
		if(drawAgain) {
			// Leaves the turn open; ending the turn happens only on the other branch.
			PlayerMan.ActivePlayer.NostradamusActive = true;
		}
		else {
			// EndStep on the active card still runs after this, whichever branch was taken.
			PlayerMan.EndTurnImmediately();
		}
		
		// Finish playing the card
		DeckMan.ActiveCard.EndStep();
	}
}
