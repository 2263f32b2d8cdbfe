/*
 * Contract shared by UI elements: read-only flags for visibility, transitions and enabled state,
 * events around showing, hiding, enabling and disabling, and the calls that drive these changes.
 */
using System;
using UnityEngine;

namespace Valtanix.UI {
    public interface IUIElement {
        #region Events
        event Action Shown;
        event Action Hidden;
        event Action Enabled;
        event Action Disabled;
        event Action WillShow;
        event Action WillHide;
        #endregion
        #region Public Properties
        bool IsEnabled {
            get;
        }
        bool IsDisabled {
            get;
        }
        bool IsShowing {
            get;
        }
        bool IsHiding {
            get;
        }
        bool IsVisible {
            get;
        }
        bool IsHidden {
            get;
        }
        bool IsInTransition {
            get;
        }
        /// <summary>
        /// The queue flags let an element report that it is waiting in a show or hide queue, which
        /// is tracked apart from IsShowing and IsHiding.
        /// </summary>
        bool IsRegisteredInShowQueue {
            get;
        }
        bool IsRegisteredInHideQueue {
            get;
        }
        int HierarchyPower {
            get;
        }
        #endregion
        #region Methods

        #region Show
        /// <summary>
        /// Showing and hiding each come in four forms: with or without a transition, and with or
        /// without success and fail callbacks, so a caller can continue its work based on the
        /// outcome.
        /// </summary>
        void Show();

        void Show(Action successCallback, Action failCallback);

        void ShowWithoutTransition();

        void ShowWithoutTransition(Action successCallback, Action failCallback);
        #endregion
        #region Hide
        void Hide();

        void Hide(Action successCallback, Action failCallback);

        void HideWithoutTransition();

        void HideWithoutTransition(Action successCallback, Action failCallback);
        #endregion
        #region Enable/Disable
        void Enable();

        void Disable();
        #endregion

        #endregion
    }
}
