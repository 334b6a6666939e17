/// <summary>
/// Store item keys that EcStoreAssets.GetItemId turns into store item ids.
/// </summary>
public enum EcItemIndex
{
  diamonds = 10,
  diamond_pack_1 = 20,
  no_ads = 30,
  deck_booster = 100,
  deck_cats = 200,
  deck_dogs = 201
}
