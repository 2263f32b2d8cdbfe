/*
 * Maps locale keys to texts from the Locale resource, read on the first Get and then cached; a key
 * with no text comes back unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Valtanix {
    /// <summary>The texts of locale keys, read once from Resources/Locale.json.</summary>
    public static class Localization {
        static Dictionary<string, string> texts;

        public static string Get(string key) =>
            (texts ??= JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Locale")?.text ?? "") ?? new())
            .GetValueOrDefault(key, key);
    }
}
