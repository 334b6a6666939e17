/*
 * Shows a message given to SetProperties and destroys its own object when OK is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OkPanel : MonoBehaviour {
	
	[SerializeField] Text Message;
	
	// Set properties method
	public void SetProperties (string message) {
		Message.text = message;
	}

	// Click event
	public void ClickedOk ()
	{
		Destroy(gameObject);
	}
}
