using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the instantiated deck and spawns card objects onto the deck canvas.
/// </summary>
public class DeckManager : MonoBehaviour
{
  [SerializeField]
  private Canvas DeckCanvas;
  [SerializeField]
  private Card CardTemplate;
  [SerializeField]
  private CardPreview CardPreviewTemplate;

  [SerializeField]
  private Text CardsRemaining;
  [SerializeField]
  private string CardsRemainingMsg;

  private Deck Deck;
  private Image DeckBacker;

  [SerializeField]
  private GameObject[] DisarmSmlImages;

  /// <summary>The currently active card.</summary>
  public Card ActiveCard { get; private set; }

  /// <summary>Finds and loads the deck prefab. Sets the deck back panel design.</summary>
  private void Awake()
  {
    // The prefab is chosen by the settings name and instantiated, so shuffles and draws change the
    // copy, not the asset.
    string deck = Settings.GetDeck();
    GameObject toSpawn = Utility.ResourceLoadObj(deck);
    Deck = (Instantiate(toSpawn) as GameObject).GetComponent<Deck>();

    // Must follow the Deck assignment because it reads Deck.DisarmSml.
    SetDisarmSmlImages();

    DeckBacker = GetComponent<Image>();
    DeckBacker.sprite = Deck.Back;
  }

  /// <summary>Sets the disarm bonus icon baked into the cards.</summary>
  private void SetDisarmSmlImages()
  {
    foreach (GameObject disarmSmlImage in DisarmSmlImages)
    {
      disarmSmlImage.GetComponent<Image>().sprite = Deck.DisarmSml;
      Debug.Log("Setting " + disarmSmlImage.name + " to " + Deck.DisarmSml);
    }
  }

  /// <summary>Shuffles the deck and begins the game.</summary>
  public void Begin()
  {
    Deck.Shuffle();
    DrawStep();
  }

  /// <summary>Prepares the deck for this player's turn.</summary>
  public void DrawStep()
  {
    SpawnCard();
  }

  /// <summary>Spawns cards revealed by Nostradamus</summary>
  /// <param name="numCards">The number of cards to show.</param>
  public IEnumerator Preview(int numCards)
  {
    float delayBetweenCards = 0.25f;

    // RevealTop removes nothing, so the previewed cards are the next ones drawn, in the same
    // order.
    CardDefinition[] cardDef = Deck.RevealTop(numCards);

    int i = 0;
    while (i < cardDef.Length)
    {
      CardPreview card = InstantiateCard(CardPreviewTemplate.gameObject).GetComponent<CardPreview>();
      card.SetDefinition(cardDef[i], Deck.Back);
      // The preview point index matches the position from the top of the deck.
      card.PreviewId = i;

      card.GetComponent<Animator>().SetBool("Pressed", true);

      // Uses scaled time, so pausing holds the reveal sequence.
      yield return new WaitForSeconds(delayBetweenCards);
      i++;
    }
  }

  /// <summary>Refresh the card count.</summary>
  public void RefreshCardsRemaining()
  {
    // The +1 counts the active card, which has left the deck but is still shown. For example, 20
    // cards left after a draw displays 21.
    CardsRemaining.text = string.Format(CardsRemainingMsg, Deck.CardCount() + 1);
  }

  /// <summary>Shuffles the underlying deck.</summary>
  public void Shuffle()
  {
    Deck.Shuffle();
  }

  /// <summary>Plays a sound for a card of the given type.</summary>
  /// <param name="cardType">The type of card.</param>
  /// <returns>The length of the audio clip played.</returns>
  public float PlaySound(CardType cardType)
  {
    return Deck.PlaySound(cardType);
  }

  /// <summary>Spawns a card from the top of the deck and refreshes the card count.</summary>
  public void SpawnCard()
  {
    // The card is spawned before its definition is drawn. With an empty deck the definition is
    // null.
    ActiveCard = InstantiateCard(CardTemplate.gameObject).GetComponent<Card>();

    CardDefinition cardDef = Deck.DrawTop();
    ActiveCard.SetDefinition(cardDef, Deck.Back);

    RefreshCardsRemaining();
  }

  /// <summary>Instantiates a template.</summary>
  /// <param name="template">The template to instantiate.</param>
  /// <returns>The created GameObject</returns>
  private GameObject InstantiateCard(GameObject template)
  {
    GameObject cardObj = Instantiate(template.gameObject) as GameObject;
    // Passing false keeps the template's local layout under the canvas instead of its world
    // position.
    cardObj.transform.SetParent(DeckCanvas.transform, false);
    return cardObj;
  }

  /// <summary>Play the game win sound.</summary>
  public void PlayWinSound()
  {
    Deck.PlayWinSound();
  }
}
