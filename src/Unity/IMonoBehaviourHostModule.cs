/*
 * Exposes Unity frame and application lifecycle callbacks as events, and runs delayed calls and
 * coroutines for callers.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Valtanix.Unity {

    public interface IMonoBehaviourHostModule : ICoreModule {
        #region Events
        event Action Update;
        event Action LateUpdate;
        event Action<bool> ApplicationPause;
        event Action<bool> ApplicationFocus;
        event Action ApplicationQuit;
        event Action Disable;
        #endregion
        #region Public Methods
        void InvokeAfterRealtime(Action callback, float time);

        void InvokeAfter(Action callback, float time);

        /// <summary>
        /// Takes only the callback, so that delegate is what identifies the pending call.
        /// </summary>
        void CancelInvokeAfter(Action callback);

        Coroutine StartCoroutine(IEnumerator coroutineEnumerator);

        Coroutine StartCoroutine(IEnumerator coroutineEnumerator, Action<IEnumerator> callback);

        void StopCoroutine(IEnumerator coroutineEnumerator);
        #endregion
    }
}
