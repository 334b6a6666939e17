using System.Collections;
using UnityEngine;

/// <summary>
/// A Nostradamus card which cannot be interacted with.
/// </summary>
public class CardPreview : Card
{
  public int PreviewId;

  /// <summary>Moves this card to its preview point for the active player.</summary>
  protected override void MoveToDrawPoint()
  {
    // PreviewId indexes PreviewPoints, so each player needs as many points as there are cards
    // revealed.
    MoveTarget = PlayerMan.ActivePlayer.PreviewPoints[PreviewId];
    transform.parent = MoveTarget.transform;
  }

  /// <summary>
  /// Previews apply no effect and never end the turn.
  /// </summary>
  protected override IEnumerator Play()
  {
    yield return null;
  }
}
