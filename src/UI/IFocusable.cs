/*
 * Adds focus to a window: an IsFocused state, calls to Focus and Unfocus, and Focused and
 * Unfocused events.
 */
using System;

namespace Valtanix.UI {
    public interface IFocusable : IWindow {
        #region Events
        event Action Focused;
        event Action Unfocused;
        #endregion
        #region Public Properties
        bool IsFocused {
            get;
        }
        #endregion
        #region Public Methods
        void Focus();

        void Unfocus();
        #endregion
    }
}
