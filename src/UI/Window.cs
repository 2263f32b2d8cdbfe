/*
 * A window keeps a target state, visible or hidden, and reaches it through a coroutine that waits
 * TransitionTime seconds of game time. A request for the state already targeted fails at once, and
 * a request made during a transition is queued to run when that transition ends. WillShow or
 * WillHide fire at the start; Shown or Hidden, the success callback and any queued request follow
 * at the end.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Valtanix.UI {
    /// <summary>The window component of a prefab or scene object; it starts hidden.</summary>
    public class Window : MonoBehaviour, IWindow {
        string key;
        bool visible, moving;
        /// <summary>
        /// Holds one request at most: a second made during the same transition replaces it, and the
        /// replaced request's callbacks are never called.
        /// </summary>
        Action queued;

        public event Action<string, string> KeyChanged;
        public event Action Shown, Hidden, Enabled, Disabled, WillShow, WillHide;
        public event Action<string> ButtonClicked;

        public string Key {
            get => key;
            set {
                var old = key;
                key = value;
                KeyChanged?.Invoke(old, value);
            }
        }

        public string Group { get; set; }
        public int RenderLayer { get; set; }
        public int RenderOffset { get; set; }
        public float TransitionTime { get; set; } = 0.25f;
        public Canvas Canvas => GetComponent<Canvas>();
        public string SourceScene => gameObject.scene.name;
        /// <summary>
        /// Layer 2 with offset 5 gives 205.
        /// </summary>
        public int HierarchyPower => RenderLayer * 100 + RenderOffset;
        public bool IsEnabled { get; private set; } = true;
        public bool IsDisabled => !IsEnabled;
        public bool IsShowing => moving && visible;
        public bool IsHiding => moving && !visible;
        public bool IsVisible => !moving && visible;
        public bool IsHidden => !moving && !visible;
        public bool IsInTransition => moving;
        /// <summary>
        /// Only the opposite of the target can be queued, since a request for the target fails at
        /// once, so the target tells which queue is meant.
        /// </summary>
        public bool IsRegisteredInShowQueue => queued != null && !visible;
        public bool IsRegisteredInHideQueue => queued != null && visible;

        public void Show() => Show(null, null);
        public void Show(Action successCallback, Action failCallback) => Move(true, TransitionTime, successCallback, failCallback);
        public void ShowWithoutTransition() => ShowWithoutTransition(null, null);
        public void ShowWithoutTransition(Action successCallback, Action failCallback) => Move(true, 0, successCallback, failCallback);
        public void Hide() => Hide(null, null);
        public void Hide(Action successCallback, Action failCallback) => Move(false, TransitionTime, successCallback, failCallback);
        public void HideWithoutTransition() => HideWithoutTransition(null, null);
        public void HideWithoutTransition(Action successCallback, Action failCallback) => Move(false, 0, successCallback, failCallback);

        public void Enable() {
            IsEnabled = true;
            Enabled?.Invoke();
        }

        public void Disable() {
            IsEnabled = false;
            Disabled?.Invoke();
        }

        public void Drop(Action callback) => HideWithoutTransition(callback, callback);
        public void ClickButton(string buttonKey) => ButtonClicked?.Invoke(buttonKey);

        void Move(bool show, float time, Action success, Action fail) {
            if (visible == show) fail?.Invoke();
            else if (moving) queued = () => Move(show, time, success, fail);
            else StartCoroutine(Transition(show, time, success));
        }

        /// <summary>
        /// visible is set before the first yield so that mid-transition requests see the target.
        /// With time 0 the loop never yields, and since StartCoroutine runs a coroutine to its
        /// first yield at once, the whole change finishes inside the call.
        /// </summary>
        IEnumerator Transition(bool show, float time, Action success) {
            visible = show;
            moving = true;
            (show ? WillShow : WillHide)?.Invoke();
            for (var end = Time.time + time; Time.time < end;) yield return null;
            moving = false;
            (show ? Shown : Hidden)?.Invoke();
            success?.Invoke();
            var next = queued;
            queued = null;
            next?.Invoke();
        }
    }
}
