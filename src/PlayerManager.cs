using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PlayerManager contains and manages the overall players.
/// </summary>
public class PlayerManager : MonoBehaviour
{
  [SerializeField]
  private Player[] Players;
  private int ActivePlayerId;

  [SerializeField]
  private Winner WinnerPanel; // Shown when a winner is determined

  /// <summary>Returns the player currently taking a turn.</summary>
  public Player ActivePlayer
  {
    get
    {
      // ActivePlayerId indexes Players.
      return Players[ActivePlayerId];
    }
  }

  /// <summary>Gets the number of players.</summary>
  public int NumPlayers
  {
    get
    {
      // Counts every player in the array, including dead ones.
      return Players != null ? Players.Length : 0;
    }
  }

  /// <summary>Makes the first player's turn begin.</summary>
  public void Begin()
  {
    if (Players.Length <= 0)
    {
      Debug.LogError("Error: No players found");
    }

    ActivePlayerId = 0;
    ActivePlayer.TurnBegan();
  }

  /// <summary>Sets the player at the given index to AI control (or not).</summary>
  public void SetAI(int playerIndex, bool isAI)
  {
    if (playerIndex < Players.Length)
    {
      Player player = Players[playerIndex];
      player.SetAI(isAI);

      Debug.Log("Set playerIndex " + playerIndex + " to AI state = " + isAI);
    }
    else
    {
      Debug.LogError("Error: Invalid playerIndex - " + playerIndex);
    }
  }

  /// <summary>Gets the next player Id not dead.</summary>
  /// <returns>The Id of the next alive player along.</returns>
  private int NextAlivePlayerId()
  {
    // Wraps around. With 4 players and player 3 active, the search starts at 0. At least one
    // player must be alive, or the search never ends. If the active player is the only one alive,
    // it returns itself.
    int nextPlayer = ActivePlayerId + 1;
    if (nextPlayer >= Players.Length)
    {
      nextPlayer = 0;
    }
    while (!Players[nextPlayer].Alive)
    {
      nextPlayer++;
      if (nextPlayer >= Players.Length)
      {
        nextPlayer = 0;
      }
    }
    return nextPlayer;
  }

  /// <summary>Triggers the dive roll action to the next player.</summary>
  public void DiveRoll()
  {
    // Flags the next living player rather than the active one. NextTurn gives that player two
    // turns in a row.
    Players[NextAlivePlayerId()].DiveRollActive = true;
  }

  /// <summary>Processes prompts for the next turn, and updates the player's turn.</summary>
  public void NextTurn()
  {
    // If dive rolled, skip over.
    if (ActivePlayer.DiveRollActive ||
        ActivePlayer.NostradamusActive)
    {
      // A flagged living player keeps the turn with the flags cleared and draws again. A flagged
      // dead player is passed over.
      if (ActivePlayer.Alive)
      {
        ActivePlayer.DiveRollActive = false;
        ActivePlayer.NostradamusActive = false;
      }
      else
      {
        ActivePlayer.TurnEnded();
        ActivePlayerId = NextAlivePlayerId();
      }
    }
    else
    {
      ActivePlayer.TurnEnded();
      ActivePlayerId = NextAlivePlayerId();
    }

    // Runs even when the player stays active, so the draw prompt appears again.
    ActivePlayer.TurnBegan();
  }

  /// <summary>Clears the active player's dive roll and Nostradamus states.</summary>
  public void EndTurnImmediately()
  {
    ActivePlayer.EndTurnImmediately();
  }

  /// <summary>Kills the active player.</summary>
  /// <returns>The card type actioned.</returns>
  public CardType KillPlayer()
  {
    return ActivePlayer.Kill();
  }

  /// <summary>Gets all players alive.</summary>
  /// <returns>A list of alive players.</returns>
  private List<Player> GetPlayersAlive()
  {
    List<Player> playersAlive = new List<Player>();
    foreach (Player player in Players)
    {
      if (player.Alive)
      {
        playersAlive.Add(player);
      }
    }

    Debug.Log("Live players: " + string.Join(", ", System.Array.ConvertAll<Player, string>(playersAlive.ToArray(), x => x.name)));
    return playersAlive;
  }

  /// <summary>Checks for the winner. If there is one, turn them green and show the Winner panel.</summary>
  public Player CheckWinner()
  {
    Player winner = null;
    List<Player> playersAlive = GetPlayersAlive();
    // A winner exists only when exactly one player is alive. Otherwise this returns null.
    if (playersAlive.Count == 1)
    {
      winner = playersAlive[0];
      winner.Win();
      WinnerPanel.gameObject.SetActive(true);
      WinnerPanel.SetWinner(winner);
    }
    return winner;
  }
}
