/*
 * A window whose loading progress can be both read and set as a float.
 */
namespace Valtanix.UI.DefinedWindows {
    public interface ILoadingWindow : IWindow {
        #region Public Properties
        float LoadingProgress {
            get;
            set;
        }
        #endregion
    }
}
