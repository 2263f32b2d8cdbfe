/*
 * Extends a UI element with a window's identity and placement: a key, a source scene, a render
 * layer and offset, a Unity Canvas, a group, and a Drop call with a completion callback.
 */
using System;
using UnityEngine;

namespace Valtanix.UI {
    public interface IWindow : IUIElement {
        #region Events
        event Action<string, string> KeyChanged;
        #endregion
        #region Public Properties

        string Key {
            get;
        }

        string SourceScene {
            get;
        }

        int RenderLayer {
            get;
        }

        int RenderOffset {
            get;
        }

        Canvas Canvas {
            get;
        }

        string Group {
            get;
        }
        #endregion
        #region Public Methods
        void Drop(Action callback);
        #endregion
    }
}
