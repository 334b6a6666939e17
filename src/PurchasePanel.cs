/*
 * Confirmation dialog for buying one store item: SetProperties picks the item and fills the
 * message, then the Yes or No button decides what happens. The dog deck is bought with diamonds at
 * once, while the diamond pack and ad removal first check internet access and then go through
 * StoreInventory. Feedback appears as OK panels, and the dialog destroys itself once a purchase
 * path finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
public class PurchasePanel : MonoBehaviour
{
  [SerializeField]
  private Text Message;
  private EcItemIndex ItemIndex;
  private MainMenu MainMenuObj;

  [TextArea]
  [SerializeField]
  private string MessageTemplate = string.Empty;

  /// <summary>
  /// Looked up afresh on every access from ItemIndex, so SetProperties must run before any use.
  /// </summary>
  private VirtualItem Item
  {
    get
    {
      return StoreInfo.GetItemByItemId(EcStoreAssets.GetItemId(ItemIndex));
    }
  }

  [SerializeField]
  private GameObject OkPanelPrefab;

  private void Awake()
  {
    MainMenuObj = GameObject.FindWithTag(Tags.MAIN_MENU_OBJ).GetComponent<MainMenu>();
  }

  public void SetProperties(EcItemIndex itemIndex)
  {
    ItemIndex = itemIndex;

    string ButtonCommand = string.Empty;

    if (ItemIndex == EcItemIndex.deck_dogs)
    {
      ButtonCommand = "This will cost " + EcStoreAssets.COST_DECK_BASIC + " diamonds";
    }
    else
    {
      ButtonCommand = "This will open a payment gateway";
    }


    // MessageTemplate slots: {0} item name, {1} cost or gateway note, {2} description.
    Message.text = string.Format(MessageTemplate, Item.Name, ButtonCommand, Item.Description);
  }

  public void ClickedYes()
  {
    if (ItemIndex == EcItemIndex.deck_dogs)
    {
      VirtualGood VG = (VirtualGood)Item;
      if (VG.CanAfford())
      {
        string message = string.Format("Purchase of {0} was successful!", VG.Name);
        VG.Buy(message);
      }
      else
      {
        MainMenuObj.OpenShop();
        // Opens the shop first so the notice can be parented to its panel.
        Utility.SpawnOkPanel(OkPanelPrefab, "Sorry but you do not have enough diamonds.", MainMenuObj.ShopPanel.transform);
      }
      Destroy(gameObject);
    }
    else if (ItemIndex == EcItemIndex.diamond_pack_1 || ItemIndex == EcItemIndex.no_ads)
    {
      // The check runs as a coroutine on this object, so the dialog is not destroyed here;
      // OnInternetChecked does that.
      StartCoroutine(Utility.IsInternetAvailable("https://www.google.com.au/", OnInternetChecked));
    }
  }

  public void ClickedNo()
  {
    Destroy(gameObject);
  }


  void OnInternetChecked(bool available)
  {
    if (available)
    {
      try
      {
        string message = string.Format("Purchase of '{0}' was successful!", Item.Name);
        StoreInventory.BuyItem(Item.ItemId, message);
      }
      catch (InsufficientFundsException ife)
      {
        // Panels go under the parent so they outlive this dialog, which is destroyed below.
        Utility.SpawnOkPanel(OkPanelPrefab, string.Format(
          "Sorry, but you have insufficient funds to buy '{0}'.", Item.Name), transform.parent);
        Debug.Log(ife.ToString());
      }
      catch (VirtualItemNotFoundException vinfe)
      {
        Utility.SpawnOkPanel(OkPanelPrefab, string.Format("Sorry, but the item '{0}' was not found.", Item.Name),
          transform.parent);
        Debug.Log(vinfe.ToString());
      }
      catch (System.Exception e)
      {
        Utility.SpawnOkPanel(OkPanelPrefab, string.Format("An unexpected error occurred processing '{0}'.",
          Item.Name), transform.parent);
        Debug.Log(e.ToString());
      }
    }
    else
    {
      Utility.SpawnOkPanel(OkPanelPrefab, "Error: Could not connect to the Internet.", transform.parent);
    }
    Destroy(gameObject);

  }
}
