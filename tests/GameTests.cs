/*
 * Drives the game level through the same command strings a user types, and calls PlayerManager
 * directly for the turn rules. Seat and Deal set up each scripted game. Seat boots the app, clicks
 * Play and fills the four seats. Deal waits for the deal, then rewrites the dealt card and the top
 * of the deck through private fields, so the test fixes which effects come up. Waits are in game
 * seconds and sit just before and just after the moment the level is expected to change. BeginGame
 * boots the Game level directly for the rule tests, skipping the menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game level's jobs, from the main menu's Play button, and the turn rules.</summary>
public class GameTests : GameTest
{
  /// <summary>
  /// Looked up by tag on each access, so it follows whichever level is loaded now.
  /// </summary>
  private static PlayerManager Players
  {
    get { return GameObject.FindWithTag(Tags.PLAYER_MANAGER).GetComponent<PlayerManager>(); }
  }

  private static DeckManager Decks
  {
    get { return GameObject.FindWithTag(Tags.DECK_MANAGER).GetComponent<DeckManager>(); }
  }

  /// <summary>Starts the app, clicks Play and seats four players, true for a computer.</summary>
  private static void Seat(params bool[] ai)
  {
    Program.Boot();
    // The 1.1 second wait outlasts the one-second fade that Play starts (see
    // PlayFadesTheScreenOutThenLoadsTheGame), so the seats exist before they are clicked.
    Do("click Play", "wait 1.1");
    for (int id = 1; id <= 4; id++)
    {
      // ai is read at indexes 0 to 3, so it needs four entries. For a false entry an empty string
      // goes in the toggle's place before the seat is clicked.
      Do(ai[id - 1] ? "toggle AI" + id : string.Empty, "click Seat" + id);
    }
  }

  /// <summary>Waits out the animatic's deal, then makes the dealt card the first kind and puts the rest on top.</summary>
  private static void Deal(params CardType[] kinds)
  {
    // The first card appears three seconds after the last seat is taken (SeatingLocksEachSeat...
    // checks at 2.9 and 3.1 seconds), so 3.1 seconds puts it on the table.
    Do("wait 3.1");
    // Deck is private on the DeckManager, so it is read by reflection through Field.
    Deck deck = Field<Deck>(Decks, "Deck");
    // Definitions come from the unaltered prefab, whose 20 cards are the whole cats deck. First
    // throws if a requested kind is not there.
    CardDefinition[] all = Resources.Load<GameObject>(Levels.CatsDeck).GetComponent<Deck>().RevealTop(20);
    // kinds[0] replaces the face of the card already dealt and keeps the deck's own back.
    Decks.ActiveCard.SetDefinition(all.First(c => c.Type == kinds[0]), deck.Back);
    // The other kinds go in order at the top of the private card list, so kinds[1] is drawn next.
    // For example, Deal(Disarm, Explosive, Void) gives turn one Disarm, turn two Explosive and
    // turn three Void.
    Field<List<CardDefinition>>(deck, "Cards").InsertRange(0, kinds.Skip(1).Select(k => all.First(c => c.Type == k)));
  }

  private static void PlayToWinner()
  {
    Seat(true, true, true, true);
    // Four computers and three Explosives with no disarm mean Player1, Player2 and Player3 each
    // die on their first turn, which leaves Player4 alone.
    Deal(CardType.Explosive, CardType.Explosive, CardType.Explosive);
    // Until fails the test if no winner panel appears within its default 60 game seconds.
    Until(() => Shown("WinnerPanel"));
  }

  /// <summary>Job: sitting down.</summary>
  [Fact]
  public void SeatingLocksEachSeatAndDealsThreeSecondsAfterTheLast()
  {
    Program.Boot();
    // Toggling AI1 before seating names the seat "AI 1". The click then locks both the seat button
    // and its toggle.
    Do("click Play", "wait 1.1", "toggle AI1", "click Seat1");
    Assert.False(Find<Button>("Seat1").interactable);
    Assert.False(Find<Toggle>("AI1").interactable);
    Assert.Equal("AI 1", TextOf("Name1"));
    // 2.9 seconds after the fourth seat there is still no card, and 0.2 seconds later there is
    // one. This brackets the three-second delay.
    Do("click Seat2", "click Seat3", "click Seat4", "wait 2.9");
    Assert.False(Shown("Card(Clone)"));
    Do("wait 0.2");
    Assert.Equal("Player1", Players.ActivePlayer.name);
    Assert.True(Shown("DrawPrompt1"));
    Assert.Equal("20 cards left", TextOf("CardsRemaining"));
    Assert.False(Shown("Seat1"));
  }

  /// <summary>Job: a human turn, which waits for the click.</summary>
  [Fact]
  public void AHumanDrawsByClickingAndTheEffectPlaysTwoSecondsLater()
  {
    Seat(false, false, false, false);
    Deal(CardType.Void);
    Card card = Decks.ActiveCard;
    // Ten seconds without a click leave the same card active, because a human turn waits for the
    // click.
    Do("wait 10");
    Assert.Same(card, Decks.ActiveCard);
    // One second after the click the card has moved under the active player's draw point, at a
    // height of about -240.
    Do("click Card(Clone)", "wait 1");
    Assert.False(Shown("DrawPrompt1"));
    Assert.Same(Players.ActivePlayer.DrawPoint, card.transform.parent);
    Assert.InRange(card.transform.position.y, -241, -239);
    Assert.Equal("Void Cat", TextOf("CName"));
    // Counting from the click, nothing is logged up to 2.9 seconds and the Void line is logged by
    // 3.1 seconds.
    Assert.DoesNotContain("Processing", Output(() => Do("wait 1.9")));
    Assert.Contains("Processing card type: Void", Output(() => Do("wait 0.2")));
    // Half a second later the turn has passed to Player2, who has a new active card.
    Do("wait 0.5");
    Assert.Equal("Player2", Players.ActivePlayer.name);
    Assert.NotSame(card, Decks.ActiveCard);
  }

  /// <summary>Job: a computer turn.</summary>
  [Fact]
  public void AComputerCardPlaysItselfAndCannotBeClicked()
  {
    Seat(true, false, false, false);
    Deal(CardType.Void);
    // Only seat 1 is a computer. The click command finds nothing by that name to click, and the
    // name panel stays empty.
    Assert.Contains("Nothing named", Output(() => Do("click Card(Clone)")));
    Assert.Equal(string.Empty, TextOf("CName"));
    // The computer's card shows its face within a second, and the turn has passed by 4.5 seconds.
    Do("wait 1");
    Assert.Equal("Void Cat", TextOf("CName"));
    Do("wait 3.5");
    Assert.Equal("Player2", Players.ActivePlayer.name);
  }

  /// <summary>Jobs: the Disarm and Explosive effects.</summary>
  [Fact]
  public void DisarmIsStackedAndSpentOnTheNextExplosive()
  {
    Seat(true, true, true, true);
    // Player1 draws Disarm and Player2 draws Explosive with no disarm, so Player2 dies. Player3
    // and Player4 draw Void. Player1 then draws Explosive and spends the stacked disarm.
    Deal(CardType.Disarm, CardType.Explosive, CardType.Void, CardType.Void, CardType.Explosive);
    Do("wait 4.6");
    Assert.Equal("1", TextOf("DisarmCount1"));
    // Waits until Player1's turn is over and its disarm stack is gone. Player1's portrait stays
    // white while the dead Player2's is red.
    Until(() => !Players.ActivePlayer.name.Equals("Player1") && !Shown("DisarmStack1"));
    Assert.Equal(Color.red, Find<Image>("Portrait2").color);
    Assert.Equal(Color.white, Find<Image>("Portrait1").color);
  }

  /// <summary>Job: the DiveRoll effect.</summary>
  [Fact]
  public void DiveRollGivesTheNextPlayerTwoTurns()
  {
    Seat(true, true, true, true);
    Deal(CardType.DiveRoll, CardType.Void, CardType.Void);
    // Takes the first three names logged before "'s turn" in 13 seconds. After Player1's DiveRoll,
    // Player2 is named twice in a row.
    string log = Output(() => Do("wait 13"));
    Assert.Equal(new[] { "Player2", "Player2", "Player3" }, Regex.Matches(log, @"(\w+)'s turn").Select(m => m.Groups[1].Value).Take(3));
  }

  /// <summary>Job: the Shuffle effect.</summary>
  [Fact]
  public void ShuffleReordersTheRestOfTheDeck()
  {
    Seat(true, true, true, true);
    Deal(CardType.Shuffle);
    // 30 is more than the deck holds, and RevealTop gives only what is left, so this is the whole
    // remaining deck.
    CardDefinition[] before = Field<Deck>(Decks, "Deck").RevealTop(30);
    Until(() => Players.ActivePlayer.name == "Player2");
    // The card dealt after the shuffle has left the deck.
    CardDefinition[] after = Field<Deck>(Decks, "Deck").RevealTop(30).Prepend(Field<CardDefinition>(Decks.ActiveCard, "CardDef")).ToArray();
    // The cards are the same but in a different order. Sorting both by name compares them as
    // collections.
    Assert.NotEqual(before, after);
    Assert.Equal(before.OrderBy(c => c.name), after.OrderBy(c => c.name));
  }

  /// <summary>Job: the Nostradamus effect for a human.</summary>
  [Fact]
  public void NostradamusShowsTheNextCardsThenDrawAgainKeepsTheTurnAndEndMyTurnPassesIt()
  {
    Seat(false, false, false, false);
    Deal(CardType.Nostradamus, CardType.Nostradamus);
    // The top four cards before the click are the ones the previews must show.
    CardDefinition[] next = Field<Deck>(Decks, "Deck").RevealTop(4);
    // At 6.8 seconds after the click Draw Again is not yet enabled. By 7.1 seconds there are four
    // previews, each under one of the active player's preview points in deck order.
    Do("click Card(Clone)", "wait 6.8");
    Assert.False(Find<Button>("DrawAgain").enabled);
    Do("wait 0.3");
    GameObject[] previews = GameObject.FindGameObjectsWithTag(Tags.CARD_PREVIEW);
    Assert.Equal(4, previews.Length);
    for (int i = 0; i < 4; i++)
    {
      Assert.Same(Players.ActivePlayer.PreviewPoints[i], previews[i].transform.parent);
      Assert.Equal(next[i].Name, Field<Text>(previews[i].GetComponent<CardPreview>(), "CName").text);
    }
    // Draw Again removes the previews and keeps Player1 active. The second Nostradamus then leads
    // to End My Turn, which passes the turn.
    Do("click DrawAgain");
    Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.CARD_PREVIEW));
    Assert.Equal("Player1", Players.ActivePlayer.name);
    Do("click Card(Clone)", "wait 7.1", "click EndMyTurn");
    Assert.Equal("Player2", Players.ActivePlayer.name);
  }

  /// <summary>Job: the Nostradamus effect for a computer.</summary>
  [Fact]
  public void AComputerAnswersTheNostradamusPromptsItself()
  {
    Seat(true, true, true, true);
    Deal(CardType.Nostradamus);
    Card card = Decks.ActiveCard;
    Do("wait 7.6");
    // For a computer, Draw Again is not interactable. By 9.2 seconds the previews are gone and a
    // new card is active, with no clicks.
    Assert.False(Find<Button>("DrawAgain").interactable);
    Do("wait 1.6");
    Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.CARD_PREVIEW));
    Assert.NotSame(card, Decks.ActiveCard);
  }

  /// <summary>Job: the winner, and the way back offline.</summary>
  [Fact]
  public void TheLastPlayerAliveWinsAndEndGameFadesTheMusicIntoTheMainMenu()
  {
    // Output captures the log of the whole game for the sound checks below.
    string log = Output(PlayToWinner);
    Assert.Equal(Color.green, Find<Image>("Portrait4").color);
    Assert.Equal("AI 4 wins!", TextOf("WinnerText"));
    Assert.Equal("You earned 3 diamonds!", TextOf("RewardText"));
    Assert.Contains("[sound] CatWin", log);
    Assert.Matches(@"\[sound\] Track\d", log);
    AudioSource music = Find<AudioSource>("WinnerPanel");
    // A player faded out plays its next track at full volume.
    MusicPlayer player = Find<MusicPlayer>("WinnerPanel");
    // The track is stopped and given 1.1 seconds before a new one starts. The volume check then
    // shows the new track does not keep the faded level.
    player.StopTrack(1);
    Do("wait 1.1");
    player.PlayRandomTrack();
    Assert.Equal(1, music.volume);
    // End Game fades the music to about half volume at 0.5 seconds, and the main menu's DeckCats
    // is shown by 1.1 seconds.
    Do("click EndGame", "wait 0.5");
    Assert.InRange(music.volume, 0.4f, 0.6f);
    Do("wait 0.6");
    Assert.True(Shown("DeckCats"));
  }

  /// <summary>Jobs: the Ads level and its message, and No Ads.</summary>
  [Fact]
  public void OnlineTheAdsLevelFollowsEverySecondGameUnlessNoAdsIsOwned()
  {
    // Connect(true) answers web requests with 200, so the ad check sees a connection.
    Connect(true);
    List<bool> ads = new List<bool>();
    for (int game = 0; game < 2; game++)
    {
      PlayToWinner();
      Do("click EndGame", "wait 1.1");
      ads.Add(Shown("PleaseWait"));
      if (ads.Last())
      {
        Assert.Equal("Loading an ad. Watch it to the end to earn 3 diamonds!", TextOf("PleaseWait"));
      }
    }
    // Of two games in a row exactly one is followed by the PleaseWait ad message. The test does
    // not fix whether it is the first or the second.
    Assert.Equal(1, ads.Count(shown => shown));
    // Owning No Ads raises the reward to six diamonds and sends End Game straight to the menu.
    StoreInventory.GiveItem(EcStoreAssets.IID_NO_ADS, 1);
    for (int game = 0; game < 2; game++)
    {
      PlayToWinner();
      Assert.Equal("You earned 6 diamonds!", TextOf("RewardText"));
      Do("click EndGame", "wait 1.1");
      Assert.True(Shown("DeckCats"));
    }
  }

  /// <summary>Job: pausing.</summary>
  [Fact]
  public void PauseStopsTimeUntilNoAndYesReturnsToTheMainMenu()
  {
    Seat(false, false, false, false);
    // Pausing right after seating sets timeScale to 0, so five seconds pass with no deal.
    Do("click Pause", "wait 5");
    Assert.Equal(0, Time.timeScale);
    Assert.True(Shown("PauseMenu(Clone)"));
    Assert.False(Shown("Card(Clone)"));
    // After No, 3.1 seconds is enough for the card to appear, the same delay as an unpaused deal.
    Do("click No", "wait 3.1");
    Assert.False(Shown("PauseMenu(Clone)"));
    Assert.True(Shown("Card(Clone)"));
    // Yes puts timeScale back to 1 before the menu loads. Dispose also resets it for the next
    // test.
    Do("click Pause", "click Yes");
    Assert.Equal(1, Time.timeScale);
    Assert.True(Shown("DeckCats"));
  }

  /// <summary>
  /// Boots the Game level without the menu, seating or timed deal. Begin leaves Player1 active, as
  /// the rule tests below rely on.
  /// </summary>
  private static PlayerManager BeginGame()
  {
    Levels.Register();
    Engine.Boot("Game");
    Players.Begin();
    return Players;
  }

  /// <summary>
  /// Advances the turn count times and records who is active after each call, so the first name is
  /// the player after the current one.
  /// </summary>
  private static string[] Turns(PlayerManager players, int count)
  {
    return Enumerable.Range(0, count).Select(_ =>
    {
      players.NextTurn();
      return players.ActivePlayer.name;
    }).ToArray();
  }

  /// <summary>Rule: the turn passes in order, wrapping and skipping the dead.</summary>
  [Fact]
  public void TurnOrderWrapsAndSkipsTheDead()
  {
    PlayerManager players = BeginGame();
    players.NextTurn();
    // Kills Player2 on its turn. From there the order runs Player3, Player4, wraps to Player1 and
    // skips Player2 back to Player3.
    players.KillPlayer();
    Assert.Equal(new[] { "Player3", "Player4", "Player1", "Player3" }, Turns(players, 4));
  }

  /// <summary>Rule: a flagged player keeps the turn unless dead.</summary>
  [Fact]
  public void DiveRollAndNostradamusKeepTheTurnForTheLivingOnly()
  {
    PlayerManager players = BeginGame();
    players.DiveRoll();
    players.EndTurnImmediately();
    // After the DiveRoll, Player2 is listed twice before Player3.
    Assert.Equal(new[] { "Player2", "Player2", "Player3" }, Turns(players, 3));
    players.ActivePlayer.NostradamusActive = true;
    // The flag on the living Player3 gives it one more turn.
    Assert.Equal(new[] { "Player3", "Player4" }, Turns(players, 2));
    players.ActivePlayer.NostradamusActive = true;
    players.KillPlayer();
    // Player4 was killed, so its flag is ignored and the turn goes to Player1.
    Assert.Equal(new[] { "Player1" }, Turns(players, 1));
  }

  /// <summary>Rule: the game ends only with one player alive.</summary>
  [Fact]
  public void AWinnerOnlyWhenOnePlayerLives()
  {
    PlayerManager players = BeginGame();
    for (int dead = 1; dead < 3; dead++)
    {
      players.KillPlayer();
      // After each of the first two kills two or more players live, so CheckWinner gives null.
      Assert.Null(players.CheckWinner());
      players.NextTurn();
    }
    players.KillPlayer();
    // The third kill leaves Player4 alone. CheckWinner returns Player4 and opens the winner panel.
    Assert.Equal("Player4", players.CheckWinner().name);
    Assert.True(Shown("WinnerPanel"));
  }

  /// <summary>Rule: a disarm is spent before a player dies.</summary>
  [Fact]
  public void KillSpendsADisarmBeforeDying()
  {
    Player player = BeginGame().ActivePlayer;
    player.DisarmGained();
    // Kill returns the card that resolved. The first Kill spends the disarm, so the player lives
    // and the stack is hidden. The second is the Explosive that kills and turns the portrait red.
    Assert.Equal(CardType.Disarm, player.Kill());
    Assert.True(player.Alive);
    Assert.False(Shown("DisarmStack1"));
    Assert.Equal(CardType.Explosive, player.Kill());
    Assert.False(player.Alive);
    Assert.Equal(Color.red, Find<Image>("Portrait1").color);
  }
}
