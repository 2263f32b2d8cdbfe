/*
 * Sells the items of a catalogue read from the Store resource, keeping item counts, currency
 * balances and real-money unlocks in memory only. Unlocking an item adds one to its count, grants
 * its dependent items or currencies and may consume it at once; currency purchases, BillingService
 * purchases and restores all end in that unlock. State keeps real-money purchases and restores
 * from overlapping, and count and balance events fire after the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using Newtonsoft.Json;
using UnityEngine;

namespace Valtanix.Store {
    /// <summary>The catalogue of Resources/Store.json, with counts and balances kept in memory.</summary>
    public class StoreModule : IStoreModule {
        class Catalogue {
            public List<Currency> Currencies { get; set; }
            public List<StoreItem> Items { get; set; }
        }

        /// <summary>
        /// Starts empty so lookups work before a load; a failed InitializeItems keeps the catalogue
        /// already held.
        /// </summary>
        Catalogue catalogue = new() { Currencies = new(), Items = new() };
        readonly Dictionary<string, int> itemCounts = new();
        readonly Dictionary<string, long> currencyCounts = new();
        readonly HashSet<string> realMoneyItems = new();

        public event StoreItemEventDelegate ItemPurchasePopupOpened, ItemPurchaseStart, ItemPurchaseSuccess, ItemPurchaseFail, ItemConsumed, ItemCountChanged;
        public event Action RestoreStarted, RestoreSuccess, RestoreFail, StoreInitializationStarted, StoreInitializationSuccess, StoreInitializationFail;
        public event StoreCurrencyEventDelegate CurrencyCountChanged;
        public event StoreCurrencyChangedFromEventDelegate CurrencyCountChangedFrom;

        public StoreState State { get; private set; }
        /// <summary>
        /// Null when the catalogue lists no currency, and then every overload that falls back to
        /// DefaultCurrencyID throws.
        /// </summary>
        public ICurrency DefaultCurrency => catalogue.Currencies.FirstOrDefault();
        string DefaultCurrencyID => DefaultCurrency.CurrencyID;
        StoreItem Item(string itemID) => catalogue.Items.Find(i => i.ItemID == itemID);

        /// <summary>
        /// Runs synchronously and leaves counts and balances alone, so they carry over a reload.
        /// </summary>
        public void InitializeItems(Action<bool> callback = null) {
            State = StoreState.Initializing;
            StoreInitializationStarted?.Invoke();
            Catalogue loaded = null;
            try {
                loaded = JsonConvert.DeserializeObject<Catalogue>(Resources.Load<TextAsset>("Store")?.text ?? "");
            } catch (JsonException) { }
            var success = loaded != null;
            // On failure, including malformed JSON, the old catalogue stays usable while State
            // reads NotInitialized.
            catalogue = loaded ?? catalogue;
            State = success ? StoreState.Idle : StoreState.NotInitialized;
            (success ? StoreInitializationSuccess : StoreInitializationFail)?.Invoke();
            callback?.Invoke(success);
        }

        public Dictionary<string, string> GetItemParameters(string itemID) => Item(itemID)?.Parameters;

        /// <summary>
        /// Finish raises the success or fail event, then the callback, on both paths. Until
        /// BillingService answers, State stays Purchasing, so other real-money purchases and
        /// restores fail.
        /// </summary>
        public void TryItemPurchaseForRealMoney(string itemID, Action<string, bool> callback = null) {
            void Finish(bool paid) {
                (paid ? ItemPurchaseSuccess : ItemPurchaseFail)?.Invoke(itemID);
                callback?.Invoke(itemID, paid);
            }
            // An unknown ID gives null, which is not true, so it fails too; these early failures
            // raise ItemPurchaseFail without ItemPurchaseStart.
            if (Item(itemID)?.IsInapp != true || State != StoreState.Idle) {
                Finish(false);
                return;
            }
            State = StoreState.Purchasing;
            ItemPurchaseStart?.Invoke(itemID);
            ItemPurchasePopupOpened?.Invoke(itemID);
            BillingService.Purchase(itemID, paid => {
                // State is Idle again and the unlock is done before Finish, so handlers already
                // see the new count.
                State = StoreState.Idle;
                if (paid) UnlockForRealMoney(itemID);
                Finish(paid);
            });
        }

        void UnlockForRealMoney(string itemID) {
            realMoneyItems.Add(itemID);
            UnlockStoreItem(itemID);
        }

        /// <summary>
        /// itemID must be in the catalogue. Dependents are only added by count, not unlocked, so
        /// their own grants and auto-consume do not apply; in the tests hero_pack adds one
        /// hero_pack, one sword and three potions.
        /// </summary>
        public void UnlockStoreItem(string itemID) {
            var item = Item(itemID);
            AddConsumableItems(itemID, 1);
            foreach (var id in item.DependentItemIDs) {
                if (GetCurrency(id) != null) AddCurrency(id, item.GetDependentItemCount(id));
                else AddConsumableItems(id, item.GetDependentItemCount(id));
            }
            // ConsumeItem refuses non-consumables, so only consumables empty themselves: coins_100
            // goes to 1, grants 100 coins and returns to 0.
            if (item.AutoconsumeOnPurchase) ConsumeItem(itemID);
        }

        public void RestoreItems(Action<bool> callback = null) {
            if (State != StoreState.Idle) {
                RestoreFail?.Invoke();
                callback?.Invoke(false);
                return;
            }
            State = StoreState.Restoring;
            RestoreStarted?.Invoke();
            BillingService.Restore(productIDs => {
                // Only items the catalogue marks non-consumable and not yet owned are unlocked, so
                // consumable packs are never granted again and unknown IDs are skipped; this runs
                // while State still reads Restoring.
                productIDs.Where(id => Item(id)?.IsConsumable == false && !IsItemPurchased(id)).ToList().ForEach(UnlockForRealMoney);
                State = StoreState.Idle;
                RestoreSuccess?.Invoke();
                callback?.Invoke(true);
            });
        }

        public bool IsItemPurchased(string itemID) => GetItemCount(itemID) > 0;
        public bool IsItemPurchasedForRealMoney(string itemID) => realMoneyItems.Contains(itemID);
        public bool IsItemConsumable(string itemID) => Item(itemID)?.IsConsumable == true;
        public int GetItemCount(string itemID) => itemCounts.GetValueOrDefault(itemID);

        /// <summary>
        /// Fails with no event for unknown or non-consumable items or too small a count: with 3
        /// potions, consuming 2 leaves 1 and another 2 fails.
        /// </summary>
        public bool ConsumeItem(string itemID, int amountToConsume = 1) {
            if (!IsItemConsumable(itemID) || GetItemCount(itemID) < amountToConsume) return false;
            itemCounts[itemID] -= amountToConsume;
            ItemConsumed?.Invoke(itemID);
            ItemCountChanged?.Invoke(itemID);
            return true;
        }

        public void AddConsumableItems(string itemID, int count) {
            itemCounts[itemID] = GetItemCount(itemID) + count;
            ItemCountChanged?.Invoke(itemID);
        }

        /// <summary>
        /// missing is the cost of itemCount units less the balance. At or below zero null is
        /// returned; otherwise the result is the item granting the fewest units that still cover
        /// missing, the earliest on a tie, or null if none does. With hero_pack at 400 coins, a
        /// balance of 0 misses 400 and picks coins_500, and a balance of 350 misses 50 and picks
        /// coins_100.
        /// </summary>
        public string GetMinimumSufficientPackToBuyItem(string itemID, string currencyID, long itemCount = 1) {
            var missing = GetItemCurrencyCost(itemID, currencyID) * itemCount - GetCurrencyCount(currencyID);
            return missing <= 0 ? null : catalogue.Items.Where(i => i.GetDependentItemCount(currencyID) >= missing)
                .OrderBy(i => i.GetDependentItemCount(currencyID)).FirstOrDefault()?.ItemID;
        }

        #region Currency Stuff
        public bool TryItemPurchaseForCurrency(string itemID, int itemAmount = 1) => TryItemPurchaseForCurrency(itemID, DefaultCurrencyID, itemAmount);

        public bool TryItemPurchaseForCurrency(string itemID, string currencyID, int itemAmmount = 1) {
            // Raised before the check, so a failed attempt raises ItemPurchaseStart and then
            // ItemPurchaseFail.
            ItemPurchaseStart?.Invoke(itemID);
            var canPurchase = CanPurchaseForCurrency(itemID, currencyID, itemAmmount);
            if (canPurchase) {
                // The whole cost is taken once before the unlocks, so 200 coins less sword's 150
                // leaves 50; a non-consumable currency such as stars is only a threshold and is
                // not spent. Each unit is a full unlock, grants included.
                if (IsCurrencyConsumable(currencyID)) AddCurrency(currencyID, -GetItemCurrencyCost(itemID, currencyID) * itemAmmount);
                for (var i = 0; i < itemAmmount; i++) UnlockStoreItem(itemID);
            }
            (canPurchase ? ItemPurchaseSuccess : ItemPurchaseFail)?.Invoke(itemID);
            return canPurchase;
        }

        public bool IsItemAffordable(string itemID) => IsItemAffordable(itemID, DefaultCurrencyID);
        /// <summary>
        /// Checks one unit only; unlike CanPurchaseForCurrency it ignores ownership and calls a
        /// zero cost affordable.
        /// </summary>
        public bool IsItemAffordable(string itemID, string currencyID) => GetCurrencyCount(currencyID) >= GetItemCurrencyCost(itemID, currencyID);

        public bool CanPurchaseForCurrency(string itemID, string currencyID, long itemAmmount) {
            var item = Item(itemID);
            var cost = item?.GetCurrencyCost(currencyID) ?? 0;
            // A zero cost, as for an unknown item or a currency it has no price in, always fails,
            // and the short-circuit keeps item from being dereferenced; non-consumables sell only
            // at a count of zero.
            return cost > 0 && (item.IsConsumable || !IsItemPurchased(itemID)) && GetCurrencyCount(currencyID) >= cost * itemAmmount;
        }

        public bool CanPurchaseForCurrency(string itemID, string currencyID) => CanPurchaseForCurrency(itemID, currencyID, 1);
        public bool CanPurchaseForCurrency(string itemID) => CanPurchaseForCurrency(itemID, DefaultCurrencyID);

        public ICurrency GetCurrency(string currencyID) => catalogue.Currencies.Find(c => c.CurrencyID == currencyID);
        public bool IsCurrencyConsumable(string currencyID) => GetCurrency(currencyID)?.IsConsumable == true;
        public long GetCurrencyCount() => GetCurrencyCount(DefaultCurrencyID);
        public long GetCurrencyCount(string currencyID) => currencyCounts.GetValueOrDefault(currencyID);
        public void SetCurrencyCount(long count) => SetCurrencyCount(DefaultCurrencyID, count);

        /// <summary>
        /// Raises both events after storing, even when the count is unchanged; nothing checks the
        /// ID or the sign.
        /// </summary>
        public void SetCurrencyCount(string currencyID, long count) {
            var previousCount = GetCurrencyCount(currencyID);
            currencyCounts[currencyID] = count;
            CurrencyCountChanged?.Invoke(currencyID, count);
            CurrencyCountChangedFrom?.Invoke(currencyID, count, previousCount);
        }

        public void AddCurrency(long amount) => AddCurrency(DefaultCurrencyID, amount);
        public void AddCurrency(string currencyID, long amount) => SetCurrencyCount(currencyID, GetCurrencyCount(currencyID) + amount);
        public bool TryReduceCurrency(long amount) => TryReduceCurrency(DefaultCurrencyID, amount);

        public bool TryReduceCurrency(string currencyID, long amount) {
            // Exact cover suffices and leaves zero; otherwise nothing changes and no event fires.
            var covered = GetCurrencyCount(currencyID) >= amount;
            if (covered) AddCurrency(currencyID, -amount);
            return covered;
        }

        public List<string> GetAllCurrencyIDs() => catalogue.Currencies.ConvertAll(c => c.CurrencyID);
        public long GetItemCurrencyCost(string itemID) => GetItemCurrencyCost(itemID, DefaultCurrencyID);
        public long GetItemCurrencyCost(string itemID, string currencyID) => Item(itemID).GetCurrencyCost(currencyID);

        public IStoreItem GetStoreItem(string itemID) => Item(itemID);
        /// <summary>
        /// The pack goes second: true when itemID is among dependencyItemID's dependents, as sword
        /// is for hero_pack.
        /// </summary>
        public bool IsItemUnlockDependent(string itemID, string dependencyItemID) => Item(dependencyItemID)?.DependentItemIDs.Contains(itemID) == true;
        public bool IsItemDefined(string itemID) => Item(itemID) != null;

        /// <summary>
        /// Dollars apply only to in-app items with no currency given, with cents split by integer
        /// division and remainder: 199 gives 1.99, 1.99 USD or $1.99, and 5 gives 0.05. Otherwise
        /// the given or default currency prices the item: Name adds its localized name, and any
        /// other format fills its localized format with the cost.
        /// </summary>
        public string GetItemFormattedPrice(string itemID, string currencyID = null, PriceFormat format = PriceFormat.Name) {
            var item = Item(itemID);
            if (item.IsInapp && currencyID == null) {
                var dollars = $"{item.ValueInCents / 100}.{item.ValueInCents % 100:00}";
                return format == PriceFormat.Raw ? dollars : format == PriceFormat.Name ? dollars + " USD" : "$" + dollars;
            }
            var currency = GetCurrency(currencyID ?? DefaultCurrencyID);
            var cost = item.GetCurrencyCost(currency.CurrencyID);
            return format == PriceFormat.Raw ? cost.ToString() : format == PriceFormat.Name ? cost + " " + Localization.Get(currency.CurrencyNameLocaleKey)
                : string.Format(Localization.Get(currency.CurrencyPriceFormatLocaleKey), cost);
        }

        public List<string> GetAllItemIDs() => catalogue.Items.ConvertAll(i => i.ItemID);
        public List<IStoreItem> GetAllItems() => new(catalogue.Items);
        #endregion
    }
}
