/*
 * Gameplay checks on the player and its guns. Each test starts a run, optionally with an equipped
 * gun id and muted sound, drives buttons and time through Run, and then reads the Rigidbody2D
 * velocity, counts of clones and the text from Seen. P and Body read the current player again on
 * every access, so they follow whichever player the run created. The tests cover jumping, jetpack
 * thrust, fire rates, the limits on guns given through ChangeGun, and the kills made by the laser
 * and the flame.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static Player P { get { return Player.player; } }
    static Rigidbody2D Body { get { return P.GetComponent<Rigidbody2D>(); } }

    /// <summary>
    /// The gun and sound prefs are set before the base StartRun so the run reads them when it
    /// begins.
    /// </summary>
    void StartRun(int gun, bool muted = false)
    {
        ObscuredPrefs.SetInt("EquipedGun", gun);
        ObscuredPrefs.SetBool("MuteSound", muted);
        StartRun();
    }

    static int Count(string name) { return Engine.Active.Count(g => g.name == name); }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        StartRun();
        Run("click Player JumpFlyButton");
        Assert.Contains("♪ jump", Seen());
        // A jump from the ground sets vertical speed to 20. After the player is moved up to y = 4
        // with zero velocity, a second press must neither play the sound nor change the speed.
        Assert.Equal(20f, Body.velocity.y, 3);
        Body.velocity = Vector2.zero;
        P.transform.position = new Vector3(-3.5f, 4f, 0);
        Run("wait 0.1", "click Player JumpFlyButton");
        Assert.DoesNotContain("♪ jump", Seen());
        Assert.Equal(0f, Body.velocity.y);
    }

    [Fact]
    public void TheJetpackThrustsWhileTheButtonIsHeld()
    {
        StartRun(5);
        Run("click Player PressedJumpButton", "wait 0.1");
        Assert.True(Body.velocity.y > 0);
        Run("wait 1");
        // After a second of thrust the upward speed should settle between 8 and 11, and releasing
        // the button leaves it at exactly 8.
        Assert.InRange(Body.velocity.y, 8f, 11f);
        Run("click Player UnPressedJumpButton", "wait 0.1");
        Assert.Equal(8f, Body.velocity.y);
    }

    [Fact]
    public void AGunFiresAtMostOncePerDelay()
    {
        StartRun();
        // Two fires in the same instant must give one bullet, one shell and one sound. The third
        // fire comes 0.6 s later, after the first bullet is gone, and again gives one.
        Run("click shotgun Fire", "click shotgun Fire");
        Assert.Equal(1, Count("shotgunBullet(Clone)"));
        Assert.Equal(1, Count("catut(Clone)"));
        Assert.NotNull(Find("fireEffect"));
        Assert.Equal(1, Seen().Split("♪ shotgunFire").Length - 1);
        var bullet = Find("shotgunBullet(Clone)");
        Assert.Equal(-2.5f, bullet.transform.position.x, 0);
        Run("wait 0.2");
        Assert.True(bullet.transform.position.x > -2f);
        Assert.Null(Find("fireEffect"));
        Run("wait 0.4");
        Assert.False(bullet);
        Run("click shotgun Fire");
        Assert.Equal(1, Count("shotgunBullet(Clone)"));
    }

    [Fact]
    public void TheGatlingFiresFourAndMutedGunsAreSilent()
    {
        StartRun(2, true);
        Run("click gatling Fire", "wait 0.35");
        // With sound muted no ♪ line may appear, and 0.35 s of firing must have produced four
        // gatling bullets.
        Assert.Equal(4, Count("gatlingBullet(Clone)"));
        Assert.DoesNotContain("♪", Seen());
    }

    [Fact]
    public void AGunFromABoxHasThirtyShots()
    {
        StartRun();
        P.ChangeGun(4);
        Run("wait 0.1");
        Assert.Equal("30", Get<tk2dTextMesh>("weaponTime").text);
        // Each of 29 shots, 0.2 s apart, lowers the counter from 30, leaving 1. The thirtieth shot
        // removes the uzi and its counter and brings back the shotgun.
        for (int i = 0; i < 29; i++) Run("click uzi Fire", "wait 0.2");
        Assert.Equal("1", Get<tk2dTextMesh>("weaponTime").text);
        Run("click uzi Fire");
        Assert.Null(Find("uzi"));
        Assert.NotNull(Find("shotgun"));
        Assert.Null(Find("weaponTime"));
    }

    [Fact]
    public void TheLaserKillsWhatItMeetsAndHurtsTheBoss()
    {
        StartRun(3);
        var bird = Spawn(Gm.flappyBird, 3f, 1.6f);
        Run("click raigun LazerShoot");
        Assert.False(bird);
        // Killing the bird with the laser adds 5 coins. The boss's health is read after half a
        // second of beam and must not change once the beam is released.
        Assert.Equal(5, Gm.coin);
        Assert.NotNull(Find("lazerSound"));
        Assert.NotNull(Find("lazerEffect"));
        var boss = Spawn(Gm.Boss, 3f, 1.6f).GetComponent<Boss>();
        Run("wait 0.5");
        var health = boss.health;
        Assert.True(health < 100f);
        Run("click raigun LazerUnShoot", "wait 0.5");
        Assert.Null(Find("lazerSound"));
        Assert.Equal(health, boss.health);
    }

    [Fact]
    public void ALaserFromABoxCountsDownByTime()
    {
        StartRun();
        P.ChangeGun(3);
        Run("wait 1");
        // Here the counter shows seconds left instead of shots, reading 29 after one second. By
        // 24.5 seconds the laser is gone and the shotgun is back.
        Assert.Equal("29", Get<tk2dTextMesh>("weaponTime").text);
        Run("wait 23.5");
        Assert.NotNull(Find("shotgun"));
        Assert.Null(Find("raigun"));
    }

    [Fact]
    public void TheJetpackFlameKillsBelowAndItsSuitRunsOut()
    {
        StartRun();
        P.ChangeGun(5);
        var zombie = Spawn(Get<SpawnZombieLand>("SpawnZombieLand").zombie[3], -2.5f, -1f);
        Run("click jetpack FlyUp");
        Assert.False(zombie);
        Assert.NotNull(Find("jetPackSound"));
        Assert.NotNull(Find("jetpackEffect"));
        Run("wait 24");
        Assert.NotNull(Find("shotgun"));
        Assert.Null(Find("jetpack"));
    }
}
