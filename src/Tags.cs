/// <summary>
/// Tag names passed to GameObject.FindWithTag to find scene objects such as the main menu and
/// diamond counter; each must match a tag set up in the Unity editor.
/// </summary>
public static class Tags
{
  public const string DECK_MANAGER = "DeckManager";
  public const string PLAYER_MANAGER = "PlayerManager";
  public const string SITDOWN_MANAGER = "SitDownManager";
  public const string CARD_PREVIEW = "CardPreview";
  public const string DECK_HIGHLIGHTS = "DeckHighlight";
  public const string SHOP_PANEL = "ShopPanel";
  public const string DECKS_PANEL = "DecksPanel";
  public const string MAIN_MENU_OBJ = "MainMenuObj";
  public const string DIAMOND_COUNT = "DiamondCount";
  public const string LEVEL_LOADER = "LevelLoader";
}
