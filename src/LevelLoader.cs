using System.Collections;
using UnityEngine;

/// <summary>
/// Takes in a level name, plays fade/animations, and loads.
/// </summary>
public class LevelLoader : MonoBehaviour
{
  [SerializeField]
  private ScreenFade ScreenFader;

  /// <summary>Begins the coroutine to load.</summary>
  /// <param name="levelName">The name of the level to load.</param>
  public void LoadLevel(string levelName)
  {
    StartCoroutine(LoadLevelRoutine(levelName));
  }

  /// <summary>Performs the fade and loads the level.</summary>
  /// <param name="levelName">The name of the level to load.</param>
  private IEnumerator LoadLevelRoutine(string levelName)
  {
    // A null or empty name does nothing: no fade and no load.
    if (!string.IsNullOrEmpty(levelName))
    {
      ScreenFader.FadeOut();
      // A scaled-time wait, so the load stalls while timeScale is 0.
      yield return new WaitForSeconds(ScreenFader.FadeTime);

      Application.LoadLevel(levelName);
    }
  }
}
