/*
 * Sets up the Soomla store for the scene and relays its events to the interface. Awake subscribes
 * the handlers and finds the diamond counter, Start initializes the store once and starts the
 * billing service, and pause, resume and quit stop or restart that service. Balance changes
 * refresh the diamond count, completed purchases show their payload in an OK panel, and store
 * errors show a message; the remaining handlers do nothing. OnDestroy removes the handlers from
 * the static StoreEvents.
 */
using UnityEngine;
using Soomla.Store;
using System;
using System.Collections.Generic;

public class SoomlaInit : MonoBehaviour
{
  [SerializeField]
  private bool DebugClearBalancesOnStartup;

  [SerializeField]
  private GameObject OkPanelPrefab;

  [SerializeField]
  private GameObject MainCanvas;

  /// <summary>
  /// Found by tag in Awake, so an object tagged DiamondCount must exist then.
  /// </summary>
  private DiamondCount DiamondCount;

  void Awake()
  {
    // Subscribing in Awake, before Start initializes the store, lets these handlers receive events
    // raised during initialization.
    SubscribeCallbacks();

    DiamondCount = GameObject.FindWithTag(Tags.DIAMOND_COUNT).GetComponent<DiamondCount>();
  }

  void Start()
  {
    // Initialize runs only once; a later instance of this component just restarts the billing
    // service.
    if (!SoomlaStore.Initialized)
    {
      if (DebugClearBalancesOnStartup)
      {
        // Clear balances right after a successful initialization.
        StoreEvents.OnSoomlaStoreInitialized += EcStore.ClearBalances;
      }

      // Initialize comes after the ClearBalances subscription so that handler is in place when the
      // initialized event fires.
      SoomlaStore.Initialize(new EcStoreAssets());
    }

    // Now start the IAB service.

    StartIabService();
  }


  void OnApplicationQuit()
  {
    StopIabService();
  }


  void OnApplicationPause(bool paused)
  {
    // The billing service is stopped while paused and started again on resume.
    if (paused)
    {
      StopIabService();
    }
    else
    {
      StartIabService();
    }
  }


  void OnDestroy()
  {
    // StoreEvents are static, so without this the destroyed component's handlers would still be
    // called.
    UnsubCallbacks();
  }


  void StartIabService()
  {
    Debug.Log("Starting IAB service...");
    SoomlaStore.StartIabServiceInBg();
  }


  public void StopIabService()
  {
    Debug.Log("Stopping IAB service...");
    SoomlaStore.StopIabServiceInBg();
  }


  void SubscribeCallbacks()
  {
    // Subscribes to all Soomla store events.

    StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
    StoreEvents.OnBillingSupported += OnBillingSupported;
    StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
    StoreEvents.OnItemPurchased += OnItemPurchased;
    StoreEvents.OnMarketPurchase += OnMarketPurchase;
    StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
    StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
    StoreEvents.OnMarketRefund += OnMarketRefund;
    StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
    StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
    StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
  }


  void UnsubCallbacks()
  {
    StoreEvents.OnBillingNotSupported -= OnBillingNotSupported;
    StoreEvents.OnBillingSupported -= OnBillingSupported;
    StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
    StoreEvents.OnItemPurchased -= OnItemPurchased;
    StoreEvents.OnMarketPurchase -= OnMarketPurchase;
    StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
    StoreEvents.OnMarketPurchaseStarted -= OnMarketPurchaseStarted;
    StoreEvents.OnMarketRefund -= OnMarketRefund;
    StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
    StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
    StoreEvents.OnUnexpectedErrorInStore -= OnUnexpectedErrorInStore;
  }

  public void OnBillingNotSupported()
  {
  }

  public void OnBillingSupported()
  {
  }

  public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
  {
    // Arguments are unused; the counter is simply told to refresh.
    DiamondCount.RefreshCount();
  }

  public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
  {
  }

  public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
  {
    // The payload is the success message PurchasePanel passed when buying, so it is shown as is.
    Utility.SpawnOkPanel(OkPanelPrefab, payload, MainCanvas.transform);
  }

  public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
  {
  }

  public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
  {
  }

  public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
  {
  }

  public void OnMarketRefund(PurchasableVirtualItem pvi)
  {
  }

  public void OnRestoreTransactionsFinished(bool success)
  {
  }

  public void OnRestoreTransactionsStarted()
  {
  }

  public void OnUnexpectedErrorInStore(String message)
  {
    Utility.SpawnOkPanel(OkPanelPrefab, "Unexpected store error: " + message, MainCanvas.transform);
  }
}
