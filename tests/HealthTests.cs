/*
 * Checks the player's health. Each hurt flashes the screen, removes a heart and plays a sound, and
 * the third ends the run with a death effect and a falling stone that shakes the camera until it
 * settles. Leaving the view also ends the run without costing a heart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HealthTests : GameTest
{
    static Player P { get { return Player.player; } }

    [Fact]
    public void AHurtFlashesAndTakesAHeartAndTheLastKills()
    {
        StartRun();
        P.Hurt();
        Assert.NotNull(Find("hurtImage"));
        Assert.Null(Find("redHeart3"));
        Assert.Contains("♪ hurt", Seen());
        // The hurt flash is gone 0.6 s later.
        Run("wait 0.6");
        Assert.Null(Find("hurtImage"));
        P.Hurt();
        P.Hurt();
        Assert.True(Gm.gameOver);
        Assert.Null(Find("redHeart1"));
        Assert.Null(Find("than"));
        Assert.Null(Find("shotgun"));
        Assert.Contains("Die", P.GetComponent<Animator>().triggers);
        // The death effect appears 0.1 s later, and the stone is at y = 6.8 after 0.5 s more.
        Run("wait 0.1");
        Assert.NotNull(Engine.Active.FirstOrDefault(g => g.name == "dieEffect(Clone)"));
        Run("wait 0.5");
        var stone = Find("biaMo(Clone)");
        Assert.Equal(6.8f, stone.transform.position.y);
        var ground = Engine.Active.First(g => g.tag == "Ground");
        var camera = Find("Camera").transform;
        // The stone landing shakes the camera; 0.3 s later the camera is back at 0 and the
        // vibrator is disabled.
        Run("hit biaMo(Clone) " + ground.name, "wait 0.05");
        Assert.NotEqual(0f, camera.position.y);
        Run("wait 0.3");
        Assert.Equal(0f, camera.position.y, 2);
        Assert.False(Find("Camera").GetComponent<CameraVibrator>().enabled);
    }

    [Fact]
    public void LeavingTheViewEndsTheRun()
    {
        StartRun();
        // x = −20 puts the player out of view, which ends the run with health still at 3.
        P.transform.position = new Vector3(-20f, 1.5f, 0);
        Run("wait 0.05");
        Assert.True(Gm.gameOver);
        Assert.Equal(3, Gm.heathValue);
        Assert.Null(Find("shotgun"));
    }
}
