/*
 * Runs xUnit tests against the game's SDK bridge through the stubs: the constructor runs Start
 * from the base class, then each test sets what the stubbed services report, calls Yodo1SDKManager
 * or fires a service event, and moves the clock with Time.Advance wherever the bridge defers work.
 * Assertions read back stub state such as pending alerts, the active scene index and
 * Application.QuitCalled. That state is static, and this class resets none of it between tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Yodo1.AntiAddiction;
using Yodo1Ads;
using Yodo1Unity;

public class GameJobTests : Launch
{
    public GameJobTests()
    {
        Start();
    }

    /// <summary>
    /// Builds a game object whose Started and NotPlaying are opposite, so a started run counts as
    /// playing.
    /// </summary>
    private static SkiGameManager Run(bool started)
    {
        SkiGameManager game = new GameObject().AddComponent<SkiGameManager>();
        game.Started = started;
        game.NotPlaying = !started;
        return game;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShowVideoAdCallsBackWhetherWatched(bool loaded)
    {
        Yodo1U3dAds.VideoLoads = loaded;
        int calls = 0;
        // Starts opposite to the expected value, so the final assertion passes only if the
        // callback really set it.
        bool watched = !loaded;

        Assert.Equal(loaded, Yodo1SDKManager.VideoIsReady());
        Yodo1SDKManager.ShowVideoAd(result => { calls++; watched = result; });

        Assert.Equal(1, calls);
        Assert.Equal(loaded, watched);
    }

    [Fact]
    public void RedeemCodeRewardsReachCallbackOnce()
    {
        Yodo1U3dUtils.ActivationCodes["SKI2026"] = "coin:100";
        int calls = 0;
        Yodo1U3dActivationCodeData data = null;

        Yodo1SDKManager.Instance.VerifyActivationCode("SKI2026", result => { calls++; data = result; });
        // Even though the service verifies the code a second time here, the callback must fire
        // only once in total.
        Yodo1U3dUtils.VerifyActivationCode("SKI2026");

        Assert.Equal(1, calls);
        Assert.True(data.IsValid);
        Assert.Equal("coin:100", data.Rewards);

        // An empty code is never valid in the stub, so Rewards comes back null.
        Yodo1SDKManager.Instance.VerifyActivationCode(string.Empty, result => data = result);
        Assert.False(data.IsValid);
        Assert.Null(data.Rewards);
    }

    [Fact]
    public void ShowExitGameShowsInterstitialAndQuitsOnlyOnConfirm()
    {
        Run(false).m_isShowAd_Exit = true;
        // Console output is captured only around the call, so the interstitial event the bridge
        // logs can be found; the console is restored before asserting.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Yodo1SDKManager.Instance.ShowExitGame();
        Console.SetOut(console);
        Assert.Contains("InterstitialAdDelegate--adEvent:-----AdEventShowSuccess", log.ToString());

        // Declining must not quit; the second ShowExitGame opens a new dialog, and confirming that
        // one quits.
        Yodo1U3dUtils.AnswerExit(false);
        Assert.False(Application.QuitCalled);

        Yodo1SDKManager.Instance.ShowExitGame();
        Yodo1U3dUtils.AnswerExit(true);
        Assert.True(Application.QuitCalled);
    }

    [Fact]
    public void RemoteSwitches()
    {
        Assert.False(Yodo1SDKManager.Instance.IsUseChannelPay);
        Yodo1U3dUtils.OnlineParams[Yodo1SDKManager.ISOPENCHANNELTHIROPAYFORONEBTN] = "true";
        Yodo1U3dUtils.OnlineParams[Yodo1SDKManager.ISOPENCHANNELTHIRDPAY] = "true";

        Assert.True(Yodo1SDKManager.Instance.IsUseChannelPay);
        Assert.False(Yodo1SDKManager.Instance.isOpenThirdPay);
        Assert.Equal(Yodo1SDKManager.PayType.Other, Yodo1SDKManager.payType);

        // The expectation is that "on" counts as on while "true" does not, and that a missing key
        // gives false with an empty value.
        Yodo1U3dUtils.OnlineParams["on_switch"] = "on";
        Yodo1U3dUtils.OnlineParams["true_switch"] = "true";
        Assert.True(Yodo1SDKManager.GetSwitchByKey("on_switch"));
        Assert.False(Yodo1SDKManager.GetSwitchByKey("true_switch"));
        Assert.False(Yodo1SDKManager.GetSwitchByKey("missing"));
        Assert.Equal(string.Empty, Yodo1SDKManager.GetSwitchByKeyValue("missing"));
    }

    [Fact]
    public void EndGameNoticeDuringRunWaitsUntilNotPlaying()
    {
        SkiGameManager game = Run(true);
        int alerts = Yodo1U3dUtils.Alerts.Count;

        // The end-game notice arrives during a run, so no alert may appear while NotPlaying is
        // false; once it turns true, exactly one alert appears within 0.3 s, and none more after
        // another second.
        Yodo1U3dAntiAddiction.NotifyTimeLimit(Yodo1U3dEventAction.EndGame, 2, "提示", "今日游戏时间已用完");
        Time.Advance(1f);
        Assert.Equal(alerts, Yodo1U3dUtils.Alerts.Count);

        game.NotPlaying = true;
        Time.Advance(0.3f);
        Assert.Equal("今日游戏时间已用完", TopAlert);
        Time.Advance(1f);
        Assert.Equal(alerts + 1, Yodo1U3dUtils.Alerts.Count);

        // Pressing the alert leaves scene 0 active and must open the exit dialog, because
        // AnswerExit calls its stored callback.
        Yodo1U3dUtils.PressAlertButton();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Yodo1U3dUtils.AnswerExit(true);
        Assert.True(Application.QuitCalled);
    }

    [Fact]
    public void DisconnectionGoesOnlineAndLoadsGameScene()
    {
        SceneManager.LoadScene(0);

        Yodo1U3dAntiAddiction.Disconnect("提示", "网络断开");

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RegainedFocusWithForcedExitAlertsAfterOneSecond()
    {
        // Clearing the alerts after the notice means only alerts raised by focus changes are
        // counted.
        Yodo1U3dAntiAddiction.NotifyTimeLimit(Yodo1U3dEventAction.EndGame, 2, "提示", "今日游戏时间已用完");
        Yodo1U3dUtils.Alerts.Clear();

        launcher.SendMessage("OnApplicationFocus", true);
        // Losing focus again keeps any alert away even two seconds later; when focus is regained
        // and kept, the alert is absent at 0.5 s and present by 1 s.
        launcher.SendMessage("OnApplicationFocus", false);
        Time.Advance(2f);
        Assert.Empty(Yodo1U3dUtils.Alerts);

        launcher.SendMessage("OnApplicationFocus", true);
        Time.Advance(0.5f);
        Assert.Empty(Yodo1U3dUtils.Alerts);
        Time.Advance(0.5f);
        Assert.Equal("今日游戏时间已用完", TopAlert);
    }
}
