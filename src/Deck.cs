using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Deck : MonoBehaviour
{
  [SerializeField]
  private List<CardDefinition> Cards;
  public Sprite Back;
  public Sprite DisarmSml;

  [SerializeField]
  private AudioClip AudioDisarm,
    AudioDiveRoll,
    AudioExplosion,
    AudioNostradamus,
    AudioShuffle,
    AudioVoid,
    AudioWin;

  /// <summary>Gets the number of cards in the deck.</summary>
  /// <returns>The card count.</returns>
  public int CardCount()
  {
    return Cards.Count;
  }

  /// <summary>Returns and removes the top card from the deck.</summary>
  /// <returns>The definition of the card. Can be null.</returns>
  public CardDefinition DrawTop()
  {
    // Returns null when the deck is empty.
    CardDefinition cardDef = null;
    if (Cards.Count > 0)
    {
      cardDef = Cards[0];
      Cards.RemoveAt(0);
    }
    else
    {
      Debug.Log("Error: No cards left in the deck");
    }
    return cardDef;
  }

  /// <summary>Returns, without removing, the top specificed cards from the deck.</summary>
  /// <param name="numCards">The number of cards to return.</param>
  /// <returns>The definition of the cards.</returns>
  public CardDefinition[] RevealTop(int numCards)
  {
    CardDefinition[] cardDefs = new CardDefinition[0];
    // Returns up to numCards, or fewer when the deck is short. For example, 3 requested with 2
    // left gives 2. An empty deck gives an empty array.
    if (Cards.Count >= numCards)
    {
      cardDefs = new CardDefinition[numCards];
      for (int i = 0; i < cardDefs.Length; i++)
      {
        cardDefs[i] = Cards[i];
      }
    }
    else if (Cards.Count > 0)
    {
      cardDefs = new CardDefinition[Cards.Count];
      for (int i = 0; i < cardDefs.Length; i++)
      {
        cardDefs[i] = Cards[i];
      }
    }
    else
    {
      Debug.Log("Error: No cards left in the deck");
    }

    return cardDefs;
  }

  /// <summary>Shuffles this deck with a Guid-seeded random number generator.</summary>
  public void Shuffle()
  {
    // Fisher–Yates shuffle, seeded from a fresh Guid so that each call yields a new order.
    System.Random rng = new System.Random(Guid.NewGuid().GetHashCode());
    int remaining = Cards.Count;
    while (remaining > 1)
    {
      remaining--;
      // The range includes the current slot, so a card may stay put. With 5 cards, the first swap
      // picks an index from 0 to 4.
      int i = rng.Next(remaining + 1);
      CardDefinition value = Cards[i];
      Cards[i] = Cards[remaining];
      Cards[remaining] = value;
    }

    // Index 0 is the top, which is the card DrawTop takes.
    Debug.Log("Cards shuffled, new ordering (top down): " + 
             string.Join(", ", Array.ConvertAll<CardDefinition, string>(Cards.ToArray(), x => x.name)));
  }

  /// <summary>Plays a sound for a card of the given type.</summary>
  /// <param name="cardType">The type of card.</param>
  /// <returns>The length of the audio clip played.</returns>
  public float PlaySound(CardType cardType)
  {
    // Unhandled types return 0, so callers wait no time.
    float soundLength = 0.0f;

    switch (cardType)
    {
      case CardType.Disarm:
        soundLength = Utility.PlaySound(audio, AudioDisarm);
        break;

      case CardType.DiveRoll:
        soundLength = Utility.PlaySound(audio, AudioDiveRoll);
        break;

      case CardType.Explosive:
        soundLength = Utility.PlaySound(audio, AudioExplosion);
        break;

      case CardType.Nostradamus:
        soundLength = Utility.PlaySound(audio, AudioNostradamus);
        break;

      case CardType.Shuffle:
        soundLength = Utility.PlaySound(audio, AudioShuffle);
        break;

      case CardType.Void:
        soundLength = Utility.PlaySound(audio, AudioVoid);
        break;

      default:
        Debug.Log("Error: Unhandled card type on playing sound");
        break;
    }
    return soundLength;
  }

  /// <summary>Plays the win sound.</summary>
  public void PlayWinSound()
  {
    Utility.PlaySound(audio, AudioWin);
  }
}
