/*
 * Drives the game through the Play harness and checks the outcomes in PlayerPrefs, in scene
 * objects and in ADManager's captured log. Run starts a fresh game from a script of commands, More
 * continues that game, and Capture returns what a call prints. The tests cover the interstitial
 * interval, rewarded-video unlocking, level progression and wrap-around, the time kit cap and the
 * buzzer threshold.
 */
using UnityEngine;
using Xunit;

// The rules and branches that the game rests on.
public class RulesTests
{
    [Fact]
    public void InterstitialsAreRefusedWithinTheIntervalUnderStrategyZeroAndAfterTheNoAdsPurchase()
    {
        Play.Run("wait 0.1", cn: true, ggtype: 1);
        var ad = ADManager._instance;
        Assert.Contains("android: showInsert()", Play.Capture(ad.showInsert));
        // With ggtype 1 the first interstitial goes through. About 59 s later it is still refused,
        // and after 60.1 s in total it is allowed, so the interval lies between those two values.
        Play.More("wait 59");
        Assert.Contains("==插屏间隔未到==", Play.Capture(ad.showInsert));
        Play.More("wait 1.1");
        Assert.Contains("android: showInsert()", Play.Capture(ad.showInsert));
        // Waits well past the interval so that only the no-ads purchase can explain the refusal
        // that follows.
        Play.More("wait 61");
        PlayerPrefs.SetInt("pay_noad", 1);
        Assert.Contains("==haspaynoad==", Play.Capture(ad.showInsert));
        Assert.DoesNotContain("android: showInsert()", Play.Capture(ad.showInsert));
        // A new run without ggtype falls back to strategy zero, which refuses interstitials.
        Play.Run("wait 0.1", cn: true);
        Assert.Contains("==ggtype == 0==", Play.Capture(ADManager._instance.showInsert));
    }

    [Fact]
    public void RewardedVideoUnderStrategyZeroIsGrantedAtOnce()
    {
        // Under cn with the default strategy, tapping locked level 4 unlocks it without calling
        // showVideo.
        string output = Play.Run("wait 1\nclick play\ntap 4", cn: true);
        Assert.DoesNotContain("android: showVideo()", output);
        Assert.Equal("Unlock", PlayerPrefs.GetString("4"));
        Assert.False(Play.Any("4").transform.Find("lock").gameObject.activeSelf);
    }

    [Fact]
    public void LockedLevelStaysLockedWhenTheVideoFails()
    {
        // Without cn a video is requested, and a failure followed by a close leaves key "4" empty
        // and the lock visible.
        string output = Play.Run("wait 1\nclick play\ntap 4\nandroid onVideoFailed\nandroid onVideoClose");
        Assert.Contains("android: showVideo()", output);
        Assert.Equal("", PlayerPrefs.GetString("4"));
        Assert.True(Play.Any("4").transform.Find("lock").gameObject.activeSelf);
    }

    [Fact]
    public void UnlockedCountRisesOnlyFromTheHighestLevel()
    {
        Play.ToLevel(1);
        PlayerPrefs.SetInt("unloprefs", 3);
        var game = Play.Get<gameplayController>("GameController");
        // The current level (1) is below the unlocked count (3), so winning leaves the count
        // unchanged.
        game.showWinpanel();
        Assert.Equal(3, PlayerPrefs.GetInt("unloprefs"));
        // Once the current level equals the unlocked count, a win raises the count to 4 and writes
        // "Unlock" under key "4".
        PlayerPrefs.SetInt("letoloPrefs", 3);
        game.showWinpanel();
        Assert.Equal(4, PlayerPrefs.GetInt("unloprefs"));
        Assert.Equal("Unlock", PlayerPrefs.GetString("4"));
        // Two wins leave adscoprefs at 2, and a single loss resets it to 0.
        Assert.Equal(2, PlayerPrefs.GetInt("adscoprefs"));
        game.showLosepanel();
        Assert.Equal(0, PlayerPrefs.GetInt("adscoprefs"));
    }

    [Fact]
    public void NextAfterLevelTenIsLevelOne()
    {
        Play.ToLevel(10);
        Play.Get<gameplayController>("GameController").showWinpanel();
        // Winning level 10 unlocks no level "11".
        Assert.Equal("", PlayerPrefs.GetString("11"));
        Play.More("click next\nwait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("letoloPrefs"));
        Assert.NotNull(Play.Find("demo 1"));
    }

    [Fact]
    public void TimeKitIsCappedAtTheLevelsFullTime()
    {
        Play.ToLevel(2);
        // After 5 s the time kit refills the timer, but only up to level 2's full 70 s.
        Play.More("wait 5\ngoto timekit");
        Assert.InRange(Play.Get<gameplayController>("GameController").currentLevelTimer, 69.9f, 70);
    }

    [Fact]
    public void BuzzerSoundsOnlyUnderFifteenPercentOfTheTime()
    {
        Play.ToLevel(1);
        var game = Play.Get<gameplayController>("GameController");
        var buzzer = Play.Get<AudioSource>("buzzer");
        // At 9.1 s the buzzer stays muted, and about 0.1 s later it sounds, so the threshold lies
        // between these readings.
        game.currentLevelTimer = 9.1f;
        Play.More("wait 0.05");
        Assert.True(buzzer.mute);
        Play.More("wait 0.1");
        Assert.False(buzzer.mute);
    }
}
