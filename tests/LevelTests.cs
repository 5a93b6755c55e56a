/*
 * Plays the Demo briefing and the gameplay levels through typed commands and zone "goto"s, then
 * checks the resulting objects, texts, fill amounts, sounds, scene loads and saved prefs. Most
 * tests enter a level through Play.ToLevel and then step time with "wait". Play.Find only sees
 * active objects, so a null result means hidden or destroyed. Play.Any also finds inactive ones,
 * so a null there means removed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The briefing, the level run, its missions, zones, buttons,
// hints and scene pieces.
public class LevelTests
{
    [Fact]
    public void BriefingTypesTheMissionThenOffersPlay()
    {
        // Level 2 is locked, so the first tap starts a video. After onVideoComplete, the second
        // tap selects the level.
        Play.Run("wait 1.5\nclick play\ntap 2\nandroid onVideoComplete\ntap 2\nclick levelplay\nwait 0.2");
        Assert.NotNull(Play.Find("demo 2"));
        Assert.Null(Play.Find("demo 1"));
        string statement = "关卡 2：把两名伤员送到救援点。", typed = Play.Get<Text>("missionText").text;
        // The mission text is typed out in pieces: 0.2 s in, only 1 to 4 characters of the
        // statement are shown.
        Assert.StartsWith(typed, statement);
        Assert.InRange(typed.Length, 1, 4);
        string output = Play.More("wait 1");
        // One second later the whole statement is shown, the briefing has closed and the typing
        // sound is muted.
        Assert.Equal(statement, Play.Get<Text>("missionText").text);
        Assert.Null(Play.Find("briefing"));
        Assert.True(Play.Get<AudioSource>("typingSound").mute);
        Assert.Contains("android: showInsert()", Play.More("wait 0.5"));
        // The play button is still hidden 0.5 s after the briefing ends. It appears within the
        // next 1.5 s and loads gameplay with the Level 2 prefab.
        Assert.Null(Play.Find("play"));
        Play.More("wait 1.5");
        Assert.Contains("[scene] gameplay", Play.More("click play\nwait 0.2"));
        Assert.NotNull(Play.Find("Level 2(Clone)"));
    }

    [Fact]
    public void DemoCharacterWalksItsPathWaitingAtThePoints()
    {
        Play.Run("wait 1.5\nclick play\nclick levelplay\nwait 1.8");
        var character = Play.Find("character").transform;
        // The demo character is still at the origin 1.8 s in. About 4 s later it has reached x
        // between 7 and 8.
        Assert.Equal(Vector3.zero, character.position);
        Play.More("wait 4");
        Vector3 waiting = character.position;
        Assert.InRange(waiting.x, 7, 8);
        Play.More("wait 1");
        // It then stays put for a full second at that point.
        Assert.Equal(waiting, character.position);
        Play.More("wait 5");
        // Next it moves on to z between 7 and 8. After 20 more seconds it is back inside the 8.5
        // bounds.
        Assert.InRange(character.position.z, 7, 8);
        Play.More("wait 20");
        Assert.True(character.position.x < 8.5f && character.position.z < 8.5f);
    }

    [Fact]
    public void LevelOneShowsItsTutorialAndLosesWhenTimeRunsOut()
    {
        Play.ToLevel(1);
        Assert.NotNull(Play.Find("Level 1(Clone)"));
        Assert.NotNull(Play.Find("parcel1"));
        Play.More("wait 2");
        // tutorial1 appears within 2 s, plays "default" once, and gives way to tutorial2 about 7 s
        // in.
        Assert.NotNull(Play.Find("tutorial1"));
        Play.More("wait 4");
        Assert.Equal(new[] { "default" }, Play.Get<Animation>("tutorial1").played);
        Play.More("wait 1");
        Assert.Null(Play.Find("tutorial1"));
        Assert.NotNull(Play.Find("tutorial2"));
        Assert.InRange(Play.Get<Image>("timer").fillAmount, 0.85f, 0.9f);
        Play.More("wait 45");
        // The buzzer is unmuted by 52 s, but the lose panel appears only later, between 52 and 60
        // s.
        Assert.False(Play.Get<AudioSource>("buzzer").mute);
        Assert.Null(Play.Find("losePanel"));
        Play.More("wait 8");
        Assert.NotNull(Play.Find("losePanel"));
        // A loss sets both somuexprefs and adscoprefs to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("somuexprefs"));
        Assert.Equal(1, PlayerPrefs.GetInt("adscoprefs"));
        // With no level saved, the gameplay scene loads level 1.
        Play.Run("wait 1.5\nclick play\nclick levelplay\nwait 0.5\nmenu SDKTool/清除\nclick skip\nwait 0.5");
        Assert.NotNull(Play.Find("Level 1(Clone)"));
    }

    [Fact]
    public void DeliveringEveryParcelWinsAndUnlocksTheNextLevel()
    {
        Play.ToLevel(1);
        // Entering the pickup zone plays "blackscreen" and shows the destination. A second later
        // the parcel hangs under carryPoint and the panel is gone.
        Play.More("goto missionsp");
        Assert.NotNull(Play.Find("blackPanel"));
        Assert.Equal(new[] { "blackscreen" }, Play.Get<Animation>("blackPanel").played);
        Assert.NotNull(Play.Find("destination"));
        Play.More("wait 1");
        Assert.Equal("carryPoint", Play.Find("parcel1").transform.parent.name);
        Assert.Null(Play.Find("blackPanel"));
        // Entering the drop zone shows the message, plays footsteps once, and removes the marker
        // and destination.
        Play.More("goto missionep");
        Assert.Equal("包裹已送达", Play.Get<Text>("message").text);
        Assert.NotNull(Play.Find("message"));
        Assert.Equal(1, Play.Get<AudioSource>("footsteps").plays);
        Assert.Null(Play.Find("marker"));
        Assert.Null(Play.Find("destination"));
        Play.More("wait 1");
        Assert.Null(Play.Any("parcel1"));
        // One of two parcels delivered gives 0.5, and the next parcel is then shown.
        Assert.Equal(0.5f, Play.Get<Image>("progressbar").fillAmount);
        Assert.NotNull(Play.Find("parcel2"));
        Play.More("goto missionsp\nwait 1.5\ngoto missionep\nwait 1");
        Assert.Equal(1f, Play.Get<Image>("progressbar").fillAmount);
        // The last delivery fills the bar to 1. Within 2 s, "gamewin" is printed, the win panel
        // opens and the GameController's audio plays once.
        string output = Play.More("wait 2");
        Assert.Contains("gamewin", output);
        Assert.NotNull(Play.Find("winPanel"));
        Assert.Equal(1, Play.Get<AudioSource>("GameController").plays);
        // Winning level 1 saves "2" as "Unlock" and sets unloprefs to 2.
        Assert.Equal("Unlock", PlayerPrefs.GetString("2"));
        Assert.Equal(2, PlayerPrefs.GetInt("unloprefs"));
        Assert.Equal(1, PlayerPrefs.GetInt("somuexprefs"));
        Assert.Equal(1, PlayerPrefs.GetInt("adscoprefs"));
    }

    [Fact]
    public void WaterMissionBringsOutTheBodyFromItsReplacement()
    {
        Play.ToLevel(5);
        Assert.NotNull(Play.Find("drowning1"));
        Assert.Null(Play.Find("body1"));
        // In level 5 the repBody zone removes drowning1 entirely and shows body1 in its place.
        Play.More("goto repBody\nwait 0.2");
        Assert.Null(Play.Any("drowning1"));
        Assert.NotNull(Play.Find("body1"));
        Play.More("goto missionsp\nwait 1.5\ngoto missionep\nwait 1.5");
        // The delivery message differs here, and the next drowning figure follows.
        Assert.Equal("干得漂亮", Play.Get<Text>("message").text);
        Assert.NotNull(Play.Find("drowning2"));
    }

    [Fact]
    public void StayingInBombZonesDefusesThemOneAfterAnother()
    {
        Play.ToLevel(3);
        // The bomb timer starts empty on entry and is a little over half full after 1 s, so a
        // defuse takes about 2 s.
        Play.More("goto bomb1");
        Assert.NotNull(Play.Find("bombTimer"));
        Assert.InRange(Play.Get<Image>("bombTimerImage").fillAmount, 0, 0.05f);
        Play.More("wait 1");
        Assert.InRange(Play.Get<Image>("bombTimerImage").fillAmount, 0.5f, 0.6f);
        // Leaving the zone hides the timer. Re-entering starts it from empty again, not from where
        // it stopped.
        Play.More("goto insp");
        Assert.Null(Play.Find("bombTimer"));
        Play.More("goto bomb1");
        Assert.InRange(Play.Get<Image>("bombTimerImage").fillAmount, 0, 0.05f);
        // 2.1 s of staying removes the bomb, shows the defuse message and reveals the next bomb.
        Play.More("wait 2.1");
        Assert.Null(Play.Any("bomb1"));
        Assert.Equal("炸弹已拆除", Play.Get<Text>("message").text);
        Assert.NotNull(Play.Find("bomb2"));
        Play.More("goto bomb2\nwait 2.1");
        // Defusing the last bomb wins within 2 s.
        Assert.Contains("gamewin", Play.More("wait 2"));
        // Level 4: a bomb defused after the delivery is done shows the next bomb and its message.
        Play.ToLevel(4);
        Play.More("goto missionsp\nwait 1.5\ngoto missionep\nwait 1.5\ngoto bomb1\nwait 2.1");
        Assert.Equal("炸弹已拆除", Play.Get<Text>("message").text);
        Assert.NotNull(Play.Find("bomb2"));
    }

    [Fact]
    public void LevelNineShowsItsDeliveriesOnlyOnceItsBombsAreDefused()
    {
        Play.ToLevel(9);
        Assert.Null(Play.Find("body1"));
        // Level 9's body appears only after both bombs are defused. No win follows, because its
        // deliveries are still left.
        Play.More("goto bomb1\nwait 2.1\ngoto bomb2\nwait 2.1");
        Assert.NotNull(Play.Find("body1"));
        Assert.DoesNotContain("gamewin", Play.More("wait 2"));
    }

    [Fact]
    public void TimeKitWarningAndGameOverZones()
    {
        Play.ToLevel(1);
        // Picking up the time kit after 20 s leaves 51 to 52 s on the timer, shows its message and
        // removes the kit.
        Play.More("wait 20\ngoto timekit");
        var game = Play.Get<gameplayController>("GameController");
        Assert.InRange(game.currentLevelTimer, 51, 52);
        Assert.Equal("时间++", Play.Get<Text>("message").text);
        Assert.Null(Play.Any("timekit"));
        // The Warning zone shows its message and the black panel for one second. It does not end
        // the level.
        Play.More("goto Warning");
        Assert.Equal("时间不多了，拯救人们！", Play.Get<Text>("message").text);
        Assert.NotNull(Play.Find("blackPanel"));
        Play.More("wait 1");
        Assert.Null(Play.Find("blackPanel"));
        Assert.Null(Play.Find("message"));
        Assert.Null(Play.Find("losePanel"));
        // The GameOver zone opens the lose panel at once.
        Play.More("goto GameOver");
        Assert.NotNull(Play.Find("losePanel"));
    }

    [Fact]
    public void PauseResumeHomeReplayNextAndCloseNoVideo()
    {
        Play.ToLevel(1);
        var game = Play.Get<gameplayController>("GameController");
        // Pausing sets timeScale to 0 and requests an interstitial.
        string output = Play.More("click pause\nwait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("android: showInsert()", output);
        float left = game.currentLevelTimer;
        // The resume button shows only 1 to 2 s after pausing. The timer stands still through the
        // pause.
        Assert.Null(Play.Find("resume"));
        Play.More("wait 1");
        Assert.NotNull(Play.Find("resume"));
        Assert.Equal(left, game.currentLevelTimer);
        // Resuming restores timeScale 1, closes the pause panel and the timer counts down again.
        Play.More("click resume\nwait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Play.Find("pausePanel"));
        Assert.True(game.currentLevelTimer < left);
        Play.Any("novideoPanel").SetActive(true);
        Play.More("click closenovideo");
        Assert.Null(Play.Find("novideoPanel"));
        // Going home from the pause panel loads the menu with timeScale back at 1.
        Assert.Contains("[scene] mainmenu", Play.More("click pause\nclick home\nwait 0.3"));
        Assert.Equal(1, Time.timeScale);
        Play.ToLevel(1);
        // Replay from the lose panel reloads Demo and keeps letoloPrefs at 1. Winning and pressing
        // next sets it to 2 and shows demo 2.
        Assert.Contains("[scene] Demo", Play.More("goto GameOver\nclick replay\nwait 0.3"));
        Assert.Equal(1, PlayerPrefs.GetInt("letoloPrefs"));
        Play.More("click skip\nwait 0.5\ngoto missionsp\nwait 1.5\ngoto missionep\nwait 1.5\ngoto missionsp\nwait 1.5\ngoto missionep\nwait 3");
        Assert.Contains("[scene] Demo", Play.More("click next\nwait 0.3"));
        Assert.Equal(2, PlayerPrefs.GetInt("letoloPrefs"));
        Assert.NotNull(Play.Find("demo 2"));
    }

    [Fact]
    public void HintZonesFadeTheirMessageInAndOutAndClicksLockTheCursor()
    {
        Play.ToLevel(1);
        // One second inside the hint zone fades the GUI message up to alpha 0.5.
        Play.More("goto hintMove\nwait 1");
        Assert.Contains(Engine.gui, g => g.Contains("\"用摇杆移动，按住 Run 奔跑\" alpha 0.5"));
        // Half a second after leaving, it is fading down at alpha 0.2 and the zone object is gone.
        Play.More("goto insp\nwait 0.5");
        Assert.Contains(Engine.gui, g => g.Contains("\"用摇杆移动，按住 Run 奔跑\" alpha 0.2"));
        Assert.Null(Play.Any("hintMove"));
        // Mouse0 locks and hides the cursor. Escape shows it again.
        Play.More("press mouse0");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Play.More("press Escape");
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void ArrowBobsRouterSpinsOverlayHidesAndPathIsDrawnClosed()
    {
        Play.Run("wait 1.5\nclick play\nclick levelplay\nwait 0.5");
        var router = Play.Find("router").transform;
        Play.More("wait 0.1");
        // The router has already turned 0.1 s into the demo.
        Assert.NotEqual(0, router.rotation.eulerAngles.z);
        Play.More("click skip\nwait 0.5");
        Assert.NotNull(Play.Find("overlay"));
        var arrow = Play.Find("Arrow").transform;
        // low starts high and high starts low, so the first sample sets both. The 100 samples
        // cover 10 s of the arrow's motion.
        float low = 9, high = 0;
        for (int i = 0; i < 100; i++)
        {
            Play.More("wait 0.1");
            low = System.Math.Min(low, arrow.position.y);
            high = System.Math.Max(high, arrow.position.y);
        }
        // The arrow must dip below 2.4 and rise above 3.6. By the end of the 10 s, the overlay is
        // gone.
        Assert.True(low < 2.4f && high > 3.6f);
        Assert.Null(Play.Find("overlay"));
        var lines = Engine.DrawGizmos();
        // The path is drawn as four gizmo lines. The last one joins the final point back to the
        // origin, closing the loop.
        Assert.Equal(4, lines.Count);
        Assert.Equal("line (0.00, 0.00, 10.00) -> (0.00, 0.00, 0.00)", lines[3]);
    }
}

// Revive on the lose panel.
public class ReviveTests
{
    [Fact]
    public void ReviveGoesOnAfterACompletedVideoAndShowsNoVideoPanelWhenItFails()
    {
        Play.ToLevel(1);
        // After 61 s the level is lost. The revive button prints showVideo, but the lose panel
        // stays until the video completes.
        Play.More("wait 61");
        Assert.NotNull(Play.Find("losePanel"));
        Assert.Contains("android: showVideo()", Play.More("click revive"));
        Assert.NotNull(Play.Find("losePanel"));
        Play.More("android onVideoComplete\nwait 1");
        Assert.Null(Play.Find("losePanel"));
        var game = Play.Get<gameplayController>("GameController");
        // A completed revive closes the panel, leaves 10 to 11.5 s on the timer and sets reviprefs
        // to 1.
        Assert.InRange(game.currentLevelTimer, 10, 11.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("reviprefs"));
        // A failed revive video shows the no-video panel over the lose panel, which stays open.
        Play.More("goto GameOver\nclick revive\nandroid onVideoFailed");
        Assert.NotNull(Play.Find("novideoPanel"));
        Assert.NotNull(Play.Find("losePanel"));
    }
}
