/*
 * Contract for a store currency: its ID, locale keys for its name and price format, and whether it
 * is consumable.
 */
namespace Valtanix.Store {
    public interface ICurrency {
        #region Public Properties
        string CurrencyID {
            get;
        }
        string CurrencyNameLocaleKey {
            get;
        }
        string CurrencyPriceFormatLocaleKey {
            get;
        }
        bool IsConsumable {
            get;
        }
        #endregion
    }
}
