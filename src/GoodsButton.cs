/*
 * Opens a purchase panel for its item under the tagged shop panel when clicked. If the item is No
 * Ads and already owned, it shows an OK message instead.
 */
using UnityEngine;

public class GoodsButton : MonoBehaviour {
	
	[SerializeField] GameObject PurchasePanelPrefab;
	[SerializeField] EcItemIndex ItemIndex;
	private CanvasRenderer ShopCanvas;

	// Shown when the item is already owned
	[SerializeField] GameObject OkPanelPrefab;

	void Awake ()
	{
		ShopCanvas = GameObject.FindWithTag("ShopPanel").GetComponent<CanvasRenderer>();
	}

	// Click event
	public void PromptForPurchase ()
	{
		// Only no_ads is checked for ownership here; every other item always opens the purchase
		// panel.
		if( (ItemIndex == EcItemIndex.no_ads) && EcStore.OwnsNoAds())
		{
			Utility.SpawnOkPanel(OkPanelPrefab, "You already own that item.", transform.parent);
		}
		else
		{
			// Spawn the panel
			GameObject prefab = Instantiate(PurchasePanelPrefab) as GameObject;
			prefab.transform.SetParent(ShopCanvas.transform, false);

			// Set its properties
			PurchasePanel panel = prefab.GetComponent<PurchasePanel>();
			panel.SetProperties(ItemIndex);
		}
	}
}
