/*
 * Drives the game through Play's typed commands and checks the ADManager singleton by the
 * "android: ..." lines it prints, by the timing of its delayed calls and by the callbacks it fires
 * when Android events are typed. Each test starts fresh with Play.Run, passing the cn and ggtype
 * flags. Later steps use Play.More so that scene, prefs and singleton state carry over.
 * AutomaticInterstitialTests covers the interstitial timer on its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// ADManager with the Android activity's stand-in, and the platform calls.
public class AdsTests
{
    /// <summary>
    /// Records every ADCallback notification as "event index", so one list check covers both the
    /// order of the events and the index given to showVideo.
    /// </summary>
    class Callback : ADCallback
    {
        public List<string> calls = new List<string>();
        public void onVideoComplete(int index) => calls.Add("complete " + index);
        public void onVideoFailed(int index) => calls.Add("failed " + index);
        public void onVideoClose(int index) => calls.Add("close " + index);
        public void onVideoShow(int index) => calls.Add("show " + index);
    }

    [Fact]
    public void OverseasBuildKeepsOneManagerAndShowsBannersInterstitialsAndVideos()
    {
        // Passing ggtype 1 is expected to print "==ggtype==3". The script goes menu, level,
        // gameplay and back home, so ADManager is created again on the second menu visit.
        string output = Play.Run("wait 1\nclick play\nclick levelplay\nwait 0.5\nclick skip\nwait 0.5\nclick pause\nclick home\nwait 0.5", ggtype: 1);
        Assert.Contains("==ggtype==3", output);
        // After the second menu visit exactly one ADManager root may exist, and it must be the
        // static instance.
        Assert.Single(Engine.Roots, g => g.name == "ADManager");
        Assert.Same(ADManager._instance.gameObject, Play.Find("ADManager"));
        Assert.NotNull(Play.Find("adIcon"));
        Assert.Null(Play.Find("Image"));
        output = Play.More("wait 30");
        // Over 30 seconds the banner is requested exactly twice.
        Assert.Equal(2, Play.Count(output, "android: showBanner()"));
        var ad = ADManager._instance;
        ad.DelayShowInsert(0.5f);
        // A 0.5 s DelayShowInsert must not fire by 0.4 s, and must fire by 0.6 s.
        Assert.DoesNotContain("showInsert", Play.More("wait 0.4"));
        Assert.Contains("android: showInsert()", Play.More("wait 0.2"));
        bool done = false;
        ad.setTimeOut(() => done = true, 1);
        Play.More("wait 0.9");
        Assert.False(done);
        Play.More("wait 0.2");
        Assert.True(done);
        var callback = new Callback();
        ad.showVideo(callback, 7);
        // The four typed events reach the callback in typed order, each carrying index 7.
        output = Play.More("android onVideoShow\nandroid onVideoComplete\nandroid onVideoFailed\nandroid onVideoClose");
        Assert.Equal(new[] { "show 7", "complete 7", "failed 7", "close 7" }, callback.calls);
        // Each event also prints a toast. Substring(22, ...) drops the 22-character prefix
        // "android: androidToast(" and the closing parenthesis, leaving only the message text.
        Assert.Equal(new[] { "Watch the full video for a reward", "Reward for success", "No advertising for the time being", "No reward for not watching full video" },
            output.Split('\n').Where(l => l.StartsWith("android: androidToast(")).Select(l => l.Substring(22, l.Length - 23)));
        bool rewarded = false, failed = false;
        // With the two-delegate overload, a failed video calls only the second delegate.
        ad.showVideo(() => rewarded = true, () => failed = true);
        Play.More("android onVideoFailed");
        Assert.True(failed && !rewarded);
        ad.showVideo(() => rewarded = true);
        Play.More("android onVideoComplete");
        Assert.True(rewarded);
    }

    [Fact]
    public void DomesticBuildShowsItsLogoThenTheMenuWithItsOwnStrategy()
    {
        // The domestic build shows its logo Image and adIcon at start. After 3 seconds the logo is
        // gone and the menu has loaded.
        string output = Play.Run("wait 0.1", cn: true, ggtype: 2);
        Assert.Contains("==ggtype==2", output);
        Assert.NotNull(Play.Find("Image"));
        Assert.NotNull(Play.Find("adIcon"));
        output = Play.More("wait 3");
        // Appending one "[scene] mainmenu" and expecting a count of 2 asserts that the output
        // itself holds exactly one menu load.
        Assert.Equal(2, Play.Count(output + "[scene] mainmenu", "[scene] mainmenu"));
        Assert.Null(Play.Find("Image"));
        // cn with the default ggtype 0 shows no adIcon.
        Play.Run("wait 0.1", cn: true);
        Assert.Null(Play.Find("adIcon"));
    }

    [Fact]
    public void PlatformCallsGoToTheAndroidActivity()
    {
        Play.Run("wait 2", cn: true, ggtype: 1);
        var ad = ADManager._instance;
        bool exited = false, entered = false;
        // The exit callback runs only when "android unityExitGame" is typed later. The game-center
        // callback likewise waits for "android enterVivoGameCenterSucccess".
        ad.reigstExitCb(() => exited = true);
        Assert.Contains("android: enterVivoGameCenter()", Play.Capture(() => ad.enterVivoGameCenter(() => entered = true)));
        string output = Play.Capture(() =>
        {
            ad.exitGame();
            ad.showNative(1, 2, 3);
            ad.hideNative();
            ad.androidToast("你好");
        });
        // The privacy and more buttons print yszc() and more().
        output += Play.More("click privacy\nclick more\nandroid unityExitGame\nandroid enterVivoGameCenterSucccess");
        Assert.True(exited && entered);
        foreach (var call in new[] { "exitGame()", "showNative(1, 2, 3)", "hideNative()", "androidToast(你好)", "yszc()", "more()" })
            Assert.Contains("android: " + call, output);
        // With pay_noad set to 1, showNative prints nothing.
        PlayerPrefs.SetInt("pay_noad", 1);
        Assert.DoesNotContain("android: showNative", Play.Capture(() => ad.showNative(1, 2, 3)));
    }
}

// The automatic interstitial of overseas builds.
public class AutomaticInterstitialTests
{
    [Fact]
    public void OverseasBuildsAskForAnInterstitialEveryIntervalPausedOrNotUnlessTurnedOff()
    {
        // With default flags, no interstitial comes by 29.9 s and exactly one comes by 30.1 s, so
        // the interval is 30 seconds.
        Play.Run("wait 0.1");
        Assert.DoesNotContain("showInsert", Play.More("wait 29.8"));
        Assert.Equal(1, Play.Count(Play.More("wait 0.2"), "android: showInsert()"));
        // The count continues with Time.timeScale at 0, so 60 paused seconds give two more
        // requests.
        Time.timeScale = 0;
        Assert.Equal(2, Play.Count(Play.More("wait 60"), "android: showInsert()"));
        // Clearing hasInsert_Seconds stops the requests for good.
        ADManager._instance.hasInsert_Seconds = false;
        Assert.DoesNotContain("showInsert", Play.More("wait 61"));
    }
}
