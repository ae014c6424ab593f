// Stand-in for the Soomla store SDK (namespace Soomla.Store), a store over the app store's billing.
// Not Soomla: the game's assets, the balance of each item (kept in PlayerPrefs), and purchases.
// The app store's billing is not rebuilt: a purchase on the market is answered unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;
        public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
    }

    public class VirtualItem
    {
        public string Name, Description, ItemId;
        public PurchaseType PurchaseType;
        public VirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name; Description = description; ItemId = itemId; PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId, null) { }
    }

    public class VirtualCurrencyPack : VirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }

    public class VirtualGood : VirtualItem
    {
        public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;
        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    public static class StoreEvents
    {
        public static event Action OnSoomlaStoreInitialized;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        internal static void SoomlaStoreInitialized() => OnSoomlaStoreInitialized?.Invoke();
        internal static void CurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) => OnCurrencyBalanceChanged?.Invoke(currency, balance, amountAdded);
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        public static void Initialize(IStoreAssets assets)
        {
            foreach (var item in assets.GetCurrencies().Concat<VirtualItem>(assets.GetGoods()).Concat(assets.GetCurrencyPacks()))
                items[item.ItemId] = item;
            StoreEvents.SoomlaStoreInitialized();
        }
    }

    // The app store's billing: it answers unpaid. Only a test's own call may set it to answer paid.
    internal static class Market
    {
        internal static bool answersPaid;
        internal static bool Buy(PurchaseWithMarket purchase) => answersPaid;
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt("soomla.balance." + itemId);

        public static void GiveItem(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            PlayerPrefs.SetInt("soomla.balance." + itemId, balance);
            if (SoomlaStore.items.TryGetValue(itemId, out var item) && item is VirtualCurrency currency)
                StoreEvents.CurrencyBalanceChanged(currency, balance, amount);
        }

        // Takes the price from the paying item's balance, or asks the market; with too little balance nothing changes.
        public static void BuyItem(string itemId)
        {
            // An unknown id throws KeyNotFoundException here, where Soomla throws its
            // VirtualItemNotFoundException.
            VirtualItem item = SoomlaStore.items[itemId];
            if (item.PurchaseType is PurchaseWithVirtualItem price)
            {
                // Too small a balance returns silently here, where Soomla throws
                // InsufficientFundsException.
                if (GetItemBalance(price.TargetItemId) < price.Amount) return;
                GiveItem(price.TargetItemId, -price.Amount);
            }
            else if (!Market.Buy((PurchaseWithMarket)item.PurchaseType)) return;
            if (item is VirtualCurrencyPack pack) GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            else GiveItem(itemId, 1);
        }
    }
}
