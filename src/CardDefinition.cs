/*
 * Card data asset: Card shows Name and Description and picks a random front sprite.
 */
using UnityEngine;

public class CardDefinition : ScriptableObject
{
  /// <summary>
  /// Needs at least one sprite, because flipping a card face up indexes a random entry.
  /// </summary>
  public Sprite[] Fronts;
  public string Name = string.Empty;
  public CardType Type = CardType.Explosive;

  [TextArea]
  public string Description = string.Empty;
}
