/*
 * Runs the main menu through typed clicks and taps, and checks its panels, button reveal, saved
 * sound and music settings, level locks and selection, and the loading of the chosen level.
 * Settings saved in PlayerPrefs are checked both in the menu and in the level scenes that read
 * them. The language test switches CurrentUICulture and restores it afterwards.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu, the sound and music settings, level selection and language.
public class MenuTests
{
    [Fact]
    public void MainMenuOpensWithLevelOneAndRevealsItsButtonsOneByOne()
    {
        // A fresh start saves level 1 as "Unlock" and sets unloprefs to 1. After 0.6 s play is
        // shown but settings is not yet, because the buttons appear one by one.
        Play.Run("wait 0.6");
        Assert.Equal("Unlock", PlayerPrefs.GetString("1"));
        Assert.Equal(1, PlayerPrefs.GetInt("unloprefs"));
        Assert.NotNull(Play.Find("play"));
        Assert.Null(Play.Find("settings"));
        // The eight clicks here count seven plays of clickSound. more and privacy print their
        // platform calls, and play requests an interstitial within 0.5 s.
        string output = Play.More("wait 1\nclick settings\nclick closesettings\nclick exit\nclick exitno\nclick more\nclick rateus\nclick privacy\nclick play");
        Assert.Null(Play.Find("settingsPanel"));
        Assert.Null(Play.Find("exitPanel"));
        Assert.Contains("android: more()", output);
        Assert.Contains("android: yszc()", output);
        Assert.Contains("android: showInsert()", Play.More("wait 0.5"));
        Assert.Equal(new[] { "default" }, Play.Get<Animation>("more").played);
        Assert.Equal(7, Play.Get<AudioSource>("clickSound").plays);
        // The unlocked level 1 shows its Text and hides its lock. Locked level 2 shows its lock.
        Assert.NotNull(Play.Find("1").transform.Find("Text"));
        Assert.True(Play.Any("1").transform.Find("Text").gameObject.activeSelf);
        Assert.False(Play.Any("1").transform.Find("lock").gameObject.activeSelf);
        Assert.True(Play.Any("2").transform.Find("lock").gameObject.activeSelf);
        // exityes ends the application, as recorded by Engine.quit.
        Play.More("click levelback\nclick exit\nclick exityes");
        Assert.NotNull(Play.Find("mainMenuPanel"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuShowsTheSavedSoundAndMusicSettings()
    {
        Play.Run("wait 0.1");
        // A saved 1 means off: after reloading the menu, the off buttons are shown and the
        // background music is muted.
        PlayerPrefs.SetInt("soprefs", 1);
        PlayerPrefs.SetInt("muprefs", 1);
        SceneManager.LoadScene("mainmenu");
        Play.More("wait 0.1");
        Assert.True(Play.Any("soundoff").activeSelf);
        Assert.False(Play.Any("soundon").activeSelf);
        Assert.True(Play.Any("musicoff").activeSelf);
        Assert.True(Play.Get<AudioSource>("backgroundMusic").mute);
    }

    [Fact]
    public void SoundAndMusicButtonsSaveAndMuteAndLevelsApplyThem()
    {
        // The on buttons turn a setting off: clicking soundon saves soprefs 1, mutes the click
        // sound and swaps in the soundoff button.
        Play.Run("wait 1\nclick settings\nclick soundon\nclick musicon");
        Assert.Equal(1, PlayerPrefs.GetInt("soprefs"));
        Assert.True(Play.Get<AudioSource>("clickSound").mute);
        Assert.True(Play.Get<AudioSource>("backgroundMusic").mute);
        Assert.True(Play.Find("soundoff").activeSelf && Play.Find("soundon") == null);
        // The level scene applies the saved settings too, muting footsteps, music and, by 52 s,
        // the buzzer.
        Play.More("click levelback\nclick closesettings\nclick play\nclick levelplay\nwait 0.5\nclick skip\nwait 0.5");
        Assert.True(Play.Get<AudioSource>("footsteps").mute);
        Assert.True(Play.Get<AudioSource>("music").mute);
        Play.More("wait 52");
        Assert.True(Play.Get<AudioSource>("buzzer").mute);
        SceneManager.LoadScene("mainmenu");
        // Clicking the off buttons saves 0 for both and unmutes the menu sources. The level's
        // music and buzzer then play.
        Play.More("wait 1\nclick settings\nclick soundoff\nclick musicoff");
        Assert.Equal(0, PlayerPrefs.GetInt("soprefs"));
        Assert.Equal(0, PlayerPrefs.GetInt("muprefs"));
        Assert.False(Play.Get<AudioSource>("clickSound").mute);
        Assert.False(Play.Get<AudioSource>("backgroundMusic").mute);
        Play.More("click closesettings\nclick play\nclick levelplay\nwait 0.5\nclick skip\nwait 0.5");
        Assert.False(Play.Get<AudioSource>("music").mute);
        Play.More("wait 52");
        Assert.False(Play.Get<AudioSource>("buzzer").mute);
        // Losing mutes the music and footsteps even with sound and music on.
        Play.More("goto GameOver");
        Assert.True(Play.Get<AudioSource>("music").mute);
        Assert.True(Play.Get<AudioSource>("footsteps").mute);
    }

    [Fact]
    public void TappingLevelsSelectsUnlockedOnesAndUnlocksLockedOnesByVideo()
    {
        // Tapping an unlocked level plays its "default" animation and names it as selected.
        string output = Play.Run("wait 1\nclick play\ntap 1");
        Assert.Equal(new[] { "default" }, Play.Get<Animation>("1").played);
        Assert.Equal("关卡 1", Play.Get<Text>("selectedLevel").text);
        // Tapping locked level 3 starts a video but keeps it locked until the video completes.
        // After that it is saved as "Unlock" and the tap selects it.
        output = Play.More("tap 3");
        Assert.Contains("android: showVideo()", output);
        Assert.True(Play.Any("3").transform.Find("lock").gameObject.activeSelf);
        Play.More("android onVideoComplete\ntap 3");
        Assert.Equal("Unlock", PlayerPrefs.GetString("3"));
        Assert.False(Play.Any("3").transform.Find("lock").gameObject.activeSelf);
        Assert.Equal("关卡 3", Play.Get<Text>("selectedLevel").text);
        // A failed video for level 5 neither unlocks it nor changes the selection.
        Play.More("tap 5\nandroid onVideoFailed");
        Assert.Equal("关卡 3", Play.Get<Text>("selectedLevel").text);
        Assert.NotEqual("Unlock", PlayerPrefs.GetString("5"));
        // levelplay saves the chosen level to letoloPrefs, shows a loading bar that is already
        // past 0.1, and loads Demo within 0.2 s.
        Play.More("click levelplay");
        Assert.Equal(3, PlayerPrefs.GetInt("letoloPrefs"));
        Assert.NotNull(Play.Find("loadingPanel"));
        Assert.True(Play.Get<Image>("loadimg").fillAmount > 0.1f);
        Assert.Contains("[scene] Demo", Play.More("wait 0.2"));
    }

    [Fact]
    public void LabelsFollowTheSystemLanguage()
    {
        var culture = CultureInfo.CurrentUICulture;
        // CurrentUICulture is restored in finally, so a failed assert cannot leave later tests
        // running under the wrong language.
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Play.Run("wait 0.1");
            Assert.NotNull(Play.Find("title_cn"));
            Assert.Null(Play.Find("title_en"));
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Play.Run("wait 0.1");
            Assert.Null(Play.Find("title_cn"));
            Assert.NotNull(Play.Find("title_en"));
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }
}
