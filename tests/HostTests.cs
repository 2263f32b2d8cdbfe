using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valtanix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HostTests : IDisposable {
    public HostTests() => new GameObject("Core", typeof(Camera), typeof(Core));
    public void Dispose() => Engine.Quit();

    [Fact]
    public void FrameAndApplicationEventsReachSubscribers() {
        var seen = new List<string>();
        var host = Core.MonoBehaviourHost;
        host.Update += () => seen.Add("Update");
        host.LateUpdate += () => seen.Add("LateUpdate");
        host.ApplicationPause += paused => seen.Add("Pause " + paused);
        host.ApplicationFocus += focused => seen.Add("Focus " + focused);
        host.ApplicationQuit += () => seen.Add("Quit");
        host.Disable += () => seen.Add("Disable");
        Engine.Frame(0.1f);
        Engine.Pause(true);
        Engine.Focus(false);
        Engine.Quit();
        Assert.Equal(new[] { "Update", "LateUpdate", "Pause True", "Focus False", "Quit", "Disable" }, seen);
    }

    [Fact]
    public void DelayedCallsFollowTheirClockUnlessCancelled() {
        var fired = new List<string>();
        Action cancelled = () => fired.Add("cancelled");
        var host = Core.MonoBehaviourHost;
        host.InvokeAfter(() => fired.Add("scaled"), 0.5f);
        host.InvokeAfter(cancelled, 0.1f);
        host.CancelInvokeAfter(cancelled);
        Engine.Frame(0.4f);
        Assert.Empty(fired);
        Engine.Frame(0.2f);
        Time.timeScale = 0;
        host.InvokeAfter(() => fired.Add("paused"), 0.1f);
        host.InvokeAfterRealtime(() => fired.Add("realtime"), 0.1f);
        Engine.Frame(1);
        Time.timeScale = 1;
        Assert.Equal(new[] { "scaled", "realtime" }, fired);
    }

    [Fact]
    public void CoroutinesStepEachFrameUntilTheyEndOrStop() {
        var log = new List<string>();
        var ended = new List<IEnumerator>();
        IEnumerator Count(string name) {
            for (var i = 0; i < 3; i++) {
                log.Add(name + i);
                yield return null;
            }
        }
        IEnumerator a = Count("a"), b = Count("b");
        Core.MonoBehaviourHost.StartCoroutine(a, ended.Add);
        Core.MonoBehaviourHost.StartCoroutine(b, ended.Add);
        Engine.Frame(0.1f);
        Core.MonoBehaviourHost.StopCoroutine(b);
        Engine.Frame(0.1f);
        Assert.Empty(ended);
        Engine.Frame(0.1f);
        Assert.Equal(new[] { "a0", "b0", "a1", "b1", "a2" }, log);
        Assert.Equal(new[] { a }, ended);
    }
}
