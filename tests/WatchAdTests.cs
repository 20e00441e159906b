/*
 * Tests WatchAdPanel, found as "WatcchPanel", on Home and in LevelCommonScene. It covers the
 * cooldown measured from Pref.WatchRewardedLastTime, the countdown text in each scene's format,
 * the busy response during cooldown, the gem reward, and pausing time and music while an ad is
 * open. Tests set WatchRewardedLastTime after the load and then wait just over a second so the
 * panel refreshes from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WatchAdTests : GameTest
{
    [Theory]
    [InlineData("Home", @"^0 min 1[45] sec$")]
    [InlineData("LevelCommonScene", @"^0:1[45]$")]
    public void CountdownShowsTimeLeftInTheLocationsFormat(string scene, string pattern)
    {
        Pref.TutorialPlayed = true;
        Load(scene);
        Pref.WatchRewardedLastTime = DateTime.Now.AddSeconds(-45);
        EngineHost.Wait(1.1f);
        var panel = Find<WatchAdPanel>("WatcchPanel");
        Assert.Matches(pattern, panel.txtRemainingTime.GetComponent<Text>().text);
        Assert.True(panel.pnlAdNotAvailable.activeSelf);
        Assert.False(panel.pnlAdAvailable.activeSelf);
    }

    [Theory]
    [InlineData("Home", "button NOTRDY_WATCH_AD_BUTTON BUSY")]
    [InlineData("LevelCommonScene", "button NOTRDY_WATCH_AD_IN_GAME_BUTTON BUSY")]
    public void ButtonDuringCooldownShakesAndLogsBusy(string scene, string log)
    {
        Pref.TutorialPlayed = true;
        Load(scene);
        // A cooldown that has just started makes the click log a busy line tagged by location and
        // shake the TV holder with iTween. No video starts and no gems are given.
        Pref.WatchRewardedLastTime = DateTime.Now;
        Send("WatcchPanel", "btn_ShowRewarded_Clicked");
        Assert.True(Logged(log));
        Assert.NotNull(Find<WatchAdPanel>("WatcchPanel").pnlImgTvHolder.GetComponent<iTween>());
        Assert.False(Logged("startRewardVideoActivity"));
        Assert.Equal(0, Pref.Gems);
    }

    // Seed 8 draws the top of the gem range, seed 14 the bottom.
    [Theory]
    [InlineData("Home", false, 8)]
    [InlineData("LevelCommonScene", true, 14)]
    public void RewardedVideoGivesGemsAndSavesTheCooldown(string scene, bool inGame, int seed)
    {
        Pref.TutorialPlayed = true;
        Load(scene);
        UnityEngine.Random.InitState(seed);
        Send("WatcchPanel", "btn_ShowRewarded_Clicked");
        EngineHost.Wait(1f);
        var saved = IOManager.SingleInstance.LoadUserPref();
        // The reward is 6 to 12 gems; the two seeds cover both ends. The cooldown start is saved,
        // WatchRewardedInGame records whether the video was watched in game, the gem label is
        // updated and the countdown starts.
        Assert.InRange(saved.Gems, 6, 12);
        Assert.InRange(DateTime.Now - saved.WatchRewardedLastTime, TimeSpan.Zero, TimeSpan.FromSeconds(10));
        Assert.Equal(inGame, saved.WatchRewardedInGame);
        Assert.Equal(saved.Gems.ToString(), Find<Text>("txtGems").text);
        Assert.True(Find<WatchAdPanel>("WatcchPanel").IsCountDownActive());
    }

    [Fact]
    public void AdOpenPausesTimeUntilTheStatusPollTenSecondsLater()
    {
        Load("LevelCommonScene");
        // The log is cleared so only lines after onOpen count. Time stays paused and music silent
        // at 9.8 seconds; by 10.2 seconds the status poll has restored both.
        EngineHost.Log.Clear();
        Find<WatchAdPanel>("WatcchPanel").onOpen(null, "admob");
        EngineHost.Wait(9.8f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Logged("play music"));
        Assert.True(Logged("video IN_GAME_BUTTON IMPRESSION"));
        EngineHost.Wait(0.4f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Logged("play music BackgroundMusic"));
    }

    [Fact]
    public void AdCloseRestoresMusicAndTime()
    {
        Pref.TutorialPlayed = true;
        Load("Home");
        // Unlike onOpen, onClose restores time and music at once, with no wait.
        Time.timeScale = 0;
        EngineHost.Log.Clear();
        Find<WatchAdPanel>("WatcchPanel").onClose(null, "admob");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Logged("play music BackgroundMusic"));
        Assert.True(Logged("video HOME_BUTTON CLOSE"));
    }

    [Theory]
    [InlineData(59, true)]
    [InlineData(61, false)]
    public void CooldownLastsSixtySeconds(int secondsAgo, bool active)
    {
        Pref.TutorialPlayed = true;
        Load("Home");
        Pref.WatchRewardedLastTime = DateTime.Now.AddSeconds(-secondsAgo);
        EngineHost.Wait(1.1f);
        var panel = Find<WatchAdPanel>("WatcchPanel");
        Assert.Equal(active, panel.IsCountDownActive());
        Assert.Equal(!active, panel.pnlAdAvailable.activeSelf);
        Assert.Equal(!active, panel.imgNotificationIconForAds.activeSelf);
    }
}
