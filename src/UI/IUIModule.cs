/*
 * Declares the UI module. It registers windows, either loaded from a resources path or supplied
 * directly. It looks windows up by key or type, shows and hides them by key, and keeps a window
 * history and a current focus. Window lifecycle events are raised here with the window as the
 * argument, so one subscriber can follow all windows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Valtanix.UI.DefinedWindows;

namespace Valtanix.UI {
    public interface IUIModule : IAsyncCoreModule {
        #region Public Properties
        Camera Camera {
            get;
        }

        int Layer {
            get;
        }

        bool IsShrankToSafeArea {
            get;
        }

        IDefinedWindows DefinedWindows {
            get;
        }

        #region Events
        event Action<IWindow> WindowHidden;
        event Action<IWindow> WindowShown;
        event Action<IWindow> WindowDisabled;
        event Action<IWindow> WindowEnabled;
        event Action<IWindow> WindowWillShow;
        event Action<IWindow> WindowWillHide;

        event Action<IFocusable> WindowFocused;
        event Action<IFocusable> WindowUnfocused;

        // Occurs when animation for history triggers hiding or showing starts
        event Action<IHistoryTrigger, IHistoryTrigger> TransitionWillStart;
        // Occurs when all animations for history triggers are over
        event Action<IHistoryTrigger, IHistoryTrigger> TransitionEnded;
        event Action<string> ButtonClicked;
        #endregion
        #endregion
        #region Public Methods

        #region Load/Unload Windows
        void RegisterWindow(IWindow window);

        /// <summary>
        /// Loads a window from resourcesPath and registers it in one call; overrideKey is optional.
        /// </summary>
        IWindow LoadAndRegisterWindow(string resourcesPath, string overrideKey = "");

        /// <summary>
        /// A window can be unregistered either from its instance or from its key.
        /// </summary>
        void UnloadRegisteredWindow(IWindow window);

        void UnloadRegisteredWindow(string windowKey);
        #endregion

        IWindow GetCurrentFocusedWindow();

        #region History Windows
        IWindow GetTopHistoryWindow();

        List<IWindow> GetWindowsHistory();

        IWindow HideCurrentFocusedWindow();

        void DropWindowsFromGroup(string groupKey);

        void PushWindowToHistory(string windowKey);

        void RemoveWindowFromHistory(IHistoryTrigger window);
        #endregion
        #region Get Windows
        IWindow GetWindow(string key);
        IWindow GetWindow(Type windowType);
        /// <summary>
        /// Generic lookups require T to be a class implementing IWindow; the overload that takes a
        /// key narrows the lookup to one registered window.
        /// </summary>
        T GetWindow<T>() where T : class, IWindow;
        T GetWindow<T>(string key) where T : class, IWindow;
        #endregion

        List<T> GetWindows<T>() where T : class, IWindow;

        #region Show/Hide Windows
        /// <summary>
        /// Both calls return an IWindow rather than void, so a caller keeps a handle on the window
        /// it acted on.
        /// </summary>
        IWindow ShowWindow(string key);
        IWindow HideWindow(string key);
        #endregion

        void CleanUpCanvases();

        void LookForNewWindows();
        #endregion
    }
}
