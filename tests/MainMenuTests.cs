/*
 * Checks the main menu through the booted app, reading both the screen and the preferences file
 * each test gets for itself. Most tests boot in-process and type commands. One test runs the app
 * twice as separate processes on the same preferences file, which shows the balance and the mute
 * surviving a restart. The store tests steer purchases with direct diamond grants, the local
 * listener from Connect and the Billing.Pays switch.
 */
using System;
using System.IO;
using System.Text;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs, through the level as the start builds it.</summary>
public class MainMenuTests : GameTest
{
  /// <summary>Job: the first start of the app.</summary>
  [Fact]
  public void StartWritesTheDefaultsLoadsTheStoreAndHighlightsTheCats()
  {
    Program.Boot();
    string saved = File.ReadAllText(Prefs);
    // The deck is saved as the Base64 of its UTF-8 name, so the check builds the same encoding.
    Assert.Contains("Deck=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(Levels.CatsDeck)), saved);
    Assert.Contains("Mute=False", saved);
    Assert.True(SoomlaStore.Initialized);
    Assert.Equal("Exploding Dogs", StoreInfo.GetItemByItemId("deck_dogs").Name);
    Assert.Equal("0", TextOf("DiamondCount"));
    // The chosen deck is marked by enabling its image. On a first start Cats is on and Dogs is
    // off.
    Assert.True(Find<Image>("DeckCats").enabled);
    Assert.False(Find<Image>("DeckDogs").enabled);
  }

  /// <summary>Jobs: a muted whole game of computer players, then a second run reading back what the first saved.</summary>
  [Fact]
  public void ASecondRunReadsBackTheBalanceAndTheMuteOfTheFirst()
  {
    // Every seat is a computer and Mute is on. The 200-second wait lets the game finish with no
    // sound lines, and screen prints the visible texts for the checks.
    string first = RunExample("click Mute\nclick Play\nwait 1.5\ntoggle AI1\ntoggle AI2\ntoggle AI3\ntoggle AI4\n" +
      "click Seat1\nclick Seat2\nclick Seat3\nclick Seat4\nwait 200\nscreen\n");
    Assert.Matches("WinnerText: AI \\d wins!", first);
    Assert.DoesNotContain("[sound]", first);
    // The second run finds the saved deck and shows the 3 diamonds won in the first run. Clicking
    // Mute turns the saved True into False.
    string second = RunExample("screen\nclick Mute\n");
    Assert.DoesNotContain("No deck setting found", second);
    Assert.Contains("DiamondCount: 3", second);
    Assert.Contains("Mute toggled to False", second);
  }

  /// <summary>Job: the mute button.</summary>
  [Fact]
  public void MuteSwapsTheIconAndSavesTheSetting()
  {
    Program.Boot();
    Assert.Equal("Speaker", Find<Image>("Mute").sprite.name);
    // Each click swaps the sprite between Speaker and Muted and writes the new Mute value to the
    // preferences file at once.
    Do("click Mute");
    Assert.Equal("Muted", Find<Image>("Mute").sprite.name);
    Assert.Contains("Mute=True", File.ReadAllText(Prefs));
    Do("click Mute");
    Assert.Equal("Speaker", Find<Image>("Mute").sprite.name);
  }

  /// <summary>Job: choosing a deck, and buying one with diamonds.</summary>
  [Fact]
  public void TheDogsDeckIsBoughtWithDiamondsBeforeItCanBeChosen()
  {
    Program.Boot();
    Do("click DeckDogs");
    // The Dogs deck costs 350 diamonds. With a balance of 0, Yes opens the shop with a refusal.
    Assert.Contains("This will cost 350 diamonds", TextOf("Message"));
    Do("click No");
    Assert.False(Shown("PurchasePanel(Clone)"));
    Do("click DeckDogs", "click Yes");
    Assert.True(Shown("ShopPanel"));
    Assert.Equal("Sorry but you do not have enough diamonds.", TextOf("Message"));
    Do("click Ok", "click CloseShop");
    EcStore.GiveDiamonds(400);
    // After 400 diamonds are granted, the purchase leaves 50.
    Do("click DeckDogs", "click Yes");
    Assert.Equal("50", TextOf("DiamondCount"));
    Assert.Equal("Purchase of Exploding Dogs was successful!", TextOf("Message"));
    // Once the deck is owned, clicking it selects it instead of offering a purchase. The choice is
    // saved through Settings and shown by which image is enabled.
    Do("click Ok", "click DeckDogs");
    Assert.Equal(Levels.DogsDeck, Settings.GetDeck());
    Assert.False(Find<Image>("DeckCats").enabled);
    Assert.True(Find<Image>("DeckDogs").enabled);
    Do("click DeckCats");
    Assert.Equal(Levels.CatsDeck, Settings.GetDeck());
    Assert.True(Find<Image>("DeckCats").enabled);
    Assert.False(Find<Image>("DeckDogs").enabled);
  }

  /// <summary>Job: the shop, offline, online and unpaid, and paid.</summary>
  [Fact]
  public void ShopPurchasesCheckTheConnectionThenGoToTheMarket()
  {
    Program.Boot();
    // Connect(false) points requests at a closed port, so the connection check fails before any
    // payment.
    Connect(false);
    Do("click Shop", "click BuyDiamonds");
    Assert.Contains("This will open a payment gateway", TextOf("Message"));
    Do("click Yes");
    Assert.Equal("Error: Could not connect to the Internet.", TextOf("Message"));
    Do("click Ok");
    Assert.False(Shown("OkPanel(Clone)"));
    Connect(true);
    // Online but with Billing.Pays false, the purchase ends with no message and no diamonds.
    Do("click BuyDiamonds", "click Yes");
    Assert.False(Shown("Message"));
    Assert.Equal("0", TextOf("DiamondCount"));
    // With billing paying, No Ads is bought once and a second try is refused.
    Billing.Pays = true;
    Do("click BuyNoAds", "click Yes");
    Assert.Equal("Purchase of 'No Ads' was successful!", TextOf("Message"));
    Do("click Ok", "click BuyNoAds");
    Assert.Equal("You already own that item.", TextOf("Message"));
  }

  /// <summary>Job: store events shown on the menu, and the billing service following the app's pauses.</summary>
  [Fact]
  public void BalanceChangesAndStoreErrorsReachTheMenu()
  {
    Program.Boot();
    Connect(true);
    EcStore.GiveDiamonds(5);
    // A granted balance updates the counter at once.
    Assert.Equal("5", TextOf("DiamondCount"));
    // While the app is in the background, a purchase reports a store error.
    Do("background", "click Shop", "click BuyDiamonds", "click Yes");
    Assert.StartsWith("Unexpected store error: ", TextOf("Message"));
    // After foreground, the same purchase ends with no message, as when online and unpaid.
    Do("click Ok", "foreground", "click BuyDiamonds", "click Yes");
    Assert.False(Shown("Message"));
  }

  /// <summary>Job: Play.</summary>
  [Fact]
  public void PlayFadesTheScreenOutThenLoadsTheGame()
  {
    Program.Boot();
    Do("wait 1", "click Play", "wait 0.5");
    // Halfway through the one-second fade after Play, the fade image is about half opaque. The
    // seats are shown once the fade ends.
    Assert.InRange(Find<Image>("ScreenFade").color.a, 0.4f, 0.6f);
    Do("wait 0.5");
    Assert.True(Shown("Seat1"));
  }
}
