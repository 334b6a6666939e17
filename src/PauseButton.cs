using UnityEngine;

/// <summary>
/// Spawns the pause menu when the button is clicked.
/// </summary>
public class PauseButton : MonoBehaviour
{
  [SerializeField]
  private GameObject PauseMenuPrefab, MainCanvas;

  /// <summary>Stops time, spawns the pause menu.</summary>
  public void TogglePause()
  {
    // Freezes scaled waits and card movement until PauseMenu sets timeScale back to 1.
    Time.timeScale = 0.0f;

    GameObject pauseMenu = Instantiate(PauseMenuPrefab) as GameObject;
    pauseMenu.transform.SetParent(MainCanvas.transform, false);
  }
}
