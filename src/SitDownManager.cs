using UnityEngine;

/// <summary>
/// Counts seated players and starts the game once every seat has pressed ready.
/// </summary>
public class SitDownManager : MonoBehaviour {

	[SerializeField] Transform CanvasTransform;
	[SerializeField] BeginAnimatic BeginAnim;
	private int NumSeated = 0;
	
	// Player man
	private PlayerManager PlayerMan;
	
	// Use this for initialization
	void Awake () {
		PlayerMan = GameObject.FindWithTag("PlayerManager").GetComponent<PlayerManager>();
	}
	
	// Notification that a player has hit 'I'm Ready!'
	public void SatDown (int playerId, bool isAI)
	{
		PlayerMan.SetAI(playerId, isAI);
		// Counts presses, not distinct seats; each SitDown disables itself after one press.
		NumSeated++;
		CheckAllSeated();
	}
	
	// If all players have hit the button, start the game (unleash animator)
	private void CheckAllSeated ()
	{
		// The NumSeated > 0 check keeps the game from starting when NumPlayers is zero.
		if(NumSeated > 0 && NumSeated == PlayerMan.NumPlayers)
		{
			// Begin animator
			GameObject prefab = Instantiate(BeginAnim.gameObject) as GameObject;
			// Passing false keeps the prefab's local layout instead of its world position under
			// the canvas.
			prefab.transform.SetParent(CanvasTransform, false);
			
			// Destroy this
			Destroy(gameObject);
		}
	}
}
