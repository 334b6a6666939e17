using UnityEngine;

/// <summary>
/// Returns the game to the MainMenu scene.
/// </summary>
public class PauseMenu : MonoBehaviour
{
  [SerializeField]
  private string MainMenuLevelName;

  /// <summary>Go to the main menu scene.</summary>
  public void ClickedYes()
  {
    // timeScale carries across scene loads, so it must be restored before loading or the menu
    // starts frozen.
    Time.timeScale = 1.0f;
    Application.LoadLevel(MainMenuLevelName);
  }

  /// <summary>Unpauses the game and closes the pause menu</summary>
  public void ClickedNo()
  {
    Time.timeScale = 1.0f;
    Destroy(this.gameObject);
  }
}
