using UnityEngine;

/// <summary>
/// Diamond rewards and ownership checks on top of the Soomla store.
/// </summary>
public static class EcStore {

	public static int DIAMONDS_PER_GAME = 3;
	public static int DIAMONDS_PER_AD = 3;
	
	// Returns the amount de diamonds awarded for game
	public static int GiveDiamondsGameWon ()
	{
		int diamondsAwarded = 0;
		
		// ALways give a win
		diamondsAwarded += GiveDiamonds(DIAMONDS_PER_GAME);
		
		// Play ads for re-wards?
		if(OwnsNoAds())
		{
			// Also give a bonus for watching the ad
			diamondsAwarded += GiveDiamondsWatchedAd();
		}
		
		return diamondsAwarded;
	}
	
	public static int GiveDiamondsWatchedAd ()
	{
		return GiveDiamonds(DIAMONDS_PER_AD);
	}
	
	// Return the number of diamonds awarded
	public static int GiveDiamonds (int numDiamonds)
	{
		int diamondsAwarded = 0;
		// Gives nothing and returns 0 before the store starts, so rewards then are lost, not
		// queued.
		if(Soomla.Store.SoomlaStore.Initialized)
		{
			Soomla.Store.StoreInventory.GiveItem(EcStoreAssets.IID_DIAMONDS, numDiamonds);
			diamondsAwarded = numDiamonds;
		}
		else
		{
			Debug.Log("<color=red><b>Error: Sooma store has not been initialized</b></color>");
		}
		return diamondsAwarded;
	}
	
	public static bool OwnsNoAds ()
	{
		// Reads as not owned until the store starts, so ads may show then.
		return (Soomla.Store.SoomlaStore.Initialized && Soomla.Store.StoreInventory.GetItemBalance(EcStoreAssets.GetItemId(EcItemIndex.no_ads)) >= 1);
	}
	
	public static void ClearBalances ()
	{
		Debug.Log("Clearing all virtual item balances...");
		foreach(Soomla.Store.VirtualGood x in Soomla.Store.StoreInfo.Goods){
			x.ResetBalance(0);
		}
		foreach(Soomla.Store.VirtualCurrency x in Soomla.Store.StoreInfo.Currencies){
			x.ResetBalance(0);
		}
	}
}
