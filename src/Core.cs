using UnityEngine;
using Valtanix.Store;
using Valtanix.UI;
using Valtanix.Unity;

namespace Valtanix {
    /// <summary>The component that the engine calls for the first scene: it starts every module.</summary>
    public class Core : MonoBehaviour {
        #region Public Properties
        public static IMonoBehaviourHostModule MonoBehaviourHost { get; private set; }
        public static IUIModule UI { get; private set; }
        public static IStoreModule Store { get; private set; }
        #endregion

        void Awake() {
            MonoBehaviourHost = gameObject.AddComponent<MonoBehaviourHostModule>();
            Store = new StoreModule();
            Store.InitializeItems();
        }
    }
}
