/*
 * Waits three seconds after the scene starts, then begins the first player's turn and the deck's
 * first deal, and destroys its own object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Waits for the opening animatic, then begins the game.
/// </summary>
public class BeginAnimatic : MonoBehaviour
{
  private DeckManager DeckMan;
  private PlayerManager PlayerMan;

  private void Awake()
  {
    DeckMan = GameObject.FindWithTag("DeckManager").GetComponent<DeckManager>();
    PlayerMan = GameObject.FindWithTag("PlayerManager").GetComponent<PlayerManager>();
  }

  private void Start()
  {
    StartCoroutine(Animatic());
  }

  private IEnumerator Animatic()
  {
    yield return new WaitForSeconds(3);
    // Players begin before the deck, so the first card is dealt once a turn has begun.
    PlayerMan.Begin();
    DeckMan.Begin();
    Destroy(gameObject);
  }
}
