/*
 * Run-level checks in which the local StartRun seeds coins, an optional saved GroundID and unmuted
 * music before calling the base StartRun. Calls with no arguments reach the base StartRun instead.
 * Tests advance time, sometimes moving timeSurvive forward, to reach events tied to distance. They
 * cover the starting state of a run, the ad banner every second run, the distance display and
 * speed, the UFO scene switch, the boss, scrolling of ground and background, pausing and the pause
 * panel buttons.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{

    void StartRun(int groundId, int coins = 0)
    {
        ObscuredPrefs.SetInt("Coin", coins);
        // A negative groundId keeps whatever GroundID is already stored; a non-negative one is
        // saved before the run reads it.
        if (groundId >= 0) ObscuredPrefs.SetInt("GroundID", groundId);
        ObscuredPrefs.SetBool("MuteMusic", false);
        base.StartRun(0f);
    }

    static int Count(string name) { return Engine.Active.Count(g => g.name == name); }

    [Fact]
    public void ARunStartsOnTheSavedScene()
    {
        StartRun(3, 50);
        Assert.Equal("50", Get<Text>("coinUIText").text);
        Assert.NotNull(Find("redHeart3"));
        Assert.Equal(1, Gm.timeSurvive);
        Assert.Equal(3f, Gm.gameSpeed);
        Assert.Equal(1, Count("backGround3(Clone)"));
        Assert.Equal(1, Count("ground3(Clone)"));
        Assert.NotNull(Find("bgMusic3"));
        Assert.Null(Find("bgMusic0"));
        // Starting on scene 3 saves GroundID 0 for the next run, because the index wraps after 3.
        Assert.Equal(0, ObscuredPrefs.GetInt("GroundID"));
        Assert.Equal(1, ObscuredPrefs.GetInt("PlayTimeCounter"));
        // Traps stay off until some moment between 12.9 and 13.1 seconds into the run.
        Run("wait 12.9");
        Assert.False(Gm.enableTrap);
        Run("wait 0.2");
        Assert.True(Gm.enableTrap);
    }

    [Theory]
    [InlineData(1, false, true)]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    public void AdsComeEverySecondRunUnlessRemoved(int runsBefore, bool removed, bool ads)
    {
        // ShowAds holds the count of earlier runs. With 1 the new run shows a banner and with 0 it
        // does not, while RemovedAds suppresses the banner even at 1.
        ObscuredPrefs.SetInt("ShowAds", runsBefore);
        ObscuredPrefs.SetBool("RemovedAds", removed);
        Start();
        Run("click MainMenu LoadGame");
        Assert.Equal(ads, Seen().Contains("[ad] banner"));
    }

    [Fact]
    public void TheDistanceCountsUpAndTheSpeedRises()
    {
        StartRun();
        Run("wait 0.75");
        Assert.Matches("^000[01][0-9]M$", Get<Text>("distanceRan").text);
        // Moving timeSurvive to 148 and waiting 0.2 s takes the shown distance to 152 and the
        // speed from its starting 3 to 3.1.
        Gm.timeSurvive = 148;
        Run("wait 0.2");
        Assert.Equal(3.1f, Gm.gameSpeed, 3);
        Assert.Equal("00152M", Get<Text>("distanceRan").text.Substring(0, 6));
    }

    [Fact]
    public void AUfoChangesTheScene()
    {
        StartRun(1);
        // From 808 a scene change must be pending within 0.2 s. The UFO and fade follow within 3
        // s, and the switch from scene 1 to scene 2 completes within 3 more.
        Gm.timeSurvive = 808;
        Run("wait 0.2");
        Assert.True(Gm.gonnaChange);
        Run("wait 3");
        Assert.NotNull(Find("UFO(Clone)"));
        Assert.NotNull(Find("fadeScreen"));
        Assert.True(Find("Player").GetComponent<Rigidbody2D>().isKinematic);
        Assert.Contains("♪ sceneSwitch", Seen());
        Run("wait 3");
        Assert.Null(Find("UFO(Clone)"));
        Assert.Null(Find("fadeScreen"));
        Assert.Equal(2, Gm.currentScene);
        Assert.Equal(1, Count("ground2(Clone)"));
        Assert.Equal(1, Count("backGround2(Clone)"));
        Assert.DoesNotContain(Engine.Active, g => new[] { "backGround1", "ground1", "space1" }.Any(g.name.StartsWith));
        Assert.NotNull(Find("bgMusic2"));
        Assert.False(Gm.gonnaChange);
    }

    [Fact]
    public void ABossComesEvery990Metres()
    {
        StartRun();
        // From 988 the 990 mark is passed within 0.2 s, so a boss spawns and then moves left of x
        // = 9 within five seconds.
        Gm.timeSurvive = 988;
        Run("wait 0.2");
        var boss = Find("Boss(Clone)");
        Assert.NotNull(boss);
        Run("wait 5");
        Assert.True(boss.transform.position.x < 9f);
    }

    [Fact]
    public void TheWorldScrolls()
    {
        StartRun(0);
        var first = Find("ground0(Clone)");
        var firstBackground = Find("backGround0(Clone)");
        var x = first.transform.position.x;
        Run("wait 1");
        Assert.True(first.transform.position.x < x - 2.5f);
        Assert.Equal(1, Count("space0(Clone)"));
        Assert.True(Engine.Active.Count(g => g.name.StartsWith("backGround0")) >= 2);
        Run("wait 3");
        Assert.Equal(2, Engine.Active.Count(g => g.GetComponent<Ground>() != null));
        Run("wait 4");
        Assert.False(first);
        // While a scene change is pending, new grounds must be plain ground0 pieces at y = -4.5.
        // The first background must also outlive the first ground by several seconds.
        Gm.gonnaChange = true;
        var before = Engine.Active.Where(g => g.GetComponent<Ground>() != null).ToList();
        Run("wait 8");
        var middle = Engine.Active.Where(g => g.GetComponent<Ground>() != null && !before.Contains(g)).ToList();
        Assert.NotEmpty(middle);
        Assert.All(middle, g => { Assert.Equal("ground0(Clone)", g.name); Assert.Equal(-4.5f, g.transform.position.y); });
        Assert.True(firstBackground);
        Run("wait 4");
        Assert.False(firstBackground);
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        StartRun();
        Run("key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("pausePanel"));
        var distance = Gm.timeSurvive;
        // A second Escape while paused must not resume, so timeSurvive stays fixed through the
        // wait and only one Pause button hit is recorded. After ResumeGame, one second adds more
        // than ten to timeSurvive.
        Run("key Escape", "wait 1");
        Assert.Equal(distance, Gm.timeSurvive);
        Assert.Equal(1, AndroidGoogleAnalytics.instance.hits.Count(h => h.EndsWith("Pause button")));
        Run("click GameManager ResumeGame", "wait 1");
        Assert.Null(Find("pausePanel"));
        Assert.True(Gm.timeSurvive > distance + 10);
    }

    [Theory]
    [InlineData("RetryGame", "GamePlay")]
    [InlineData("QuitGame", "MainMenu")]
    [InlineData("Shop", "Shop")]
    public void PausePanelButtonsLeadOn(string button, string scene)
    {
        StartRun();
        Run("wait 2", "click GameManager PauseGame", "click GameManager " + button);
        Assert.Equal(scene, Scene);
        // Every exit from the pause panel restores timeScale to 1, and a retry restarts
        // timeSurvive at 1.
        Assert.Equal(1f, Time.timeScale);
        if (scene == "GamePlay") Assert.Equal(1, Gm.timeSurvive);
    }
}
