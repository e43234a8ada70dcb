/*
 * Checks what ends a run and what follows it. Falling into the Deep pit sets game over, stops the
 * speed and saves distance, speed and coins for a revive. The save-me panel then appears after
 * about two seconds, with a cost that doubles from 500 on each use. Declining shows the game-over
 * panel and, at set play counts, an interstitial ad and a rating prompt. Every test seeds prefs
 * before Start and then drives the game with Run commands.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{

    /// <summary>
    /// Seeds coins and the best distance, plays one second of a run, then reports contact with the
    /// pit; the output is drained afterwards.
    /// </summary>
    void DieInAPit(int coins, int best = 0)
    {
        ObscuredPrefs.SetInt("Coin", coins);
        ObscuredPrefs.SetInt("LongestTimeSurvive", best);
        Start();
        Run("click MainMenu LoadGame", "wait 1", "hit Player Deep");
        Seen();
    }

    [Fact]
    public void FallingInAPitEndsTheRunAndOffersSaveMe()
    {
        DieInAPit(30);
        Assert.True(Gm.gameOver);
        Assert.Equal(0f, Gm.gameSpeed);
        int distance = Gm.timeSurvive;
        // The first run beats a best of 0, so the best and the saved distance both become this
        // run's distance.
        Assert.Equal(distance, ObscuredPrefs.GetInt("LongestTimeSurvive"));
        Assert.Equal(distance, ObscuredPrefs.GetInt("MetterSaved"));
        // The saved speed is 3 even though the live speed is now 0.
        Assert.Equal(3f, ObscuredPrefs.GetFloat("GameSpeedSaved"));
        Gm.AddCoin(7);
        Gm.GameOver();
        // Calling GameOver again after earning 7 must store 30 + 7 = 37 coins.
        Assert.Equal(37, ObscuredPrefs.GetInt("Coin"));
        Assert.Equal(30, ObscuredPrefs.GetInt("CoinEarnedSaved") + 30);
        // The panel is not up 1.9 s after death. By 2.1 s the jump and shoot buttons are gone and
        // the first cost reads 500.
        Run("wait 1.9");
        Assert.Null(Find("saveMePanel"));
        Run("wait 0.2");
        Assert.Null(Find("jumpButton"));
        Assert.Null(Find("shootButton"));
        Assert.Equal("500", Get<Text>("saveMeCostText").text);
    }

    [Fact]
    public void ABestThatIsNotBeatenStays()
    {
        DieInAPit(0, 5000);
        Assert.Equal(5000, ObscuredPrefs.GetInt("LongestTimeSurvive"));
    }

    [Fact]
    public void SaveMeGoesOnWithTheRunAndDoublesItsCost()
    {
        // After every revive, the test expects currentScene to be 2.
        ObscuredPrefs.SetInt("GroundID", 2);
        ObscuredPrefs.SetInt("Coin", 20000);
        Start();
        Run("click MainMenu LoadGame", "wait 1");
        Gm.killedCounter = 4;
        Gm.AddCoin(9);
        Run("hit Player Deep", "wait 2.1");
        int distance = Gm.timeSurvive;
        // Each revive doubles the cost: 20009 − 500 − 1000 − 2000 − 4000 − 8000 leaves 4509 coins.
        var costs = new[] { 500, 1000, 2000, 4000, 8000 };
        int coins = 20009;
        // After each revive the run resumes with the same distance, speed 3, kills and earned
        // coins. The player then dies again, and the next expected distance is read from
        // MetterSaved.
        foreach (var cost in costs)
        {
            Assert.Equal(cost.ToString(), Get<Text>("saveMeCostText").text);
            Run("click saveMePanel SaveMe");
            coins -= cost;
            Assert.Equal(coins, ObscuredPrefs.GetInt("Coin"));
            Assert.Equal(2, Gm.currentScene);
            Assert.Equal(distance, Gm.timeSurvive);
            Assert.Equal(3f, Gm.gameSpeed);
            Assert.Equal(4, Gm.killedCounter);
            Assert.Equal(9, Gm.coinEarned);
            Run("wait 0.1", "hit Player Deep", "wait 2.1");
            distance = ObscuredPrefs.GetInt("MetterSaved");
        }
        // After five revives the cost still reads 8000, and with 4509 coins the click spends
        // nothing and the panel stays.
        Assert.Equal("8000", Get<Text>("saveMeCostText").text);
        Run("click saveMePanel SaveMe");
        Assert.Equal(coins, ObscuredPrefs.GetInt("Coin"));
        Assert.NotNull(Find("saveMePanel"));
    }

    [Fact]
    public void DecliningShowsTheGameOverPanelAndTheInterstitial()
    {
        // ShowAds 1 and a play count of 3 make this death show the interstitial ad and the rating
        // prompt.
        ObscuredPrefs.SetInt("ShowAds", 1);
        ObscuredPrefs.SetInt("PlayTimeCounter", 3);
        DieInAPit(0);
        Gm.killedCounter = 6;
        Gm.AddCoin(12);
        Run("wait 2.1", "click saveMePanel SetActiveGOPanel");
        Assert.Null(Find("saveMePanel"));
        Assert.Equal("6", Get<Text>("killedText").text);
        Assert.Equal(Gm.timeSurvive + "M", Get<Text>("ranText").text);
        Assert.Equal("12", Get<Text>("coinEarnedText").text);
        var seen = Seen();
        Assert.Contains("[ad] interstitial", seen);
        Assert.Contains("[rate us]", seen);
        // Answering the prompt as rated must set RateGame and open the store page.
        Run("answer RATED");
        Assert.True(ObscuredPrefs.GetBool("RateGame"));
        Assert.Contains("[store] opens market://", Seen());
    }

    [Fact]
    public void TheRatingIsAskedOnlyOnEveryFourthPlay()
    {
        // At a count of 4, with ShowAds unset, neither the prompt nor the ad appears.
        ObscuredPrefs.SetInt("PlayTimeCounter", 4);
        DieInAPit(0);
        Run("wait 2.1", "click saveMePanel SetActiveGOPanel");
        Assert.DoesNotContain("[rate us]", Seen());
        Assert.DoesNotContain("[ad] interstitial", Seen());
    }
}
