namespace Valtanix.UI {
    // Note: Both, windows and other objects may implement this interface
    public interface IBackRequestHandler {
        #region Public Methods
        /// <summary>
        /// Returns nothing, so the caller is not told whether the back request was handled.
        /// </summary>
        void ProcessBackRequest();
        #endregion
    }
}
