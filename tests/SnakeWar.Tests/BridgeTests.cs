/*
 * Checks the platform bridge on the engine host. Each test clears the shared scene with Fresh and
 * sets up either the whole game scene or only the objects it needs. It then calls the bridge
 * statics or its SDK callbacks directly and asserts on callbacks, stored coins and flags, the Log
 * of bridge calls, Time.timeScale and QuitRequested.
 */
using System.Collections.Generic;
using System.Linq;
using LanviVia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;
using static SnakeWar.Tests.FrameworkTests;

namespace SnakeWar.Tests;

public class BridgeTests
{
    [Fact]
    public void BridgeStartsOnItsPlatformAndTheGameInitsIt()
    {
        Fresh();
        SnakeWarExample.Scene.Build();
        Step();
        // The test expects one Step after building the scene to be enough for the bridge instance
        // to exist with this platform and for the canvas to get referencePixelsPerUnit 0.01.
        Assert.IsType<ValneniaPlatAndroid>(ValneniaBridge.Instance.plat);
        Assert.Equal(0.01f, Object.FindObjectOfType<Canvas>().referencePixelsPerUnit);
    }

    [Fact]
    public void AdsOffAPhoneRewardThenCloseAndResumeFromHome()
    {
        Fresh();
        New<GameApp>();
        var bridge = New<ValneniaBridge>();
        var seen = new List<string>();
        ValneniaBridge.AdvertInterstitialShow("p", () => seen.Add("inter"));
        ValneniaBridge.AdvertRewardShow("p", "s", () => seen.Add("ok"), () => seen.Add("close"));
        ValneniaBridge.AdvertBannerShow();
        ValneniaBridge.InitAdvertCB();
        // The no-fill callback is read between two InitAdvertCB calls, and the later assertion
        // requires the second call to leave the same delegate in place.
        var noFill = ValneniaBridge.AdvertRewardNoFill;
        ValneniaBridge.InitAdvertCB();
        bridge.OnAdvertRewardNoFill("");
        // Exactly three entries in this order: the interstitial callback, then reward success,
        // then close; the banner and the empty no-fill report add none.
        Assert.Equal(new[] { "inter", "ok", "close" }, seen);
        Assert.True(noFill == ValneniaBridge.AdvertRewardNoFill && !ValneniaBridge.AdvertRewardIsReady("p") && !ValneniaBridge.AdvertInterstitialIsReady("p"));
        // timeScale is forced to 0 first, so the assertion can only pass if resuming from home
        // sets it back to 1.
        Time.timeScale = 0;
        bridge.OnAppResumeFromHome("");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PaymentStaysUnpaidUntilTheSdkReportsASuccess()
    {
        Fresh();
        SnakeWarExample.Scene.Build();
        Step();
        // Coins are read before buying, because the reward is checked as an increase: a key worth
        // R must lift the balance by exactly R.
        int coins = StorageSnake.GetCoin();
        ValneniaBridge.PayBuyItem(ChargeData.SkuRemoveAd);
        // Requesting the purchase only logs the call; the no-ad flag stays false until
        // OnPaySuccess arrives.
        Assert.Contains("执行 PayBuyItem：" + ChargeData.SkuRemoveAd, Log);
        Assert.False(StorageSnake.GetNoAd());
        var sku = ChargeData.Rewards.Keys.First();
        ValneniaBridge.Instance.OnPaySuccess(sku);
        Assert.Equal(coins + ChargeData.Rewards[sku], StorageSnake.GetCoin());
        ValneniaBridge.Instance.OnPaySuccess(ChargeData.SkuRemoveAd);
        // The no-ad success must both store the flag and hide the home screen's no-ad button.
        Assert.True(StorageSnake.GetNoAd() && !SnakeAct.Ins.home.btnNoAd.activeSelf);
    }

    [Fact]
    public void ExitShareStarAndRankTakeTheirDesktopPaths()
    {
        Fresh();
        New<GameApp>();
        ValneniaBridge.AppShare("t", "m");
        ValneniaBridge.AppStar();
        ValneniaBridge.SocialRankUpload("b", 3);
        Assert.True(ValneniaBridge.SocialRankOpen("b"));
        // Log must hold exactly these four entries in call order, so each call logs once and
        // nothing else is logged.
        Assert.Equal(new[] { "执行 AppShare", "执行 AppStar", "执行 SocialRankUpload", "执行 SocialRankOpen" }, Log);
        ValneniaBridge.AppGameExit();
        Assert.True(QuitRequested);
    }

    [Fact]
    public void RateLightsThatManyStarsAndLogsIt()
    {
        Fresh();
        var rate = New<RateStarActor>();
        rate._light = new Sprite();
        // Five star images are parented under the rater so that OnBtn3 and OnBtn5 have a row to
        // light.
        for (int i = 0; i < 5; i++) rate.stars.Add(New<Image>(rate));
        rate.OnBtn3();
        Assert.Equal(3, rate.rate);
        // Three stars gives the first three lit and the last two dark.
        Assert.Equal(new[] { true, true, true, false, false }, rate.stars.Select(s => s.sprite == rate._light));
        rate.OnBtn5();
        // Five stars lights them all and also hides the rater.
        Assert.True(rate.rate == 5 && rate.stars.All(s => s.sprite == rate._light) && !rate.gameObject.activeSelf);
        Assert.Equal(new[] { "打点 AppRate&3", "打点 AppRate&5" }, Log);
    }
}
