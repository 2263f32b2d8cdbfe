/*
 * Contract for a message dialog that reports button presses as an int, either through the
 * ButtonPressed event or through a callback passed to a single Show call.
 */
using System;

namespace Valtanix.UI.DefinedWindows {
    /// <summary>
    /// Repeats the state flags of IUIElement without inheriting from it, so a dialog cannot be
    /// passed where an IWindow or IUIElement is expected.
    /// </summary>
    public interface IMessageDialog {
        #region Events
        event Action<int> ButtonPressed;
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
        bool IsRegisteredInShowQueue {
            get;
        }
        bool IsRegisteredInHideQueue {
            get;
        }
        #endregion

        #region Methods
        /// <summary>
        /// poolSize is a uint, so a negative pool size cannot be passed.
        /// </summary>
        void Initialize(string messageDialogWindowPrefabPath, uint poolSize);
        void Show(string title, string text, string[] buttons);
        void Show(string title, string text, string[] buttons, Action<int> dialogPressCallback);
        void Show(MessageDialogContent content);
        void Show(MessageDialogContent content, Action<int> dialogPressCallback);
        void Hide();
        #endregion
    }
}
