/*
 * Data for one catalogue item: its price in cents, its cost in each currency, what unlocking it
 * grants and free-form parameters; lookups of absent IDs give zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace Valtanix.Store {
    public class StoreItem : IStoreItem {
        #region Public Properties
        public string ItemID { get; set; }
        public string ItemNameLocaleKey { get; set; }
        public string ItemDescriptionLocaleKey { get; set; }
        public int ValueInCents { get; set; }
        public bool IsInapp { get; set; }
        public bool IsConsumable { get; set; }
        public bool AutoconsumeOnPurchase { get; set; }
        public Dictionary<string, int> CurrencyCosts { get; set; } = new();
        /// <summary>
        /// Maps granted IDs to counts; StoreModule treats an ID as a currency when one with that ID
        /// exists, and otherwise as an item.
        /// </summary>
        public Dictionary<string, int> DependentItems { get; set; } = new();
        public Dictionary<string, string> Parameters { get; set; } = new();
        public List<string> DependentItemIDs => DependentItems.Keys.ToList();
        #endregion
        #region Methods
        public int GetCurrencyCost(string currencyID) => CurrencyCosts.GetValueOrDefault(currencyID);
        public int GetDependentItemCount(string itemId) => DependentItems.GetValueOrDefault(itemId);
        #endregion
    }
}
