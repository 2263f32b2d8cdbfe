/*
 * On Awake, adds the host and UI modules to this object and builds the store, which loads its
 * catalogue at once. All three are published through static properties that each new Core
 * overwrites.
 */
using UnityEngine;
using Valtanix.Store;
using Valtanix.UI;
using Valtanix.Unity;

namespace Valtanix {
    /// <summary>The start: the engine calls it for the first scene.</summary>
    public class Core : MonoBehaviour {
        public static IMonoBehaviourHostModule MonoBehaviourHost { get; private set; }
        public static IUIModule UI { get; private set; }
        public static IStoreModule Store { get; private set; }

        void Awake() {
            MonoBehaviourHost = gameObject.AddComponent<MonoBehaviourHostModule>();
            UI = gameObject.AddComponent<UIModule>();
            Store = new StoreModule();
            Store.InitializeItems();
        }
    }
}
