/*
 * A Window that also carries a LoadingProgress value that callers set and read.
 */
namespace Valtanix.UI.DefinedWindows {
    public class LoadingWindow : Window, ILoadingWindow {
        public float LoadingProgress { get; set; }
    }
}
