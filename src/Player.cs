using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player is the in-game representation of a person playing the game.
/// </summary>
public class Player : MonoBehaviour
{
  /// <summary>
  /// Starts true in Awake, and in this class only Kill sets it false.
  /// </summary>
  public bool Alive { get; private set; }
  public bool AI { get; private set; }
  [SerializeField]
  private int Id = 1;

  [SerializeField]
  private Text DisplayName,
      DisplayShadow; // For legibility.
  [SerializeField]
  private Image Portrait; // To show red if dead, green if winner
  [SerializeField]
  private Text DrawPrompt; // A visual prompt to show on this player's turn
  public RectTransform DrawPoint; // Where this player's card will appear and move to
  public RectTransform[] PreviewPoints; // Where this player's preview cards will appear and move to
  [SerializeField]
  private PreviewPrompts PreviewPrompts;
  [SerializeField]
  private Image DisarmStack;
  [SerializeField]
  private Text DisarmCount;
  /// <summary>
  /// Kill spends one of these instead of killing the player.
  /// </summary>
  private int NumDisarmCards;

  /// <summary>
  /// A flagged player gets an extra turn: NextTurn clears the flag and keeps them active instead of
  /// moving on.
  /// </summary>
  public bool DiveRollActive;
  public bool NostradamusActive;

  private void Awake()
  {
    Alive = true;
  }

  /// <summary>Increment the number of disarm cards available, and refresh the display.</summary>
  public void DisarmGained()
  {
    NumDisarmCards++;
    DisarmRefresh();

    Debug.Log(GetName() + " gained a disarm card");
  }

  /// <summary>Use a disarm card, and refresh the display.</summary>
  public void DisarmUsed()
  {
    // Kill calls this only when the count is above zero.
    NumDisarmCards--;
    DisarmRefresh();

    Debug.Log(GetName() + " used a disarm card");
  }

  /// <summary>Updates the number of disarm cards displayed.</summary>
  public void DisarmRefresh()
  {
    DisarmCount.text = NumDisarmCards.ToString();
    if (NumDisarmCards > 0)
    {
      DisarmStack.gameObject.SetActive(true);
    }
    else
    {
      DisarmStack.gameObject.SetActive(false);
    }
  }

  public void EndTurnImmediately()
  {
    DiveRollActive = false;
    NostradamusActive = false;
  }

  /// <summary>Returns the name of the player.</summary>
  /// <returns>The player's name.</returns>
  public string GetName()
  {
    // Gives names such as "AI 2" or "Player 2". Id is the serialized field, not the player's
    // position in the array.
    return (AI ? "AI " : "Player ") + Id;
  }

  /// <summary>Sets whether or not this player uses AI. Updates the display name.</summary>
  /// <param name="isAI">Set to false if a human player, true if AI.</param>
  public void SetAI(bool isAI)
  {
    AI = isAI;
    // Update name.
    DisplayName.text = GetName();
    DisplayShadow.text = GetName();
  }
  
  /// <summary>Disables this player if they have no disarm bonuses remaining. Otherwise, disarm.</summary>
  /// <returns>The card type actioned.</returns>
  public CardType Kill()
  {
    // Use a disarm bonus if possible.
    CardType cardType = CardType.Explosive;
    // The returned type picks the sound the drawing card plays.
    if (NumDisarmCards > 0)
    {
      DisarmUsed();
      cardType = CardType.Disarm;
    }
    else
    {
      // Kill them.
      Alive = false;
      Portrait.color = Color.red;
      cardType = CardType.Explosive;

      Debug.Log(GetName() + " died");
    }
    return cardType;
  }

  /// <summary>Turns the player portrait green.</summary>
  public void Win()
  {
    Portrait.color = Color.green;
  }

  /// <summary>Shows or hides the draw reminder prompt.</summary>
  /// <param name="enable">True to show, false to hide.</param>
  public void ShowDrawPrompt(bool enable)
  {
    DrawPrompt.gameObject.SetActive(enable);
    Debug.Log("SetActive(" + enable + ") on draw prompt for player " + Id);
  }

  /// <summary>Shows or hides the preview prompts.</summary>
  /// <param name="enable">True to enable, false to disable.</param>
  public void ShowPreviewPrompts(bool enable)
  {
    PreviewPrompts.ShowMembers(enable, AI);
  }

  /// <summary>Shows the player as yellow and their draw prompt.</summary>
  public void TurnBegan()
  {
    Debug.Log(this.name + "'s turn");
    Portrait.color = Color.yellow;
    ShowDrawPrompt(true);
  }

  /// <summary>Shows the player's portrait as white again if they're alive.</summary>
  public void TurnEnded()
  {
    // Dead players keep their red portrait.
    if (Alive)
    {
      Portrait.color = Color.white;
    }
  }
}
