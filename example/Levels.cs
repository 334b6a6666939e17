/*
 * Builds the game's prefabs, two deck resources, two music clips and three levels in code, and
 * registers them with Engine, which runs a level's builder when that level loads. Register must
 * run first, because the builders read the prefab fields it fills. Every builder follows one
 * pattern. Make creates and parents objects, Label adds a Text, and Clickable makes an object a
 * Button wired to a callback. Add and Set write component fields by name through reflection,
 * private ones included. Engine holds Awake back while a level is built, so a component's fields
 * can be set after other objects exist.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The levels, prefabs and resources, built in code the way the scene files would hold them: each
/// level's objects in the order that lets every Awake find what it looks up, with their fields set
/// as the inspector would set them. Art and sounds are named placeholders.
/// </summary>
public static class Levels
{
  /// <summary>Where each deck prefab is found, as Settings saves it.</summary>
  public const string CatsDeck = "ExplosiveCats/Deck/ExplosiveCats", DogsDeck = "ExplosiveDogs/Deck/ExplosiveDogs";

  // Each kind of card: how many a deck holds, and its line of rules.
  private static readonly (CardType Type, int Count, string Text)[] Kinds =
  {
    (CardType.Explosive, 5, "You explode, unless you spend a disarm."),
    (CardType.Disarm, 2, "Keep it: it saves you from one explosion."),
    (CardType.DiveRoll, 3, "The next player takes two turns in a row."),
    (CardType.Nostradamus, 3, "See the next cards, then draw again or end your turn."),
    (CardType.Shuffle, 3, "Shuffle the rest of the deck."),
    (CardType.Void, 4, "Nothing happens.")
  };

  /// <summary>
  /// Filled once by Register and read by the level builders whenever their levels load.
  /// </summary>
  private static GameObject OkPanelPrefab, PurchasePanelPrefab, CardPrefab, CardPreviewPrefab, BeginPrefab, PausePrefab;

  /// <summary>Registers the levels, prefabs and resources with the engine.</summary>
  public static void Register()
  {
    OkPanelPrefab = Engine.Prefab(() =>
    {
      GameObject panel = Make("OkPanel");
      OkPanel ok = Add<OkPanel>(panel, ("Message", Label("Message", string.Empty, panel)));
      // Ok is a child with its own Image and Button whose click calls the panel's ClickedOk.
      Clickable(Make("Ok", panel), ok.ClickedOk);
      return panel;
    });
    // OkPanelPrefab must already exist here, since the purchase panel keeps it in its
    // OkPanelPrefab field.
    PurchasePanelPrefab = Engine.Prefab(() =>
    {
      GameObject panel = Make("PurchasePanel");
      PurchasePanel purchase = Add<PurchasePanel>(panel, ("Message", Label("Message", string.Empty, panel)),
        ("MessageTemplate", "{0}: {1}. {2}"), ("OkPanelPrefab", OkPanelPrefab));
      Clickable(Make("Yes", panel), purchase.ClickedYes);
      Clickable(Make("No", panel), purchase.ClickedNo);
      return panel;
    });
    CardPrefab = MakeCard<Card>("Card", "Untagged");
    // Both share MakeCard's layout; the card keeps the default tag while the preview is tagged
    // CARD_PREVIEW.
    CardPreviewPrefab = MakeCard<CardPreview>("CardPreview", Tags.CARD_PREVIEW);
    BeginPrefab = Engine.Prefab(() =>
    {
      GameObject animatic = Make("BeginAnimatic");
      animatic.AddComponent<BeginAnimatic>();
      return animatic;
    });
    PausePrefab = Engine.Prefab(() =>
    {
      GameObject menu = Make("PauseMenu");
      PauseMenu pause = Add<PauseMenu>(menu, ("MainMenuLevelName", "MainMenu"));
      Label("Question", "Paused. Quit to the main menu?", menu);
      Clickable(Make("Yes", menu), pause.ClickedYes);
      Clickable(Make("No", menu), pause.ClickedNo);
      return menu;
    });
    // Each deck prefab is built now and stored under its path, the string a DeckSelector carries
    // as DeckRsc.
    Engine.AddResource(CatsDeck, MakeDeck("Cat"));
    Engine.AddResource(DogsDeck, MakeDeck("Dog"));
    Engine.AddResource("Music/Track1", new AudioClip("Track1", 120));
    Engine.AddResource("Music/Track2", new AudioClip("Track2", 150));
    // The names given here are the ones LevelLoader calls and Winner's level-name fields hold.
    Engine.AddLevel("MainMenu", MainMenu);
    Engine.AddLevel("Game", Game);
    Engine.AddLevel("Ads", Ads);
  }

  private static void MainMenu()
  {
    // MakeStart comes first, so SettingsInit and RandomSeeder are made, and therefore woken,
    // before the rest of the menu.
    GameObject canvas = MakeStart();
    Label("DiamondCount", "0", canvas, Tags.DIAMOND_COUNT).gameObject.AddComponent<DiamondCount>();
    Add<SoomlaInit>(Make("SoomlaInit"), ("OkPanelPrefab", OkPanelPrefab), ("MainCanvas", canvas));

    MainMenu menu = Make("MainMenu", canvas, Tags.MAIN_MENU_OBJ).AddComponent<MainMenu>();
    GameObject shop = menu.ShopPanel = Make("ShopPanel", canvas, Tags.SHOP_PANEL);
    shop.AddComponent<CanvasRenderer>();
    // One button per store item, each GoodsButton holding the item it offers and both panel
    // prefabs.
    foreach ((string name, EcItemIndex item) in new[] { ("BuyDiamonds", EcItemIndex.diamond_pack_1), ("BuyNoAds", EcItemIndex.no_ads) })
    {
      GameObject goods = Make(name, shop);
      Clickable(goods, Add<GoodsButton>(goods, ("PurchasePanelPrefab", PurchasePanelPrefab), ("ItemIndex", item),
        ("OkPanelPrefab", OkPanelPrefab)).PromptForPurchase);
    }
    // The lambda captures shop, so closing the panel needs no script of its own.
    Clickable(Make("CloseShop", shop), () => shop.SetActive(false));
    // The shop starts hidden, and Engine.Awaken skips inactive objects, so its goods buttons are
    // not woken at load.
    shop.SetActive(false);
    Clickable(Make("Shop", canvas), menu.OpenShop);

    GameObject decks = Make("DecksPanel", canvas, Tags.DECKS_PANEL);
    decks.AddComponent<CanvasRenderer>();
    foreach ((string name, string deck, EcItemIndex item) in new[] { ("DeckCats", CatsDeck, EcItemIndex.deck_cats),
      ("DeckDogs", DogsDeck, EcItemIndex.deck_dogs) })
    {
      GameObject tile = Make(name, decks, Tags.DECK_HIGHLIGHTS);
      // The highlight Image starts disabled; Clickable then finds it and adds no second Image.
      tile.AddComponent<Image>().enabled = false;
      Clickable(tile, Add<DeckSelector>(tile, ("DeckRsc", deck), ("PurchasePanelPrefab", PurchasePanelPrefab),
        ("ItemIndex", item)).SetDeck);
    }

    GameObject mute = Make("Mute", canvas);
    // Added before Clickable so the Button and MuteButton share this one Image.
    mute.AddComponent<Image>();
    Clickable(mute, Add<MuteButton>(mute, ("SpeakerIcon", new Sprite("Speaker")), ("MuteIcon", new Sprite("Muted"))).ToggleMute);
    LevelLoader loader = MakeLoader(canvas);
    Clickable(Make("Play", canvas), () => loader.LoadLevel("Game"));
  }

  private static void Game()
  {
    GameObject canvas = MakeStart();
    LevelLoader loader = MakeLoader(canvas);

    GameObject manager = Make("PlayerManager", canvas, Tags.PLAYER_MANAGER);
    Player[] players = new Player[4];
    GameObject[] stacks = new GameObject[4];
    for (int id = 1; id <= 4; id++)
    {
      // Seats around the table, the draw point and previews in front of each.
      GameObject seat = Make("Player" + id, manager);
      // Indexed by id - 1: seats 1 to 4 sit at (0, -300), (-300, 0), (0, 300) and (300, 0).
      seat.transform.localPosition = new[] { new Vector3(0, -300, 0), new Vector3(-300, 0, 0), new Vector3(0, 300, 0),
        new Vector3(300, 0, 0) }[id - 1];
      RectTransform[] previews = new RectTransform[4];
      for (int i = 0; i < previews.Length; i++)
      {
        // Id and index are joined with no separator, so seat 2's last point is PreviewPoint23.
        previews[i] = (RectTransform)Make("PreviewPoint" + id + i, seat).transform;
        // x = i * 60 - 90 gives -90, -30, 30 and 90: four points 60 apart, centred on the seat and
        // 120 above it.
        previews[i].localPosition = new Vector3(i * 60 - 90, 120, 0);
      }
      Transform draw = Make("DrawPoint" + id, seat).transform;
      draw.localPosition = new Vector3(0, 60, 0);
      // Scale 2 on x and y, so anything parented under the draw point is drawn at double size.
      draw.localScale = new Vector3(2, 2, 1);
      GameObject prompt = Label("DrawPrompt" + id, "Your turn: tap the card to draw", seat).gameObject;
      prompt.SetActive(false);
      // Also kept in stacks, because DeckManager receives all four stacks, while each Player gets
      // only its own Image and count.
      GameObject stack = stacks[id - 1] = Make("DisarmStack" + id, seat);
      Image stackImage = stack.AddComponent<Image>();
      Text count = Label("DisarmCount" + id, "0", stack);
      stack.SetActive(false);

      PreviewPrompts prompts = Make("PreviewPrompts" + id, seat).AddComponent<PreviewPrompts>();
      // Field names are built from the choice name, so PreviewPrompts must declare DrawAgainImage,
      // DrawAgainButton, DrawAgainAnim and DrawAgainText, plus the four EndMyTurn matches.
      foreach ((string name, string text, bool again) in new[] { ("DrawAgain", "Draw again", true), ("EndMyTurn", "End my turn", false) })
      {
        GameObject choice = Make(name, prompts.gameObject);
        Set(prompts, name + "Image", choice.AddComponent<Image>());
        // The deconstructed again is a fresh variable each iteration, so DrawAgain passes true and
        // EndMyTurn passes false.
        Set(prompts, name + "Button", Clickable(choice, () => prompts.DrawAgain(again)));
        Set(prompts, name + "Anim", Add<AnimateImageColor>(choice, ("ColorHigh", Color.yellow)));
        Set(prompts, name + "Text", Label(name + "Text", text, choice));
      }
      // Player Id is 1-based like the seat names, while the array slot is id - 1.
      players[id - 1] = Add<Player>(seat, ("Id", id), ("DisplayName", Label("Name" + id, "Player " + id, seat)),
        ("DisplayShadow", Label("Name" + id + "Shadow", "Player " + id, seat)),
        ("Portrait", Make("Portrait" + id, seat).AddComponent<Image>()), ("DrawPrompt", prompt.GetComponent<Text>()),
        ("DrawPoint", draw), ("PreviewPoints", previews), ("PreviewPrompts", prompts), ("DisarmStack", stackImage),
        ("DisarmCount", count));
    }

    GameObject panel = Make("WinnerPanel", canvas);
    panel.AddComponent<AudioSource>();
    MusicPlayer music = Add<MusicPlayer>(panel, ("Tracks", new[] { "Music/Track1", "Music/Track2" }));
    // Both texts start as {0} templates, and the level names match those registered in Register.
    Winner winner = Add<Winner>(panel, ("WinnerText", Label("WinnerText", "{0} wins!", panel)),
      ("RewardText", Label("RewardText", "You earned {0} diamonds!", panel)), ("LevelLoader", loader),
      ("LevelNameAds", "Ads"), ("LevelNameMainMenu", "MainMenu"), ("NumPlaysPerAd", 2), ("MusicPlayer", music));
    Clickable(Make("EndGame", panel), winner.EndGame);
    // Hidden once its children exist; while inactive, Engine.Awaken skips the panel and everything
    // under it.
    panel.SetActive(false);
    // Added last, once players and winner exist; the build holds Awake, so the late add is
    // harmless.
    Add<PlayerManager>(manager, ("Players", players), ("WinnerPanel", winner));

    GameObject table = Make("DeckCanvas", canvas);
    Canvas deckCanvas = table.AddComponent<Canvas>();
    GameObject deck = Make("DeckManager", table, Tags.DECK_MANAGER);
    deck.AddComponent<Image>();
    // The templates come from prefabs, which are assets outside the level, so Engine never wakes
    // them.
    Add<DeckManager>(deck, ("DeckCanvas", deckCanvas), ("CardTemplate", CardPrefab.GetComponent<Card>()),
      ("CardPreviewTemplate", CardPreviewPrefab.GetComponent<CardPreview>()),
      ("CardsRemaining", Label("CardsRemaining", string.Empty, table)), ("CardsRemainingMsg", "{0} cards left"),
      ("DisarmSmlImages", stacks));

    GameObject sitting = Make("SitDownManager", canvas, Tags.SITDOWN_MANAGER);
    Add<SitDownManager>(sitting, ("CanvasTransform", canvas.transform), ("BeginAnim", BeginPrefab.GetComponent<BeginAnimatic>()));
    for (int id = 1; id <= 4; id++)
    {
      GameObject seat = Make("Seat" + id, sitting);
      // SitDown's PlayerId is 0-based, so Seat1 gives 0, and its AI toggle sits on a child named
      // AI1 to AI4.
      Clickable(seat, Add<SitDown>(seat, ("PlayerId", id - 1), ("ToggleAI", Make("AI" + id, seat).AddComponent<Toggle>())).ClickedReady);
    }

    GameObject pause = Make("Pause", canvas);
    Clickable(pause, Add<PauseButton>(pause, ("PauseMenuPrefab", PausePrefab), ("MainCanvas", canvas)).TogglePause);
  }

  private static void Ads()
  {
    // The Ads level has no MakeStart and no canvas: it is one root label whose LoadingMessage
    // points at its own Text.
    Text wait = Label("PleaseWait", "Loading an ad. Watch it to the end to earn {0} diamonds!", null);
    Add<LoadingMessage>(wait.gameObject, ("PleaseWaitText", wait));
  }

  /// <summary>A card prefab: its texts and image, a button whose press plays the "Pressed" state.</summary>
  private static GameObject MakeCard<T>(string name, string tag) where T : Card
  {
    return Engine.Prefab(() =>
    {
      GameObject card = Make(name, null, tag);
      Add<T>(card, ("CName", Label("CName", string.Empty, card)), ("CDescription", Label("CDescription", string.Empty, card)),
        ("CImage", Make("CImage", card).AddComponent<Image>()), ("AudioCardFlip", new AudioClip("CardFlip", 0.3f)));
      // Passing null leaves the button with no listener; its transition is set to Animation
      // instead.
      Clickable(card, null).transition = Selectable.Transition.Animation;
      // Pressed holds five named events at times from 0 to 1 second.
      card.AddComponent<Animator>().AddState("Pressed", (0f, "Uninteractable"), (0.1f, "MoveToDrawPoint"),
        (0.4f, "FlipSound"), (0.5f, "Flip"), (1f, "Play"));
      card.AddComponent<AudioSource>();
      return card;
    });
  }

  /// <summary>A deck prefab of 20 cards; the two decks differ in names and art only.</summary>
  private static GameObject MakeDeck(string animal)
  {
    // The definitions are built once per deck, outside the prefab builder, and the same list is
    // handed to Deck.
    List<CardDefinition> cards = new List<CardDefinition>();
    foreach ((CardType type, int count, string text) in Kinds)
    {
      // The counts in Kinds give 5 + 2 + 3 + 3 + 3 + 4 = 20 cards.
      for (int i = 1; i <= count; i++)
      {
        // The lowercase name is unique per copy, for example CatExplosive1 to CatExplosive5. All
        // five copies share the Name "Explosive Cat" and a front sprite named CatExplosive.
        cards.Add(new CardDefinition { name = animal + type + i, Name = type + " " + animal, Type = type,
          Description = text, Fronts = new[] { new Sprite(animal + type) } });
      }
    }
    return Engine.Prefab(() =>
    {
      GameObject deck = Make(animal + "Deck");
      deck.AddComponent<AudioSource>();
      Add<Deck>(deck, ("Cards", cards), ("Back", new Sprite(animal + "Back")), ("DisarmSml", new Sprite(animal + "DisarmSml")),
        ("AudioDisarm", new AudioClip(animal + "Disarm", 1)), ("AudioDiveRoll", new AudioClip(animal + "DiveRoll", 1)),
        ("AudioExplosion", new AudioClip(animal + "Explosion", 1.5f)), ("AudioNostradamus", new AudioClip(animal + "Nostradamus", 1.5f)),
        ("AudioShuffle", new AudioClip(animal + "Shuffle", 1)), ("AudioVoid", new AudioClip(animal + "Void", 0.5f)),
        ("AudioWin", new AudioClip(animal + "Win", 2)));
      return deck;
    });
  }

  /// <summary>What the menu and the game begin with: settings first, the seeder, and the main canvas.</summary>
  private static GameObject MakeStart()
  {
    Make("SettingsInit").AddComponent<SettingsInit>();
    Make("RandomSeeder").AddComponent<RandomSeeder>();
    GameObject canvas = Make("MainCanvas");
    canvas.AddComponent<Canvas>();
    return canvas;
  }

  /// <summary>A LevelLoader whose ScreenFade sits on a full-screen image.</summary>
  private static LevelLoader MakeLoader(GameObject canvas)
  {
    GameObject fade = Make("ScreenFade", canvas);
    fade.AddComponent<Image>();
    // The fade is made before the loader, and the loader is tagged LEVEL_LOADER and holds that
    // ScreenFade.
    return Add<LevelLoader>(Make("LevelLoader", canvas, Tags.LEVEL_LOADER), ("ScreenFader", fade.AddComponent<ScreenFade>()));
  }

  private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
  {
    GameObject made = new GameObject(name) { tag = tag };
    // A null parent leaves the object at the root; false keeps the local position, rotation and
    // scale as given.
    made.transform.SetParent(parent?.transform, false);
    return made;
  }

  private static Text Label(string name, string text, GameObject parent, string tag = "Untagged")
  {
    // The label is a new child object, so a parent can hold several texts without clashing.
    Text label = Make(name, parent, tag).AddComponent<Text>();
    label.text = text;
    return label;
  }

  /// <summary>Makes the object a button with an image, calling onClick when clicked.</summary>
  private static Button Clickable(GameObject target, Action onClick)
  {
    // An Image already on the object is reused, so callers that add one first get no second.
    if (target.GetComponent<Image>() == null)
    {
      target.AddComponent<Image>();
    }
    Button button = target.AddComponent<Button>();
    // A null callback gives a button with no listener, as the card prefabs use.
    if (onClick != null)
    {
      button.onClick.AddListener(onClick);
    }
    return button;
  }

  /// <summary>Adds a component and sets its fields by name, as the inspector does.</summary>
  private static T Add<T>(GameObject target, params (string Field, object Value)[] fields) where T : Component
  {
    // Fields are written in the order given, while level or prefab building holds Awake, so Awake
    // sees every value.
    T component = target.AddComponent<T>();
    foreach ((string field, object value) in fields)
    {
      Set(component, field, value);
    }
    return component;
  }

  private static void Set(object target, string field, object value)
  {
    FieldInfo info = null;
    // Climbs from the runtime type through its bases, because GetField alone misses private fields
    // declared in a base class. A name that no type declares lets the walk pass object and throw.
    for (Type type = target.GetType(); info == null; type = type.BaseType)
    {
      info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
    info.SetValue(target, value);
  }
}
