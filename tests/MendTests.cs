/*
 * Regression checks for several game scripts, each driven through the shared GameTest helpers.
 * Runs start with music unmuted, scripted commands go to Run, and results are read back from the
 * active objects, the saved prefs and the text returned by Seen. One test each covers coin
 * spawning, the first run's scene and ground cycling, removal of the interstitial handlers, the
 * plus button, and ChangeScene's drawing.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MendTests : GameTest
{
    /// <summary>
    /// Music is unmuted before the run so the scene's bgMusic object exists and can be checked.
    /// </summary>
    void StartMusicRun()
    {
        ObscuredPrefs.SetBool("MuteMusic", false);
        StartRun(0f);
    }

    [Fact]
    public void EveryCoinPrefabCanBeSpawned()
    {
        StartMusicRun();
        var spawner = Find("ItemsSpawner").GetComponent<ItemsSpawner>();
        // spawnAble is set to true before every SpawnCoin call. The loop runs forty times so both
        // the coinStack and the coin prefab get a chance to be picked.
        for (int i = 0; i < 40; i++)
        {
            ItemsSpawner.spawnAble = true;
            Engine.Call(spawner, "SpawnCoin");
        }
        Assert.Contains(Engine.Active, g => g.name == "coinStack(Clone)");
        Assert.Contains(Engine.Active, g => g.name == "coin(Clone)");
    }

    [Fact]
    public void TheFirstRunIsTheFourthSceneWithItsMusicAndZombies()
    {
        StartMusicRun();
        Assert.Equal(3, GameManager.gManager.currentScene);
        Assert.NotNull(Find("bgMusic3"));
        Assert.Equal(0, ObscuredPrefs.GetInt("GroundID"));
        Run("wait 5.5");
        Assert.Contains(Engine.Active, g => g.name == "skyZombie3(Clone)");
        // Each retry should move GroundID on by one and wrap at four, so retries one to four give
        // 1, 2, 3 and then 0.
        for (int next = 1; next <= 4; next++)
        {
            Run("click GameManager RetryGame");
            Assert.Equal(next % 4, ObscuredPrefs.GetInt("GroundID"));
        }
    }

    [Fact]
    public void TheInterstitialHandlersGoWhenItCloses()
    {
        ObscuredPrefs.SetInt("ShowAds", 1);
        StartMusicRun();
        Run("wait 1", "hit Player Deep", "wait 2.1", "click saveMePanel SetActiveGOPanel");
        Assert.Contains("[ad] interstitial", Seen());
        foreach (var name in new[] { "OnInterstitialLoaded", "OnInterstitialOpened", "OnInterstitialClosed" })
        {
            // The event fields are private, so each delegate is read by reflection. A null field
            // means there are no handlers and is treated as an empty list.
            var handlers = (Delegate)typeof(AndroidAdMobController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AndroidAdMobController.instance);
            Assert.DoesNotContain(handlers?.GetInvocationList() ?? new Delegate[0], d => d.Target is GameManager);
        }
    }

    [Fact]
    public void GooglePlusShowsItsButtonWhenItStarts()
    {
        new GameObject("GooglePlus").AddComponent<GooglePlus>();
        Engine.Frame();
        Assert.Contains("[plus button] shown at 1130, 650", Seen());
    }

    [Fact]
    public void ChangeSceneDrawsAnotherSceneAndPlacesThePlayer()
    {
        // Objects made while makingAssets is true stay out of Engine.Active, so the Single lookups
        // below find only what ChangeScene draws.
        Engine.makingAssets = true;
        var backGrounds = Enumerable.Range(1, 3).Select(i => new GameObject("backGround" + i)).ToArray();
        var grounds = Enumerable.Range(1, 3).Select(i => new GameObject("ground" + i)).ToArray();
        Engine.makingAssets = false;
        var old = new GameObject("oldGround") { tag = "Ground" };
        var player = new GameObject("player");
        var change = new GameObject("ChangeScene").AddComponent<ChangeScene>();
        change.backGround = backGrounds;
        change.ground = grounds;
        change.player = player.transform;
        Engine.Frame();
        // The object tagged Ground must be destroyed by the first frame. The drawn background must
        // share the ground's index, so ground2(Clone) goes with backGround2(Clone).
        Assert.False(old);
        var drawn = Engine.Active.Single(g => g.name.StartsWith("ground")).name;
        Assert.Equal(drawn.Replace("ground", "backGround"), Engine.Active.Single(g => g.name.StartsWith("backGround")).name);
        Assert.Equal(new Vector3(-5f, 1.5f, 0), player.transform.position);
    }
}
