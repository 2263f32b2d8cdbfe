/*
 * Declares the store module: item and currency definitions, real-money purchases and restores with
 * completion callbacks, currency purchases that return success directly, consumable item counts,
 * and events for each of these steps. Most lookups use string item and currency IDs. Overloads
 * without a currency ID leave the choice of currency to the implementation, and DefaultCurrency is
 * the one currency the interface exposes without an ID. Currency counts and costs here are long,
 * while IStoreItem reports per-currency costs as int.
 */
using System.Collections.Generic;
using System;

namespace Valtanix.Store {
    public delegate void StoreItemEventDelegate(string itemID);
    public delegate void StoreItemCurrencyEventDelegate(string itemID, string currencyID);
    public delegate void StoreCurrencyEventDelegate(string currencyID, long count);
    /// <summary>
    /// Carries the currency's new count and also previousCount, so a subscriber that sees a count
    /// of 150 and a previousCount of 100 can work out a change of 50.
    /// </summary>
    public delegate void StoreCurrencyChangedFromEventDelegate(string currencyID, long count, long previousCount);

    /// <summary>
    /// Selects how GetItemFormattedPrice renders a price; Name is the default there.
    /// </summary>
    public enum PriceFormat {
        Raw,
        Name,
        Symbol
    }

    /// <summary>
    /// Phase reported by State; the interface itself does not fix the order in which these states
    /// follow one another.
    /// </summary>
    public enum StoreState {
        NotInitialized,
        Initializing,
        Idle,
        Restoring,
        Purchasing
    }

    public interface IStoreModule : IAsyncCoreModule {
        StoreState State {
            get;
        }
        ICurrency DefaultCurrency {
            get;
        }

        void InitializeItems(Action<bool> callback = null);

        Dictionary<string, string> GetItemParameters(string itemID);

        /// <summary>
        /// A real-money purchase reports its result through a callback taking a string and a bool,
        /// while the currency purchases below return their bool at once.
        /// </summary>
        void TryItemPurchaseForRealMoney(string itemID, Action<string, bool> callback = null);
        void UnlockStoreItem(string itemID);
        void RestoreItems(Action<bool> callback = null);

        bool IsItemPurchased(string itemID);
        bool IsItemPurchasedForRealMoney(string itemID);
        bool IsItemConsumable(string itemID);
        int GetItemCount(string itemID);

        bool ConsumeItem(string itemID, int amountToConsume = 1);
        void AddConsumableItems(string itemID, int count);

        string GetMinimumSufficientPackToBuyItem(string itemID, string currencyID, long itemCount = 1);

        #region Currency Stuff
        bool TryItemPurchaseForCurrency(string itemID, int itemAmount = 1);
        bool TryItemPurchaseForCurrency(string itemID, string currencyID, int itemAmmount = 1);

        bool IsItemAffordable(string itemID);
        bool IsItemAffordable(string itemID, string currencyID);
        bool CanPurchaseForCurrency(string itemID, string currencyID, long itemAmmount);
        bool CanPurchaseForCurrency(string itemID, string currencyID);
        bool CanPurchaseForCurrency(string itemID);

        ICurrency GetCurrency(string currencyID);
        bool IsCurrencyConsumable(string currencyID);
        long GetCurrencyCount();
        long GetCurrencyCount(string currencyID);
        void SetCurrencyCount(long count);
        void SetCurrencyCount(string currencyID, long count);
        void AddCurrency(long amount);
        void AddCurrency(string currencyID, long amount);
        bool TryReduceCurrency(long amount);
        bool TryReduceCurrency(string currencyID, long amount);

        List<string> GetAllCurrencyIDs();
        long GetItemCurrencyCost(string itemID);
        long GetItemCurrencyCost(string itemID, string currencyID);

        IStoreItem GetStoreItem(string itemID);
        bool IsItemUnlockDependent(string itemID, string dependencyItemID);
        bool IsItemDefined(string itemID);
        /// <summary>
        /// Both currencyID and format are optional; when no currency is given, the implementation
        /// chooses it.
        /// </summary>
        string GetItemFormattedPrice(string itemID, string currencyID = null, PriceFormat format = PriceFormat.Name);

        List<string> GetAllItemIDs();
        List<IStoreItem> GetAllItems();

        event StoreItemEventDelegate ItemPurchasePopupOpened;
        event StoreItemEventDelegate ItemPurchaseStart;
        event StoreItemEventDelegate ItemPurchaseSuccess;
        event StoreItemEventDelegate ItemPurchaseFail;
        event Action RestoreStarted;
        event Action RestoreSuccess;
        event Action RestoreFail;
        event StoreItemEventDelegate ItemConsumed;
        event StoreItemEventDelegate ItemCountChanged;
        event StoreCurrencyEventDelegate CurrencyCountChanged;
        event StoreCurrencyChangedFromEventDelegate CurrencyCountChangedFrom;
        event Action StoreInitializationStarted;
        event Action StoreInitializationSuccess;
        event Action StoreInitializationFail;
        #endregion
    }
}
