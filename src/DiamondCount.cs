using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the diamond balance once the store is ready.
/// </summary>
public class DiamondCount : MonoBehaviour {

	private Text Text;

	void Awake ()
	{
		Text = GetComponent<Text>();
		// Refreshes when the store finishes starting, in case that happens after Start.
		Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += RefreshCount;
	}
	
	void Start ()
	{
		RefreshCount();
	}
	
	void OnDestroy ()
	{
		// The store's event is static: without this it keeps the destroyed counter and calls into it.
		Soomla.Store.StoreEvents.OnSoomlaStoreInitialized -= RefreshCount;
	}
	
	
	public void RefreshCount ()
	{
		// If we have loaded the balance from the store, otherwise we can keep the balance of 0 we set in inspector
		if(Soomla.Store.SoomlaStore.Initialized)
		{
			Text.text = Soomla.Store.StoreInventory.GetItemBalance(EcStoreAssets.IID_DIAMONDS).ToString();
		}
	}
}
