/*
 * Relays the engine's frame and application messages as events, and runs delayed calls and tracked
 * coroutines. Delayed calls keep an absolute due time on game or real time and fire in Update
 * before its subscribers. Coroutines started with a callback are wrapped, and the wrapper is
 * stored under the caller's enumerator so that StopCoroutine takes that enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valtanix.Unity {
    /// <summary>Raises the engine's frame and application messages as events and runs delayed calls and coroutines.</summary>
    public class MonoBehaviourHostModule : MonoBehaviour, IMonoBehaviourHostModule {
        readonly List<(Action callback, float time, bool realtime)> delayedCalls = new();
        readonly Dictionary<IEnumerator, IEnumerator> runs = new();
        Action update, lateUpdate;

        #region Events
        /// <summary>
        /// Explicit because the Update and LateUpdate message methods already use these names;
        /// private delegates back them.
        /// </summary>
        event Action IMonoBehaviourHostModule.Update { add => update += value; remove => update -= value; }
        event Action IMonoBehaviourHostModule.LateUpdate { add => lateUpdate += value; remove => lateUpdate -= value; }
        public event Action<bool> ApplicationPause, ApplicationFocus;
        public event Action ApplicationQuit, Disable;
        #endregion

        void Update() {
            // FindAll takes a snapshot, so callbacks may add or cancel calls: Remove skips one
            // cancelled earlier this frame, and new ones wait for the next Update.
            foreach (var call in delayedCalls.FindAll(c => (c.realtime ? Time.realtimeSinceStartup : Time.time) >= c.time))
                if (delayedCalls.Remove(call)) call.callback();
            update?.Invoke();
        }

        void LateUpdate() => lateUpdate?.Invoke();
        void OnApplicationPause(bool pause) => ApplicationPause?.Invoke(pause);
        void OnApplicationFocus(bool focus) => ApplicationFocus?.Invoke(focus);
        void OnApplicationQuit() => ApplicationQuit?.Invoke();
        void OnDisable() => Disable?.Invoke();

        #region Public Methods
        public void InvokeAfterRealtime(Action callback, float time) => delayedCalls.Add((callback, Time.realtimeSinceStartup + time, true));
        public void InvokeAfter(Action callback, float time) => delayedCalls.Add((callback, Time.time + time, false));
        public void CancelInvokeAfter(Action callback) => delayedCalls.RemoveAll(c => c.callback == callback);

        public Coroutine StartCoroutine(IEnumerator coroutineEnumerator, Action<IEnumerator> callback) =>
            StartCoroutine(runs[coroutineEnumerator] = Run(coroutineEnumerator, callback));

        public new void StopCoroutine(IEnumerator coroutineEnumerator) =>
            base.StopCoroutine(runs.Remove(coroutineEnumerator, out var run) ? run : coroutineEnumerator);
        #endregion

        /// <summary>
        /// Passes each yielded value on, so the engine still waits as asked; the callback fires
        /// only on a normal end, never after StopCoroutine.
        /// </summary>
        IEnumerator Run(IEnumerator coroutineEnumerator, Action<IEnumerator> callback) {
            while (coroutineEnumerator.MoveNext()) yield return coroutineEnumerator.Current;
            runs.Remove(coroutineEnumerator);
            callback?.Invoke(coroutineEnumerator);
        }
    }
}
