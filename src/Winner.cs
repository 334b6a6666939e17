using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Win screen: shows the winner and reward, then leads to an ad or the main menu.
/// </summary>
public class Winner : MonoBehaviour {

	/// <summary>
	/// Static, so the count lives across scene loads for the whole app run and resets on restart.
	/// </summary>
	private static int NumPlays = 0;

	[SerializeField] Text WinnerText;
	[SerializeField] Text RewardText;
	private Player WinningPlayer;

	[SerializeField] LevelLoader LevelLoader;
	[SerializeField] string LevelNameAds;
	[SerializeField] string LevelNameMainMenu;
	[SerializeField] int NumPlaysPerAd = 2; // Only show adds after this number of plays

	private DeckManager DeckMan;
	[SerializeField] MusicPlayer MusicPlayer;
	
	// Use this for initialization
	void Awake () {
		DeckMan = GameObject.FindGameObjectWithTag("DeckManager").GetComponent<DeckManager>();
	}

	public void SetWinner (Player player)
	{
		WinningPlayer = player;
		// WinnerText and RewardText hold format templates with {0}; formatting replaces them, so
		// SetWinner works once per loaded screen.
		WinnerText.text = string.Format(WinnerText.text, WinningPlayer.GetName());
		
		// Store fun
		int diamondsAwarded = EcStore.GiveDiamondsGameWon();
		RewardText.text = string.Format(RewardText.text, diamondsAwarded);
		
		// Let the game know it was played (for num plays/ads)
		NumPlays++;
		
		// Play win sound
		DeckMan.PlayWinSound();
		MusicPlayer.PlayRandomTrack();

		Debug.Log(WinningPlayer.GetName() + " won!");
	}
	
	public void EndGame ()
	{
		MusicPlayer.StopTrack(1); // Fade for 1s

		// No Ads owners skip the connection check and go straight to the menu.
		if(EcStore.OwnsNoAds())
		{
			Debug.Log("Player owns No Ads goods - going to main menu");
			LevelLoader.LoadLevel(LevelNameMainMenu);
		}
		else
		{
			// Check for internet, and play time, before displaying ad
			StartCoroutine(Utility.IsInternetAvailable(Utility.WEBSITE_TEST, delegate(bool available) {
				// Only show ads if game reached a certain play count
				if(available && (NumPlays % NumPlaysPerAd == 0)) 
				{
					Debug.Log("Internet found and play threshold reached - going to ad");
					LevelLoader.LoadLevel(LevelNameAds);
				}
				else if(!available)
				{
					Debug.Log("Internet not found - going to main menu");
					LevelLoader.LoadLevel(LevelNameMainMenu);
				}
				else
				{
					Debug.Log(string.Format("Play threshold not reached - {0}/{1} - going to main menu", NumPlays % NumPlaysPerAd, NumPlaysPerAd));
					LevelLoader.LoadLevel(LevelNameMainMenu);
				}
			}));
		}
	}
}
