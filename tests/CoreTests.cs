/*
 * xUnit tests that drive the three modules through the stub engine. Each test gets a fresh Core
 * from the constructor, quits the engine in Dispose and advances time only with Engine.Frame. Most
 * tests append to log from handlers, so one string checks both which events fired and in what
 * order. Static state such as Time, its time scale and BillingService lasts across tests, so
 * delays are relative and changed settings are reset.
 */
using System;
using System.Collections;
using System.Linq;
using Billing;
using UnityEngine;
using Valtanix;
using Valtanix.Store;
using Valtanix.UI;
using Valtanix.UI.DefinedWindows;
using Valtanix.Unity;
using Xunit;

public class CoreTests : IDisposable {
    /// <summary>
    /// They point at the latest Core, so StartScene mid-test swaps in modules with empty counts.
    /// </summary>
    static IMonoBehaviourHostModule Host => Core.MonoBehaviourHost;
    static IStoreModule Store => Core.Store;
    static IUIModule UI => Core.UI;
    string log = "";

    public CoreTests() => StartScene();
    public void Dispose() => Engine.Quit();
    static void StartScene() => new GameObject("Core", typeof(Camera), typeof(Core));

    [Fact]
    public void HostRaisesFrameAndApplicationEvents() {
        Host.Update += () => log += "U";
        Host.LateUpdate += () => log += "L";
        Host.ApplicationPause += paused => log += paused;
        Host.ApplicationFocus += focused => log += focused;
        Host.ApplicationQuit += () => log += "Q";
        Host.Disable += () => log += "D";
        Engine.Frame(1);
        Engine.Pause(true);
        Engine.Focus(false);
        Engine.Quit();
        // Quit sends OnApplicationQuit, then destroying the object sends OnDisable; booleans
        // append as True and False.
        Assert.Equal("ULTrueFalseQD", log);
    }

    [Fact]
    public void HostDelaysCallsByTheirClockUnlessCancelled() {
        Action cancelled = () => log += "C";
        Host.InvokeAfter(() => log += "S", 0.5f);
        Host.InvokeAfter(cancelled, 0.1f);
        Host.CancelInvokeAfter(cancelled);
        // At 0.4 seconds nothing is due, and the cancelled call never runs; at 0.6 the first call
        // fires.
        Engine.Frame(0.4f);
        Assert.Empty(log);
        Engine.Frame(0.2f);
        Time.timeScale = 0;
        Host.InvokeAfter(() => log += "P", 0.1f);
        Host.InvokeAfterRealtime(() => log += "R", 0.1f);
        // With the time scale at 0 game time stops, so only the real-time call fires.
        Engine.Frame(1);
        Time.timeScale = 1;
        Assert.Equal("SR", log);
    }

    [Fact]
    public void HostStepsCoroutinesUntilTheyEndOrStop() {
        IEnumerator Count(string name) {
            for (var i = 0; i < 3; i++) yield return log += name + i;
        }
        IEnumerator a = Count("a"), b = Count("b"), ended = null;
        // The stub runs each coroutine to its first yield at once, logging a0 and b0.
        Host.StartCoroutine(a, e => ended = e);
        Host.StartCoroutine(b, e => ended = e);
        Engine.Frame(1);
        Host.StopCoroutine(b);
        Engine.Frame(1);
        // b stopped after b1, and a yielded a2 without ending, so nothing has called back yet; on
        // the next frame a ends and its wrapper calls back with a itself.
        Assert.Null(ended);
        Engine.Frame(1);
        Assert.Equal("a0b0a1b1a2", log);
        Assert.Same(a, ended);
    }

    [Fact]
    public void StoreLoadsTheCatalogue() {
        Assert.Equal(StoreState.Idle, Store.State);
        Assert.Equal("no_ads coins_500 coins_100 sword potion hero_pack coins stars", string.Join(" ", Store.GetAllItemIDs().Concat(Store.GetAllCurrencyIDs())));
        Assert.Equal("coins 12", Store.DefaultCurrency.CurrencyID + " " + Store.GetItemParameters("sword")["damage"]);
        Assert.False(Store.IsItemDefined("shield"));
    }

    [Fact]
    public void StoreBalancesChangeOnlyWhenTheyCover() {
        Store.CurrencyCountChangedFrom += (id, count, previous) => log += $"{id} {previous}>{count} ";
        Store.AddCurrency(100);
        Store.SetCurrencyCount("stars", 5);
        // 40 of 100 coins is covered; 6 of 5 stars is not, and that attempt logs nothing.
        Assert.True(Store.TryReduceCurrency(40) && !Store.TryReduceCurrency("stars", 6));
        Assert.Equal("coins 0>100 stars 0>5 coins 100>60 ", log);
    }

    [Fact]
    public void StoreSellsForCurrency() {
        Store.ItemPurchaseFail += id => log += id;
        Store.SetCurrencyCount(200);
        Store.SetCurrencyCount("stars", 3);
        // 200 coins buy sword for 150; buying it again with stars fails because sword is owned and
        // not consumable, and that failure is all that logs.
        Assert.True(Store.TryItemPurchaseForCurrency("sword") && Store.IsItemPurchased("sword") && !Store.TryItemPurchaseForCurrency("sword", "stars"));
        Assert.Equal("50 sword", $"{Store.GetCurrencyCount()} {log}");
        StartScene();
        Store.SetCurrencyCount("stars", 3);
        Store.SetCurrencyCount(400);
        // Stars are only a threshold, so 3 remain; hero_pack takes all 400 coins and grants a
        // second sword and three potions.
        Assert.True(Store.TryItemPurchaseForCurrency("sword", "stars") && Store.TryItemPurchaseForCurrency("hero_pack"));
        Assert.Equal("3 0 2 3", $"{Store.GetCurrencyCount("stars")} {Store.GetCurrencyCount()} {Store.GetItemCount("sword")} {Store.GetItemCount("potion")}");
        Assert.True(Store.IsItemUnlockDependent("sword", "hero_pack"));
    }

    [Fact]
    public void StoreCountsAndConsumesItems() {
        Store.ItemConsumed += id => log += id;
        Store.SetCurrencyCount(60);
        Store.TryItemPurchaseForCurrency("potion", 2);
        Store.AddConsumableItems("potion", 1);
        Assert.True(Store.ConsumeItem("potion", 2) && !Store.ConsumeItem("potion", 2));
        // Two potions bought plus one added make three; consuming 2 leaves 1, and the second
        // consume of 2 fails without ItemConsumed.
        Assert.Equal("potion 1", $"{log} {Store.GetItemCount("potion")}");
    }

    [Fact]
    public void StoreSellsForRealMoneyOnlyWhenPaidAndRestores() {
        Store.ItemPurchaseFail += id => log += "fail ";
        Action<string, bool> callback = (id, paid) => log += $"{id} {paid} {Store.IsItemPurchased(id)} ";
        Store.TryItemPurchaseForRealMoney("no_ads", callback);
        // Paid is static and is reset below; the stub answers inside Purchase, so each call has
        // finished before the next line.
        BillingService.Paid = true;
        Store.TryItemPurchaseForRealMoney("coins_100");
        Store.TryItemPurchaseForRealMoney("no_ads", callback);
        BillingService.Paid = false;
        // The unpaid attempt logs the fail event before its callback; coins_100 granted 100 coins
        // and consumed itself.
        Assert.Equal("fail no_ads False False no_ads True True 100 0", $"{log}{Store.GetCurrencyCount()} {Store.GetItemCount("coins_100")}");
        Assert.True(Store.IsItemPurchasedForRealMoney("no_ads"));
        StartScene();
        Store.RestoreItems(ok => log = "restored " + ok);
        // The fresh store gets no_ads back from BillingService, which keeps earlier purchases, but
        // not the consumable coins_100, so coins stay 0.
        Assert.True(log == "restored True" && Store.IsItemPurchased("no_ads") && Store.GetCurrencyCount() == 0);
    }

    [Fact]
    public void StorePricesItemsAndPicksPacks() {
        var prices = new[] { PriceFormat.Raw, PriceFormat.Name, PriceFormat.Symbol }.Select(format => Store.GetItemFormattedPrice("sword", null, format));
        // sword is priced in the default coins; no_ads is in-app and no currency is given, so it
        // shows dollars.
        Assert.Equal("150|150 Coins|150 ©|$1.99", string.Join("|", prices.Append(Store.GetItemFormattedPrice("no_ads", null, PriceFormat.Symbol))));
        // hero_pack costs 400: with no coins, coins_500 covers the 400 missing; with 350,
        // coins_100 covers 50; with 400, nothing is missing.
        Assert.Equal("coins_500", Store.GetMinimumSufficientPackToBuyItem("hero_pack", "coins"));
        Store.SetCurrencyCount(350);
        Assert.Equal("coins_100", Store.GetMinimumSufficientPackToBuyItem("hero_pack", "coins"));
        Store.AddCurrency(50);
        Assert.Null(Store.GetMinimumSufficientPackToBuyItem("hero_pack", "coins"));
    }

    [Fact]
    public void UIRegistersFindsAndUnloadsWindows() {
        var scene = new GameObject("w", typeof(Window)).GetComponent<Window>();
        scene.Key = "w";
        // Resources.Add takes the prefab out of the live objects, so LookForNewWindows skips it.
        Resources.Add("Activity", new GameObject("a", typeof(Window)));
        UI.LookForNewWindows();
        var activity = (Window)UI.LoadAndRegisterWindow("Activity", "ActivityWindow");
        // The scene window was registered first, so the type lookups return it.
        Assert.True(UI.DefinedWindows.ActivityWindow == activity && UI.GetWindow(typeof(Window)) == scene && UI.GetWindow<Window>() == scene);
        activity.Key = "a";
        UI.UnloadRegisteredWindow("a");
        Assert.False(activity.gameObject.activeSelf || UI.GetWindows<Window>().Contains(activity));
        Window.Destroy(scene.gameObject);
        UI.CleanUpCanvases();
        // The destroyed scene window is no longer live, so clean-up drops it.
        Assert.Null(UI.GetWindow("w"));
    }

    [Fact]
    public void UIShowsAndHidesWindowsInTurn() {
        var window = new GameObject("w", typeof(Window)).GetComponent<Window>();
        window.Key = "w";
        UI.RegisterWindow(window);
        UI.WindowShown += w => log += "S";
        UI.WindowHidden += w => log += "H";
        UI.ButtonClicked += key => log += key;
        UI.ShowWindow("w").Hide();
        // Show starts a 0.25-second transition and the Hide queues behind it.
        Assert.True(window.IsShowing && window.IsRegisteredInHideQueue);
        Engine.Frame(0.3f);
        // That frame ends the show, logging S, and starts the queued hide.
        Assert.True(window.IsHiding);
        Engine.Frame(0.3f);
        window.HideWithoutTransition(null, () => log += "F");
        window.ClickButton("ok");
        // The second frame logs H; the window is then already hidden, so HideWithoutTransition
        // calls its fail callback.
        Assert.Equal("SHFok", log);
    }

    [Fact]
    public void UIDefinesTheLoadingWindow() {
        var loading = new GameObject("l", typeof(LoadingWindow)).GetComponent<LoadingWindow>();
        UI.RegisterWindow(loading);
        UI.DefinedWindows.LoadingWindow.LoadingProgress = 0.5f;
        Assert.Equal(0.5f, loading.LoadingProgress);
    }
}
