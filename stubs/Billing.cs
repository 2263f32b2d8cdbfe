// Stand-in for the app store's billing service: it answers unpaid.
using System;
using System.Collections.Generic;

namespace Billing {
    public static class BillingService {
        public static bool Paid;
        static List<string> products = new();

        public static void Purchase(string productID, Action<bool> callback) {
            if (Paid) products.Add(productID);
            callback(Paid);
        }

        public static void Restore(Action<List<string>> callback) => callback(products);
    }
}
