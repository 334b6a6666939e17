using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Deck picker tile; highlights the chosen deck and prompts for purchase if it isn't owned.
/// </summary>
public class DeckSelector : MonoBehaviour {

	[SerializeField] string DeckRsc = string.Empty;
	private Image[] Highlights;
	private Image MyHighlight;
	
	[SerializeField] GameObject PurchasePanelPrefab;
	[SerializeField] EcItemIndex ItemIndex;
	private CanvasRenderer DecksPanel;
	
	void Awake ()
	{
		DecksPanel = GameObject.FindWithTag("DecksPanel").GetComponent<CanvasRenderer>();

		// Get all highlights
		GameObject[] highlightObjs = GameObject.FindGameObjectsWithTag("DeckHighlight");
		Highlights = new Image[highlightObjs.Length];
		for(int i = 0; i < highlightObjs.Length; i++) {
			Highlights[i] = highlightObjs[i].GetComponent<Image>();
		}
		
		// Get my highlight
		MyHighlight = GetComponent<Image>();
		
		// Compares with the saved deck so the current choice is highlighted when the menu opens.
		if(DeckRsc == Settings.GetDeck()) { 
			SetHighlight(); // Refresh highlight
		}
	}

	// Make only this deck highlighted
	private void SetHighlight ()
	{
		// Turns off every tagged highlight first so only one deck shows as chosen.
		foreach(Image highlight in Highlights) {
			highlight.enabled = false;
		}
		
		MyHighlight.enabled = true;
	}
	
	// Click event
	public void SetDeck ()
	{
		// The cats deck is always available, the dogs deck only once it is owned
		if( (ItemIndex == EcItemIndex.deck_cats) || ((ItemIndex == EcItemIndex.deck_dogs) 
			&& Soomla.Store.StoreInventory.GetItemBalance(EcStoreAssets.GetItemId(ItemIndex)) >= 1))
		{
			Settings.SetDeck(DeckRsc);
			Debug.Log("Set deck to " + DeckRsc);
			SetHighlight(); // Refresh highlight
		}
		else
		{
			PromptToPurchaseDeck();
		}
	}
	
	
	private void PromptToPurchaseDeck ()
	{
		// Spawn the panel
		GameObject prefab = Instantiate(PurchasePanelPrefab) as GameObject;
		// False keeps the panel's own layout under the decks panel.
		prefab.transform.SetParent(DecksPanel.transform, false);

		// Set its properties
		PurchasePanel panel = prefab.GetComponent<PurchasePanel>();
		panel.SetProperties(ItemIndex);
	}
}
