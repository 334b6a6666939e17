using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One drawn card. It handles its own reveal, its effect and the end of the turn, then destroys
/// itself.
/// </summary>
public class Card : MonoBehaviour
{
  [SerializeField]
  private Text CName;
  [SerializeField]
  private Text CDescription;
  [SerializeField]
  private Image CImage;
  private Button CButton;
  private Animator CAnim;
  private int AnimHashPressed;

  private CardDefinition CardDef;
  private Sprite Back;
  private CardType CType = CardType.Explosive;
  protected PlayerManager PlayerMan;
  private DeckManager DeckMan;

  protected RectTransform MoveTarget;
  [SerializeField]
  private float MoveSpeed = 10.0f, ScaleSpeed = 10.0f;

  [SerializeField]
  private AudioClip AudioCardFlip;

  /// <summary>Initialises variables</summary>
  private void Awake()
  {
    CButton = GetComponent<Button>();
    PlayerMan = GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();
    DeckMan = GameObject.FindGameObjectWithTag("DeckManager").GetComponent<DeckManager>();
    MoveTarget = transform.GetComponent<RectTransform>();
    CAnim = GetComponent<Animator>();
    AnimHashPressed = Animator.StringToHash("Pressed");
  }

  /// <summary>Updates the position and scale of this card to match the target.</summary>
  private void Update()
  {
    // Eases toward the target each frame. At speed 10 and 60 fps it closes about a sixth of the
    // remaining gap per frame, and it halts while timeScale is 0.
    transform.position = Vector3.Lerp(transform.position, MoveTarget.transform.position, Time.deltaTime * MoveSpeed);
    transform.localScale = Vector3.Lerp(transform.localScale, MoveTarget.transform.localScale, Time.deltaTime * ScaleSpeed);
  }

  /// <summary>Sets the definition and back design.</summary>
  /// <param name="cardDef">The definition of the card to use.</param>
  /// <param name="back">The back design of the card.</param>
  public void SetDefinition(CardDefinition cardDef, Sprite back)
  {
    CardDef = cardDef;
    Back = back;
    // Initialise reads CardDef and Back, so both must be assigned first.
    Initialise();
  }

  /// <summary>Plays a card flipping sound, used by animations.</summary>
  private void FlipSound()
  {
    Utility.PlaySound(audio, AudioCardFlip);
  }

  /// <summary>Flips this card to face up or down.</summary>
  private void Flip()
  {
    // Face down is detected by the sprite being the back sprite. A random front is picked on each
    // reveal, so Fronts must hold at least one sprite.
    if (CImage.sprite == Back)
    {
      CName.text = CardDef.Name;
      CDescription.text = CardDef.Description;

      CImage.sprite = CardDef.Fronts[Random.Range(0, CardDef.Fronts.Length)];
    }
    else
    {
      CImage.sprite = Back;
    }
  }

  /// <summary>Sets text, image, and button enabled/disabled.</summary>
  /// <param name="show">True to show display members, false to hide.</param>
  private void ShowMembers(bool show)
  {
    CImage.enabled = show;
    CButton.enabled = show;
    CName.enabled = show;
    CDescription.enabled = show;
  }

  /// <summary>Initialises the card display.</summary>
  private void Initialise()
  {
    CName.text = string.Empty;
    CDescription.text = string.Empty;
    CType = CardDef.Type;
    CImage.sprite = Back;

    // The AI flag is read at spawn. AI cards lock the button and press themselves after a short
    // delay.
    if (PlayerMan.ActivePlayer.AI)
    {
      CButton.interactable = false;
      StartCoroutine(StartAIControl());
    }
  }

  /// <summary>For AI turns, decides to draw the card.</summary>
  protected virtual IEnumerator StartAIControl()
  {
    float aiThinking = 0.5f;
    yield return new WaitForSeconds(aiThinking);

    // Plays the pressed state directly instead of waiting for a click.
    CAnim.Play(AnimHashPressed);
  }

  /// <summary>Moves this card to display in the middle of the screen and scales up.</summary>
  protected virtual void MoveToDrawPoint()
  {
    MoveTarget = PlayerMan.ActivePlayer.DrawPoint;
    transform.parent = MoveTarget.transform;
  }

  /// <summary>Processes the card's effect, then waits for the player to read the definition.</summary>
  protected virtual IEnumerator Play()
  {
    // Wait for player to read card.
    float waitToReadCard = 2.0f;
    yield return new WaitForSeconds(waitToReadCard);

    Debug.Log("Processing card type: " + CType);
    float actionLength = 0.0f;
    float timeWaited = 0.0f;
    switch (CType)
    {
      case CardType.Disarm:
        actionLength = DeckMan.PlaySound(CType);

        PlayerMan.ActivePlayer.DisarmGained();
        break;

      case CardType.DiveRoll:
        actionLength = DeckMan.PlaySound(CType);
        PlayerMan.DiveRoll();
        // DiveRoll flags the next living player. Clearing the active player's own flags lets
        // NextTurn move on from them.
        PlayerMan.EndTurnImmediately();
        break;

      case CardType.Explosive:
        // Returns Disarm when a disarm was spent instead of dying, so that sound plays rather than
        // the explosion.
        CardType cardTypeActioned = PlayerMan.KillPlayer();
        actionLength = DeckMan.PlaySound(cardTypeActioned);
        break;

      case CardType.Nostradamus:
        actionLength = DeckMan.PlaySound(CType);
        // Reveals one card per player in the array, counting dead players.
        StartCoroutine(DeckMan.Preview(PlayerMan.NumPlayers));
        break;

      case CardType.Shuffle:
        actionLength = DeckMan.PlaySound(CType);
        DeckMan.Shuffle();
        break;

      case CardType.Void:
        actionLength = DeckMan.PlaySound(CType);
        break;

      default:
        Debug.Log("Error: Unhandled card type on playing card");
        break;
    }

    // Hide this card while the revealed cards are shown.
    if (CType == CardType.Nostradamus)
    {
      ShowMembers(false);
    }

    // Wait for effect to complete.
    while (timeWaited < actionLength)
    {
      yield return null;
      timeWaited += Time.deltaTime;
    }

    if (CType == CardType.Nostradamus)
    {
      // Wait for player to view the revealed cards.
      float waitForNostradamus = 4.0f;
      // The four seconds include the sound already waited. For example, a 1.5 s sound leaves 2.5 s
      // more. A sound of 4 s or longer leaves the full 4 s.
      if (waitForNostradamus > actionLength)
      {
        waitForNostradamus -= actionLength;
      }
      yield return new WaitForSeconds(waitForNostradamus);
      // The turn stays open here while the preview prompts are shown.
      PlayerMan.ActivePlayer.ShowPreviewPrompts(true);
    }
    else
    {
      // End turn.
      EndStep();
    }
  }

  /// <summary>Ends this draw step, and begins the next.</summary>
  public void EndStep()
  {
    // CheckWinner shows the winner panel itself. No further card is drawn once one player remains.
    if (PlayerMan.CheckWinner() == null)
    {
      PlayerMan.NextTurn();
      DeckMan.DrawStep();
    }
    // Destroyed in both cases. When play continues, the next card has already been spawned.
    Destroy(this.gameObject);
  }

  /// <summary>Make this card unable to be interacted with by the player.</summary>
  public void Uninteractable()
  {
    CButton.interactable = false;
    PlayerMan.ActivePlayer.ShowDrawPrompt(false);
  }
}
