/*
 * Card kinds in play, with values spaced ten apart.
 */
using UnityEngine;
public enum CardType
{
  Disarm = 10,
  DiveRoll = 20,
  Explosive = 30,
  Nostradamus = 40,
  Shuffle = 50,
  Void = 60
}
