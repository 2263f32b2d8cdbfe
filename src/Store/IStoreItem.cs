/*
 * Contract for a store item: its ID, locale keys, a real-money value in cents, purchase flags, and
 * lookups of its cost per currency and of its dependent items.
 */
using System.Collections.Generic;

namespace Valtanix.Store {
    public interface IStoreItem {
        #region Public Properties
        string ItemID {
            get;
        }
        string ItemNameLocaleKey {
            get;
        }
        string ItemDescriptionLocaleKey {
            get;
        }
        /// <summary>
        /// Whole cents, so a price of 4.99 is held as 499.
        /// </summary>
        int ValueInCents {
            get;
        }
        bool IsInapp {
            get;
        }
        bool IsConsumable {
            get;
        }
        bool AutoconsumeOnPurchase {
            get;
        }
        List<string> DependentItemIDs {
            get;
        }
        #endregion
        #region Methods
        int GetCurrencyCost(string currencyID);
        int GetDependentItemCount(string itemId);
        #endregion
    }
}
