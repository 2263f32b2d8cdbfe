using System;

namespace Valtanix.UI {
    // Note: This interface identifies window which can be hidden or shown by back history system
    public interface IHistoryTrigger : IWindow {
        #region Public Methods
        /// <summary>
        /// The implementer receives both continueTransitionCallback and failAction. The transition
        /// can wait on the window or be aborted.
        /// </summary>
        void ReactOnShowCall(IHistoryTrigger newTopWindow, Action continueTransitionCallback, Action failAction);
        void ReactOnHideCall(IHistoryTrigger prevTopWindow);
        #endregion
        #region Public Properties
        bool SupportsSimultaneousTransition {
            get;
        }
        bool HidesWhenNextWindowShows {
            get;
        }
        #endregion
    }
}
