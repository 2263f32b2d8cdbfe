/*
 * Keeps a list of windows, relays each window's events as module-wide events, finds windows by
 * key, type or interface, and shows or hides them by key. Windows join when they are found in the
 * scene on Awake or LookForNewWindows, when they are loaded from a Resources prefab, or by direct
 * registration. Lookups give the first match in registration order, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valtanix.UI.DefinedWindows;

namespace Valtanix.UI {
    /// <summary>Registers the windows, finds them by key or type, and shows and hides them.</summary>
    public class UIModule : MonoBehaviour, IUIModule, IDefinedWindows {
        public bool shrinkToSafeArea;
        readonly List<IWindow> windows = new();

        public event Action<IWindow> WindowHidden, WindowShown, WindowDisabled, WindowEnabled, WindowWillShow, WindowWillHide;
        public event Action<IFocusable> WindowFocused, WindowUnfocused;
        public event Action<IHistoryTrigger, IHistoryTrigger> TransitionWillStart, TransitionEnded;
        public event Action<string> ButtonClicked;

        public Camera Camera => GetComponent<Camera>();
        public int Layer => gameObject.layer;
        public bool IsShrankToSafeArea => shrinkToSafeArea;
        public IDefinedWindows DefinedWindows => this;
        public ILoadingWindow LoadingWindow => GetWindow<ILoadingWindow>();
        public IMessageDialog MessageDialog => null;
        /// <summary>
        /// Looked up by the fixed key ActivityWindow, so a window counts here only while it has
        /// that key.
        /// </summary>
        public IWindow ActivityWindow => GetWindow("ActivityWindow");

        void Awake() => LookForNewWindows();

        /// <summary>
        /// No duplicate check: a window registered twice is listed twice and relays each event
        /// twice. The relay handlers stay on the window after unloading, and only Window instances
        /// relay button clicks.
        /// </summary>
        public void RegisterWindow(IWindow window) {
            windows.Add(window);
            window.Hidden += () => WindowHidden?.Invoke(window);
            window.Shown += () => WindowShown?.Invoke(window);
            window.Disabled += () => WindowDisabled?.Invoke(window);
            window.Enabled += () => WindowEnabled?.Invoke(window);
            window.WillShow += () => WindowWillShow?.Invoke(window);
            window.WillHide += () => WindowWillHide?.Invoke(window);
            if (window is Window clickable) clickable.ButtonClicked += buttonKey => ButtonClicked?.Invoke(buttonKey);
        }

        public IWindow LoadAndRegisterWindow(string resourcesPath, string overrideKey = "") {
            var window = Instantiate(Resources.Load<GameObject>(resourcesPath)).GetComponent<Window>();
            if (!string.IsNullOrEmpty(overrideKey)) window.Key = overrideKey;
            RegisterWindow(window);
            return window;
        }

        public void UnloadRegisteredWindow(IWindow window) {
            // Destroys the whole GameObject, and only for a window registered here; an unknown
            // window, or the null from an unknown key below, does nothing.
            if (windows.Remove(window)) Destroy(((Component)window).gameObject);
        }

        public void UnloadRegisteredWindow(string windowKey) => UnloadRegisteredWindow(GetWindow(windowKey));
        /// <summary>
        /// Finds, once, the registered windows that are absent from the live Window objects, then
        /// removes them; this drops destroyed windows and any IWindow that is not a Window
        /// component. Unity's FindObjectsOfType also skips inactive objects by default, so their
        /// windows go too.
        /// </summary>
        public void CleanUpCanvases() => windows.RemoveAll(windows.Except(FindObjectsOfType<Window>()).ToList().Contains);
        public void LookForNewWindows() => FindObjectsOfType<Window>().Except(windows).ToList().ForEach(RegisterWindow);

        public IWindow GetWindow(string key) => windows.Find(window => window.Key == key);
        /// <summary>
        /// IsInstanceOfType matches subclasses and interface implementations too.
        /// </summary>
        public IWindow GetWindow(Type windowType) => windows.Find(windowType.IsInstanceOfType);
        public T GetWindow<T>() where T : class, IWindow => windows.OfType<T>().FirstOrDefault();
        public T GetWindow<T>(string key) where T : class, IWindow => windows.OfType<T>().FirstOrDefault(window => window.Key == key);
        public List<T> GetWindows<T>() where T : class, IWindow => windows.OfType<T>().ToList();

        /// <summary>
        /// Returns the window even when the request fails, as it does for one already visible.
        /// </summary>
        public IWindow ShowWindow(string key) {
            var window = GetWindow(key);
            window?.Show();
            return window;
        }

        public IWindow HideWindow(string key) {
            var window = GetWindow(key);
            window?.Hide();
            return window;
        }

        // History, focus and the back request are not supported.
        public IWindow GetCurrentFocusedWindow() => throw new NotSupportedException();
        public IWindow GetTopHistoryWindow() => throw new NotSupportedException();
        public List<IWindow> GetWindowsHistory() => throw new NotSupportedException();
        public IWindow HideCurrentFocusedWindow() => throw new NotSupportedException();
        public void DropWindowsFromGroup(string groupKey) => throw new NotSupportedException();
        public void PushWindowToHistory(string windowKey) => throw new NotSupportedException();
        public void RemoveWindowFromHistory(IHistoryTrigger window) => throw new NotSupportedException();
    }
}
