/*
 * Data for one currency, deserialized from the store catalogue; it holds no logic.
 */
namespace Valtanix.Store {
    public class Currency : ICurrency {
        public string CurrencyID { get; set; }
        public string CurrencyNameLocaleKey { get; set; }
        public string CurrencyPriceFormatLocaleKey { get; set; }
        public bool IsConsumable { get; set; }
    }
}
