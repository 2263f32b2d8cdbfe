/*
 * Plain data: a title, a text and button labels, without logic.
 */
namespace Valtanix.UI.DefinedWindows {
    public class MessageDialogContent {
        public string Title, Text;
        public string[] Buttons;
    }
}
