using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displayed during ad load.
/// </summary>
public class LoadingMessage : MonoBehaviour
{
  [SerializeField]
  private Text PleaseWaitText;

  private void Awake()
  {
    // The scene text is a format string whose {0} receives the diamonds earned per ad.
    PleaseWaitText.text = string.Format(PleaseWaitText.text, EcStore.DIAMONDS_PER_AD);
  }
}
