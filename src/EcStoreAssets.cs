using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// Item catalogue handed to Soomla: currency, pack, goods and category.
/// </summary>
public class EcStoreAssets : IStoreAssets {
	
	public const int COST_DECK_BASIC = 350;
	public const int COST_DECK_PREMIUM = 1050;

	// Non-index version all item ids for manual reference (can always enforce literal check with these)
	public static string IID_DIAMONDS = GetItemId(EcItemIndex.diamonds);
	/// <summary>
	/// These fields must stay above the items that use them; static fields start in order, and
	/// later ones would see null.
	/// </summary>
	public static string IID_DIAMOND_PACK_1 = GetItemId(EcItemIndex.diamond_pack_1);
	public static string IID_NO_ADS = GetItemId(EcItemIndex.no_ads);
	public static string IID_DECK_BOOSTER = GetItemId(EcItemIndex.deck_booster);
	public static string IID_DECK_DOGS = GetItemId(EcItemIndex.deck_dogs);

	// Virtual Currency item
	public static VirtualCurrency VCUR_DIAMONDS = new VirtualCurrency (
	                                                                   "Diamonds",									// name
	                                                                   "Diamonds",  								// description
	                                                                   IID_DIAMONDS                					// item id
	);

	// Virtual Currency Pack item
	public static VirtualCurrencyPack VCP_DIAMONDS_PACK_1 = new VirtualCurrencyPack (
	                                                                                 "350 Diamonds", 											         // name
	                                                                                 "A pack of 350 diamonds, used to purchase in-game items!",  // desc
	                                                                                 GetItemId(EcItemIndex.diamond_pack_1),       						 // item id
	                                                                                 350,                                                             // number of currencies in the pack
	                                                                                 GetItemId(EcItemIndex.diamonds),                                    // the currency associated with this pack
	                                                                                 new PurchaseWithMarket(IID_DIAMOND_PACK_1, 0.99)                     // purchase type with market details (the product ID and price)
	);
	
	// Virtual Good item
	public static VirtualGood VG_NO_ADS = new LifetimeVG (
	                                                      "No Ads",   													// name
	                                                      "No more ads! You will still earn maximum diamonds from finishing games!",  // description
	                                                      IID_NO_ADS, 
	                                                      new PurchaseWithMarket(IID_NO_ADS, 2.99)
	);

	// Virtual Good item
	public static VirtualGood VG_DECK_DOGS = new LifetimeVG (
	                                                            "Exploding Dogs",												// name
	                                                            "The super cool Exploding Dogs deck! A complete set of dog cards!",  	// description
	                                                            IID_DECK_DOGS,
	                                                            new PurchaseWithVirtualItem(IID_DIAMONDS, COST_DECK_BASIC)			// Purchase with diamonds
	);
	
	// Virtual Good item
	public static VirtualGood VG_DECK_BOOSTER = new SingleUseVG (
	                                                             "Deck Booster",    												// name
	                                                             "Boost your deck to maximum power!", // description
	                                                             IID_DECK_BOOSTER,
	                                                             new PurchaseWithVirtualItem(IID_DIAMONDS, 150)			// Purchase with diamonds
	);



	/** VIRTUAL CATEGORIES **/

	// VirtualCategory
	public static VirtualCategory VCAT_GENERAL = new VirtualCategory (
	                                                                  "General", new System.Collections.Generic.List<string>{GetItemId(EcItemIndex.deck_dogs)}
	);
	

	/** ADDITIONAL METHODS **/
	
	public int GetVersion ()
	{
		// Soomla uses this number to tell a changed catalogue from a stored one.
		return 1;
	}

	public VirtualCurrency[] GetCurrencies ()
	{
		return new VirtualCurrency[]{VCUR_DIAMONDS};
	}

	public VirtualGood[] GetGoods ()
	{
		// Only the goods listed here are given to the store.
		return new VirtualGood[]{VG_NO_ADS, VG_DECK_DOGS};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks ()
	{
		return new VirtualCurrencyPack[]{VCP_DIAMONDS_PACK_1};
	}
	
	public VirtualCategory[] GetCategories ()
	{
		return new VirtualCategory[]{VCAT_GENERAL};
	}
	
	// Use enums to make internal connection to Inspectors in Unity, and use ids externally
	public static string GetItemId (EcItemIndex ecItemIndex)
	{
		// Enum name is the id, e.g. EcItemIndex.no_ads gives "no_ads".
		return ecItemIndex.ToString();
	}
}
