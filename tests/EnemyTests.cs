/*
 * Checks enemies during a run. Sky and land zombies appear on schedule, two touches from one
 * zombie cost one heart, and a shotgun bullet or a head stomp kills one for 5 coins. Birds fly in
 * and leave on their own, and the boss appears at set distances, loses health to cannon balls and
 * pays 200 coins on death. Spawn times are pinned by waiting to just before and just after them.
 * Bullets are instantiated on top of their target so that a single hit command settles the
 * collision.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{

    /// <summary>A bullet of gun 0 (shotgun) or 1 (canon) where it meets its target.</summary>
    static GameObject Shoot(float x, float y, int gun = 0)
    {
        // Instantiates the gun's bullet prefab instead of firing, so the test decides where it
        // lands. guns[gun] must carry a Gun component.
        return Spawn(Player.player.guns[gun].GetComponent<Gun>().bullet.gameObject, x, y);
    }

    [Fact]
    public void ZombiesComeHurtOnceAndDieToABullet()
    {
        // StartRun has already waited 0.1 s, so no sky zombie exists at 3.9 s and one must be up
        // by 4.2 s.
        StartRun();
        Run("wait 3.8");
        Assert.Null(First("skyZombie3(Clone)"));
        Run("wait 0.3");
        var sky = First("skyZombie3(Clone)");
        Assert.NotNull(sky);
        // The spawned speed must be one of two allowed values.
        Assert.Contains(sky.GetComponent<ZombieMoving>().moveSpeed, new[] { 6f, 10f });
        // Two hits from the same zombie cost just one heart: health goes from 3 to 2 and redHeart3
        // disappears.
        Run("hit Player skyZombie3(Clone)", "hit Player skyZombie3(Clone)");
        Assert.Equal(2, Gm.heathValue);
        Assert.Null(Find("redHeart3"));
        var zombie = First("skyZombie3(Clone)");
        var bullet = Shoot(zombie.transform.position.x, zombie.transform.position.y);
        // The zombie and the shotgun bullet are both destroyed, and the kill adds 5 coins and one
        // kill.
        Run("hit shotgunBullet(Clone) skyZombie3(Clone)");
        Assert.False(zombie);
        Assert.False(bullet);
        Assert.Equal(5, Gm.coin);
        Assert.Equal(1, Gm.killedCounter);
        Assert.NotNull(First("blood(Clone)"));
        var other = Spawn(Get<SpawnZombieSky>("SpawnZombieSky").zombie[3], 5f, 4f);
        var ball = Shoot(5f, 4f, 1);
        // A cannon ball kills the zombie but survives the hit, unlike the shotgun bullet.
        Run("hit canonBall(Clone) " + other.name);
        Assert.False(other);
        Assert.True(ball);
    }

    [Fact]
    public void AStompOnTheHeadKillsAZombieThatHasNotTouchedThePlayer()
    {
        StartRun();
        var prefab = Get<SpawnZombieSky>("SpawnZombieSky").zombie[3];
        var zombie = Spawn(prefab, 5f, 4f);
        // The 0.02 s wait runs a frame so the new zombie is live before its head is stomped.
        Run("wait 0.02", "hit Player zombieHead");
        Assert.False(zombie);
        Assert.Equal(5, Gm.coin);
        Assert.Equal(1, Gm.killedCounter);
        Assert.NotNull(First("blood(Clone)"));
        var touched = Spawn(prefab, 5f, 4f);
        // This zombie touches the player before the stomp, so it survives and the kill count stays
        // at 1.
        Run("wait 0.02", "hit Player skyZombie3(Clone)", "hit Player zombieHead");
        Assert.True(touched);
        Assert.Equal(1, Gm.killedCounter);
    }

    [Fact]
    public void LandZombiesStandOnTheGround()
    {
        StartRun();
        // There is no land zombie at 4.9 s. The loop then polls in 0.5 s steps, up to 10 s more,
        // until one appears.
        Run("wait 4.8");
        Assert.Null(First("zombie3(Clone)"));
        for (int i = 0; i < 20 && First("zombie3(Clone)") == null; i++) Run("wait 0.5");
        var zombie = First("zombie3(Clone)");
        // Casts down from y = 5 against layer 8 only (mask 1 << 8 = 256) to find the ground below
        // the zombie, whose y must match it to 3 decimals.
        var ground = Physics2D.Raycast(new Vector2(zombie.transform.position.x, 5f), -Vector2.up, 100f, 1 << 8);
        Assert.Equal(ground.point.y, zombie.transform.position.y, 3);
    }

    [Fact]
    public void BirdsFlyInHurtOnceAndDie()
    {
        StartRun();
        // The first bird appears between 9.9 s and 10.1 s of run time.
        Run("wait 9.8");
        Assert.Null(First("flappyBird(Clone)"));
        Run("wait 0.2");
        var first = First("flappyBird(Clone)");
        // 6.5 s later that bird is gone and none is up, and the next one shows within another 0.5
        // s.
        Run("wait 6.5");
        Assert.False(first);
        Assert.Null(First("flappyBird(Clone)"));
        Run("wait 0.5");
        Assert.NotNull(First("flappyBird(Clone)"));
        Run("hit Player flappyBird(Clone)", "hit Player flappyBird(Clone)");
        Assert.Equal(2, Gm.heathValue);
        var bird = First("flappyBird(Clone)");
        Shoot(bird.transform.position.x, bird.transform.position.y);
        // A bird kill leaves batBlood rather than the zombies' blood.
        Run("hit shotgunBullet(Clone) flappyBird(Clone)");
        Assert.False(bird);
        Assert.Equal(5, Gm.coin);
        Assert.NotNull(First("batBlood(Clone)"));
    }

    [Fact]
    public void TheBossFollowsItsPathLosesHealthAndDies()
    {
        StartRun();
        // Setting the distance to 988 makes a boss appear within the next 0.2 s.
        Gm.timeSurvive = 988;
        Run("wait 0.2");
        var boss = First("Boss(Clone)");
        Run("wait 4.1");
        // By 4.1 s later a bird must be active below y = 3.
        Assert.Contains(Engine.Active, g => g.name == "flappyBird(Clone)" && g.transform.position.y < 3f);
        Shoot(boss.transform.position.x, boss.transform.position.y, 1);
        Run("hit canonBall(Clone) Boss(Clone)");
        // One cannon ball leaves the boss at 50 health and the health bar scaled to 0.75.
        Assert.Equal(50f, boss.GetComponent<Boss>().health);
        Assert.Equal(0.75f, First("healthBar").transform.localScale.x, 3);
        // If not killed, the boss is still there after 19.9 s more and gone 0.2 s later.
        Run("wait 15.8");
        Assert.True(boss);
        Run("wait 0.2");
        Assert.False(boss);

        // At 1979 a second boss comes, and two cannon balls kill it for 200 coins, the death
        // effect and the bossDie sound.
        Gm.timeSurvive = 1979;
        Run("wait 0.2");
        boss = First("Boss(Clone)");
        for (int i = 0; i < 2; i++)
        {
            Shoot(boss.transform.position.x, boss.transform.position.y, 1);
            Run("hit canonBall(Clone) Boss(Clone)");
        }
        Assert.False(boss);
        Assert.Equal(200, Gm.coin);
        Assert.NotNull(First("bossDieEffect(Clone)"));
        Assert.Contains("♪ bossDie", Seen());
    }
}
