/*
 * Unloads unused assets on wake and shows the shop panel on request.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public GameObject ShopPanel;

	void Awake ()
	{
		Resources.UnloadUnusedAssets();
	}
	
	public void OpenShop ()
	{
		ShopPanel.SetActive(true);
	}
}
