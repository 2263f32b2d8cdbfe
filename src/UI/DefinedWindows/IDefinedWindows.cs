/*
 * Exposes a fixed set of windows: a loading window, a message dialog, and an activity window typed
 * only as IWindow.
 */
namespace Valtanix.UI.DefinedWindows {
    public interface IDefinedWindows {
        #region Public Properties
        ILoadingWindow LoadingWindow {
            get;
        }

        IMessageDialog MessageDialog {
            get;
        }

        IWindow ActivityWindow {
            get;
        }
        #endregion
    }
}
