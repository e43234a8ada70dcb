/*
 * Main-menu checks in which each test seeds prefs or the next Google Play connection result, then
 * calls Start to open the menu. Clicks and keys go through Run, and the tests assert on prefs, the
 * active objects, the scene name and the text from Seen. They cover first-launch defaults and the
 * shown best distance, failed sign-in, the mute toggles, scene changes, leaderboard sync, the
 * store link, the quit dialog and the log viewer.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Theory]
    [InlineData(0, "00000m")]
    [InlineData(42, "00042m")]
    [InlineData(1234, "01234m")]
    public void MenuOpensWithSeededPrefsAndTheBest(int best, string shown)
    {
        // A best of zero is left unset, so that case checks the menu's default. The text is
        // zero-padded to five digits with an m suffix, so 42 shows as 00042m.
        if (best > 0) ObscuredPrefs.SetInt("LongestTimeSurvive", best);
        Start();
        Assert.Equal(0, ObscuredPrefs.GetInt("Coin"));
        Assert.True(ObscuredPrefs.HasKey("EquipedGun") && ObscuredPrefs.HasKey("Own0"));
        Assert.True(ObscuredPrefs.GetBool("MuteMusic"));
        Assert.False(ObscuredPrefs.GetBool("MuteSound"));
        Assert.Equal(shown, Get<tk2dTextMesh>("textHightscore").text);
        Assert.NotNull(Find("buttonMuteMusic"));
        Assert.Null(Find("buttonMuteSound"));
        Assert.Contains("[plus button] shown", Seen());
        // The menu is expected to submit the local best to the leaderboard. TryGetValue leaves
        // submitted at 0 when nothing was sent, which matches the zero case.
        GooglePlayManager.instance.best.TryGetValue("LEADERBOARD_ID_PLACEHOLDER", out var submitted);
        Assert.Equal(best, submitted);
    }

    [Fact]
    public void FailedSignInWritesItsMessage()
    {
        GooglePlayConnection.nextResult = GP_ConnectionResultCode.TIMEOUT;
        Start();
        Assert.Contains("[message] Connection Response: The timeout was exceeded while waiting for the connection to complete", Seen());
        Assert.NotEqual(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
    }

    [Fact]
    public void MuteAndUnmuteSoundAndMusic()
    {
        Start();
        // This Seen call discards earlier menu output, so the ♪ checks below look only at sounds
        // from the clicks that follow.
        Seen();
        Run("click MainMenu MuteSound", "click MainMenu UnMuteMusic");
        Assert.True(ObscuredPrefs.GetBool("MuteSound"));
        Assert.NotNull(Find("buttonMuteSound"));
        Assert.False(ObscuredPrefs.GetBool("MuteMusic"));
        Assert.Null(Find("buttonMuteMusic"));
        Assert.DoesNotContain("♪", Seen());
        Run("click MainMenu UnMuteSound", "click MainMenu MuteMusic");
        Assert.False(ObscuredPrefs.GetBool("MuteSound"));
        Assert.True(ObscuredPrefs.GetBool("MuteMusic"));
        Assert.Null(Find("buttonMuteSound"));
        // After sound is unmuted both presses play pressButton, so two matches are expected; Split
        // gives one more piece than there are matches.
        Assert.Equal(2, Seen().Split("♪ pressButton").Length - 1);
    }

    [Fact]
    public void PlayAndShopLoadTheirScenes()
    {
        Start();
        Run("click MainMenu LoadGame");
        Assert.Equal("GamePlay", Scene);
        Start();
        Run("click MainMenu Shop");
        Assert.Equal("Shop", Scene);
        Assert.Contains("[plus button] hidden", Seen());
    }

    [Fact]
    public void LeaderboardPutsTheOnlineBestIntoTheLocalBest()
    {
        Start();
        // The online best is set after Start, so ShowLeaderboard, not the startup sign-in, is what
        // copies 777 into LongestTimeSurvive.
        GooglePlayManager.instance.best["LEADERBOARD_ID_PLACEHOLDER"] = 777;
        Run("click MainMenu ShowLeaderboard");
        Assert.Equal(777, ObscuredPrefs.GetInt("LongestTimeSurvive"));
        Assert.True(ObscuredPrefs.GetBool("ScoreLoaded"));
        var seen = Seen();
        Assert.Contains("[leaderboard] LEADERBOARD_ID_PLACEHOLDER: your best 777", seen);
        Assert.Contains("[log] score = 777", seen);
    }

    [Fact]
    public void LeaderboardShowsTheErrorWhenNotSignedIn()
    {
        GooglePlayConnection.nextResult = GP_ConnectionResultCode.SIGN_IN_REQUIRED;
        Start();
        Run("click MainMenu ShowLeaderboard");
        Assert.Contains("[message] Leader-Boards Loaded Error: Not signed in", Seen());
        Assert.Equal(0, ObscuredPrefs.GetInt("LongestTimeSurvive"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Start();
        Run("click MainMenu RateGame");
        Assert.Contains("[store] opens market://details?id=", Seen());
    }

    [Fact]
    public void BackKeyAsksToQuit()
    {
        Start();
        Seen();
        // The dialog must not appear within 0.2 s of the key but must by 0.4 s. Answering NO keeps
        // the menu open, and a second Escape brings the dialog back.
        Run("key Escape", "wait 0.2");
        Assert.DoesNotContain("[dialog]", Seen());
        Run("wait 0.2");
        Assert.Contains("[dialog] Quit Game?", Seen());
        Run("answer NO", "key Escape", "wait 0.4");
        Assert.Equal("MainMenu", Scene);
        Assert.False(Engine.quit);
        Assert.Contains("[dialog] Quit Game?", Seen());
        Run("answer YES");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LogViewerDrawsTheLogLines()
    {
        Start();
        Debug.Log("a line for the viewer");
        Run("wait 0.1");
        Assert.Contains("[log] a line for the viewer", Seen());
    }
}
