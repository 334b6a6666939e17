// Stand-in for the Soomla store library, written from the game's calls: the catalogue, balances
// kept in PlayerPrefs, purchases with virtual items, and market purchases through a billing
// stand-in that answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
  /// <summary>The catalogue a game hands to the store.</summary>
  public interface IStoreAssets
  {
    /// <summary>The catalogue's version.</summary>
    int GetVersion();

    /// <summary>The currencies.</summary>
    VirtualCurrency[] GetCurrencies();

    /// <summary>The goods.</summary>
    VirtualGood[] GetGoods();

    /// <summary>The currency packs.</summary>
    VirtualCurrencyPack[] GetCurrencyPacks();

    /// <summary>The categories.</summary>
    VirtualCategory[] GetCategories();
  }

  /// <summary>Anything the store keeps a balance of.</summary>
  public abstract class VirtualItem
  {
    /// <summary>Shown to the player.</summary>
    public string Name, Description;

    /// <summary>The id the store knows it by.</summary>
    public string ItemId;

    /// <summary>Describes an item.</summary>
    protected VirtualItem(string name, string description, string itemId)
    {
      Name = name;
      Description = description;
      ItemId = itemId;
    }

    internal int Balance
    {
      get { return int.TryParse(PlayerPrefs.GetString("balance." + ItemId), out int balance) ? balance : 0; }
    }

    /// <summary>Sets the balance.</summary>
    public virtual void ResetBalance(int balance)
    {
      PlayerPrefs.SetString("balance." + ItemId, balance.ToString());
    }

    internal virtual void Give(int amount)
    {
      ResetBalance(Balance + amount);
    }
  }

  /// <summary>Money inside the game.</summary>
  public class VirtualCurrency : VirtualItem
  {
    /// <summary>Describes a currency.</summary>
    public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
    {
    }

    /// <summary>Sets the balance and tells of the change.</summary>
    public override void ResetBalance(int balance)
    {
      int added = balance - Balance;
      base.ResetBalance(balance);
      StoreEvents.OnCurrencyBalanceChanged(this, balance, added);
    }
  }

  /// <summary>An item that can be bought.</summary>
  public abstract class PurchasableVirtualItem : VirtualItem
  {
    private readonly PurchaseType Purchase;

    /// <summary>Describes an item and how it is paid for.</summary>
    protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
      : base(name, description, itemId)
    {
      Purchase = purchaseType;
    }

    /// <summary>Whether the balance covers the price; the market is always asked.</summary>
    public bool CanAfford()
    {
      return Purchase.CanAfford();
    }

    /// <summary>Buys one; the payload comes back with OnItemPurchased.</summary>
    public void Buy(string payload)
    {
      Purchase.Buy(this, payload);
    }
  }

  /// <summary>An amount of a currency sold at once.</summary>
  public class VirtualCurrencyPack : PurchasableVirtualItem
  {
    private readonly int Amount;
    private readonly string CurrencyItemId;

    /// <summary>Describes a pack.</summary>
    public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
      string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
    {
      Amount = currencyAmount;
      CurrencyItemId = currencyItemId;
    }

    internal override void Give(int amount)
    {
      StoreInfo.GetItemByItemId(CurrencyItemId).Give(Amount * amount);
    }
  }

  /// <summary>A good.</summary>
  public abstract class VirtualGood : PurchasableVirtualItem
  {
    /// <summary>Describes a good.</summary>
    protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
      : base(name, description, itemId, purchaseType)
    {
    }
  }

  /// <summary>A good kept for good.</summary>
  public class LifetimeVG : VirtualGood
  {
    /// <summary>Describes a good.</summary>
    public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
      : base(name, description, itemId, purchaseType)
    {
    }
  }

  /// <summary>A good used up when used.</summary>
  public class SingleUseVG : VirtualGood
  {
    /// <summary>Describes a good.</summary>
    public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
      : base(name, description, itemId, purchaseType)
    {
    }
  }

  /// <summary>A named group of goods.</summary>
  public class VirtualCategory
  {
    /// <summary>Describes a category.</summary>
    public VirtualCategory(string name, List<string> goodsItemIds)
    {
    }
  }

  /// <summary>How an item is paid for.</summary>
  public abstract class PurchaseType
  {
    internal abstract bool CanAfford();

    internal abstract void Buy(PurchasableVirtualItem item, string payload);
  }

  /// <summary>Paid with money through the market's billing.</summary>
  public class PurchaseWithMarket : PurchaseType
  {
    /// <summary>Names the market product and its price.</summary>
    public PurchaseWithMarket(string productId, double price)
    {
    }

    internal override bool CanAfford()
    {
      return true;
    }

    internal override void Buy(PurchasableVirtualItem item, string payload)
    {
      StoreEvents.OnMarketPurchaseStarted(item);
      if (!Billing.Running)
      {
        StoreEvents.OnUnexpectedErrorInStore("the billing service is not running");
      }
      else if (!Billing.Pays)
      {
        StoreEvents.OnMarketPurchaseCancelled(item);
      }
      else
      {
        StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string>());
        item.Give(1);
        StoreEvents.OnItemPurchased(item, payload);
      }
    }
  }

  /// <summary>Paid with an amount of another item, such as a currency.</summary>
  public class PurchaseWithVirtualItem : PurchaseType
  {
    private readonly string TargetItemId;
    private readonly int Amount;

    /// <summary>Names the item paid with and the price.</summary>
    public PurchaseWithVirtualItem(string targetItemId, int amount)
    {
      TargetItemId = targetItemId;
      Amount = amount;
    }

    internal override bool CanAfford()
    {
      return StoreInfo.GetItemByItemId(TargetItemId).Balance >= Amount;
    }

    internal override void Buy(PurchasableVirtualItem item, string payload)
    {
      if (!CanAfford())
      {
        throw new InsufficientFundsException(TargetItemId);
      }
      StoreEvents.OnItemPurchaseStarted(item);
      VirtualItem target = StoreInfo.GetItemByItemId(TargetItemId);
      target.ResetBalance(target.Balance - Amount);
      item.Give(1);
      StoreEvents.OnItemPurchased(item, payload);
    }
  }

  /// <summary>Stand-in for the phone's billing service: it answers unpaid.</summary>
  public static class Billing
  {
    internal static bool Running;

    /// <summary>Whether the market takes payment; only a test's own call sets it.</summary>
    public static bool Pays { get; set; }
  }

  /// <summary>Thrown when the balance does not cover a price.</summary>
  public class InsufficientFundsException : Exception
  {
    /// <summary>Names the item that is short.</summary>
    public InsufficientFundsException(string itemId) : base("Not enough " + itemId)
    {
    }
  }

  /// <summary>Thrown for an item id that is not in the catalogue.</summary>
  public class VirtualItemNotFoundException : Exception
  {
    /// <summary>Names the missing id.</summary>
    public VirtualItemNotFoundException(string itemId) : base("No item with id " + itemId)
    {
    }
  }

  /// <summary>The store's start and its billing service.</summary>
  public static class SoomlaStore
  {
    /// <summary>Whether the catalogue is loaded.</summary>
    public static bool Initialized { get; private set; }

    /// <summary>Loads the catalogue.</summary>
    public static void Initialize(IStoreAssets assets)
    {
      StoreInfo.Load(assets);
      Initialized = true;
      StoreEvents.OnSoomlaStoreInitialized();
    }

    /// <summary>Starts the billing service.</summary>
    public static void StartIabServiceInBg()
    {
      Billing.Running = true;
    }

    /// <summary>Stops the billing service.</summary>
    public static void StopIabServiceInBg()
    {
      Billing.Running = false;
    }
  }

  /// <summary>The catalogue.</summary>
  public static class StoreInfo
  {
    private static VirtualItem[] Items = new VirtualItem[0];

    /// <summary>The goods.</summary>
    public static List<VirtualGood> Goods { get; private set; } = new List<VirtualGood>();

    /// <summary>The currencies.</summary>
    public static List<VirtualCurrency> Currencies { get; private set; } = new List<VirtualCurrency>();

    /// <summary>The item with the id, from currencies, goods and packs.</summary>
    public static VirtualItem GetItemByItemId(string itemId)
    {
      return Items.FirstOrDefault(item => item.ItemId == itemId) ?? throw new VirtualItemNotFoundException(itemId);
    }

    internal static void Load(IStoreAssets assets)
    {
      Goods = assets.GetGoods().ToList();
      Currencies = assets.GetCurrencies().ToList();
      Items = Currencies.Concat<VirtualItem>(Goods).Concat(assets.GetCurrencyPacks()).ToArray();
    }
  }

  /// <summary>Balances by item id.</summary>
  public static class StoreInventory
  {
    /// <summary>The item's balance.</summary>
    public static int GetItemBalance(string itemId)
    {
      return StoreInfo.GetItemByItemId(itemId).Balance;
    }

    /// <summary>Adds to the item's balance.</summary>
    public static void GiveItem(string itemId, int amount)
    {
      StoreInfo.GetItemByItemId(itemId).Give(amount);
    }

    /// <summary>Buys one of the item.</summary>
    public static void BuyItem(string itemId, string payload)
    {
      ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).Buy(payload);
    }
  }

  /// <summary>What the store tells the game.</summary>
  public static class StoreEvents
  {
    /// <summary>The catalogue is loaded.</summary>
    public static Action OnSoomlaStoreInitialized = delegate { };
    /// <summary>Billing can't be used on this device.</summary>
    public static Action OnBillingNotSupported = delegate { };
    /// <summary>Billing can be used.</summary>
    public static Action OnBillingSupported = delegate { };
    /// <summary>A currency's balance changed: the currency, the balance and the amount added.</summary>
    public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
    /// <summary>A purchase with a virtual item begins.</summary>
    public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
    /// <summary>An item was bought, with the purchase's payload.</summary>
    public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
    /// <summary>The market took payment.</summary>
    public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
    /// <summary>The market purchase ended unpaid.</summary>
    public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
    /// <summary>A market purchase begins.</summary>
    public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
    /// <summary>The market refunded a purchase.</summary>
    public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
    /// <summary>Restoring purchases ended.</summary>
    public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    /// <summary>Restoring purchases began.</summary>
    public static Action OnRestoreTransactionsStarted = delegate { };
    /// <summary>The store failed, with the reason.</summary>
    public static Action<string> OnUnexpectedErrorInStore = delegate { };
  }
}
