using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The rules that need no level: the deck, the settings and the rewards.</summary>
public class RulesTests : GameTest
{
  private static Deck NewDeck()
  {
    Levels.Register();
    return ((GameObject)Object.Instantiate(Resources.Load<GameObject>(Levels.CatsDeck))).GetComponent<Deck>();
  }

  /// <summary>Drawing takes from the top; an empty deck gives null, which the deck size must never reach.</summary>
  [Fact]
  public void DrawTopTakesTheTopCardAndGivesNullWhenEmpty()
  {
    Deck deck = NewDeck();
    CardDefinition top = deck.RevealTop(1)[0];
    Assert.Same(top, deck.DrawTop());
    Assert.Equal(19, deck.CardCount());
    while (deck.CardCount() > 0)
    {
      deck.DrawTop();
    }
    Assert.Null(deck.DrawTop());
  }

  /// <summary>Nostradamus previews: never more than is left, and nothing is removed.</summary>
  [Fact]
  public void RevealTopGivesWhatIsLeftAndTakesNone()
  {
    Deck deck = NewDeck();
    Assert.Equal(4, deck.RevealTop(4).Length);
    while (deck.CardCount() > 2)
    {
      deck.DrawTop();
    }
    Assert.Equal(2, deck.RevealTop(4).Length);
    Assert.Equal(2, deck.CardCount());
    deck.DrawTop();
    deck.DrawTop();
    Assert.Empty(deck.RevealTop(4));
  }

  /// <summary>A shuffle only reorders, and the game's copy of the deck is not the asset.</summary>
  [Fact]
  public void ShuffleKeepsTheSameCardsAndLeavesThePrefabWhole()
  {
    Deck deck = NewDeck();
    CardDefinition[] before = deck.RevealTop(20);
    deck.DrawTop();
    deck.Shuffle();
    Assert.Equal(before.Skip(1).OrderBy(c => c.name), deck.RevealTop(20).OrderBy(c => c.name));
    Assert.Equal(20, Resources.Load<GameObject>(Levels.CatsDeck).GetComponent<Deck>().CardCount());
  }

  /// <summary>The deck and the mute are read back from PlayerPrefs.</summary>
  [Fact]
  public void SettingsSaveTheDeckAndTheMute()
  {
    Settings.InitSettings();
    Assert.Equal(Levels.CatsDeck, Settings.GetDeck());
    Assert.False(Settings.Mute);
    Settings.SetDeck(Levels.DogsDeck);
    Settings.ToggleMute();
    Settings.InitSettings();
    Assert.Equal(Levels.DogsDeck, Settings.GetDeck());
    Assert.True(Settings.Mute);
  }

  /// <summary>No Ads owners get the ad bonus on top of the win.</summary>
  [Fact]
  public void AWonGameGivesThreeDiamondsOrSixWithNoAds()
  {
    SoomlaStore.Initialize(new EcStoreAssets());
    Assert.Equal(3, EcStore.GiveDiamondsGameWon());
    StoreInventory.GiveItem(EcStoreAssets.IID_NO_ADS, 1);
    Assert.Equal(6, EcStore.GiveDiamondsGameWon());
    Assert.Equal(9, StoreInventory.GetItemBalance(EcStoreAssets.IID_DIAMONDS));
  }
}
