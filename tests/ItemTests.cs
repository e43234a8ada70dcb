/*
 * Checks items and traps during a run: coins every eight seconds, secret boxes that give a gun or
 * a heart, electric traps, dual traps that take turns, and ground traps. A secret box also freezes
 * and clears the world for a moment. Traps are placed when the spawner meets a valid area. Items
 * are often spawned directly and given a 0.02 s wait so their start-up runs before the test sets
 * fields or sends hits.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
    static Player P { get { return Player.player; } }
    static ItemsSpawner Items { get { return Get<ItemsSpawner>("ItemsSpawner"); } }


    [Fact]
    public void CoinsComeEveryEightSecondsAndGiveOne()
    {
        StartRun();
        // The first coin appears between 9.9 s and 10.1 s of run time, and picking it up adds 1
        // coin.
        Run("wait 9.8");
        Assert.DoesNotContain(Engine.Active, g => g.tag == "Item");
        Run("wait 0.2");
        var coin = Engine.Active.Single(g => g.tag == "Item");
        Run("hit Player " + coin.name);
        Assert.False(coin);
        Assert.Equal(1, Gm.coin);
        Assert.NotNull(First("coinEffect(Clone)"));
        Assert.Contains("♪ coin", Seen());
        // Eight seconds later exactly one new item is up.
        Run("wait 8");
        Assert.Single(Engine.Active, g => g.tag == "Item");
    }

    [Fact]
    public void ASecretBoxGivesANewGunAndFreezesTheWorld()
    {
        StartRun();
        // With the fixed seed, ten boxes check that the drawn gun id stays within 1 to 6.
        for (int i = 0; i < 10; i++)
        {
            var id = Spawn(Items.secretBox, 0f, 1.5f).GetComponent<SecretBox>();
            Run("wait 0.02");
            Assert.InRange(id.gunID, 1, 6);
            Object.Destroy(id.gameObject);
        }
        var zombie = Spawn(Get<SpawnZombieSky>("SpawnZombieSky").zombie[3], 5f, 3f);
        var bird = Spawn(Gm.flappyBird, 6f, 1f);
        var trap = Spawn(Items.electricTrap, 7f, 1f);
        var box = Spawn(Items.secretBox, -3.5f, 1.5f).GetComponent<SecretBox>();
        Run("wait 0.02");
        // gunID is overwritten after the box has started, which fixes the gun to the one the test
        // checks for, uzi.
        box.gunID = 4;
        Run("hit Player " + box.name);
        Assert.NotNull(Find("uzi"));
        Assert.Null(Find("shotgun"));
        Assert.Contains("♪ changeGun", Seen());
        Assert.NotNull(First("gunEffect_uzi(Clone)"));
        // While the gun changes, the player is kinematic, ground scrolling stops, the trap is
        // hidden and all three spawners are paused.
        Assert.True(P.GetComponent<Rigidbody2D>().isKinematic);
        Assert.All(Engine.Active.Where(g => g.tag == "Ground"), g => Assert.False(g.GetComponent<MoveBackground>().enabled));
        Assert.False(trap.activeSelf);
        Assert.False(ItemsSpawner.spawnAble || SpawnZombieLand.spawnAble || SpawnZombieSky.spawnAble);
        // One second later the zombie and bird are gone, spawning and physics resume, and 10 coins
        // are expected, twice the 5 a kill pays in the other tests.
        Run("wait 1");
        Assert.False(zombie);
        Assert.False(bird);
        Assert.True(ItemsSpawner.spawnAble && SpawnZombieLand.spawnAble && SpawnZombieSky.spawnAble);
        Assert.False(P.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(10, Gm.coin);
    }

    [Fact]
    public void ABoxPastTheLastGunGivesAHeart()
    {
        StartRun();
        // With one heart lost, a box set to 6 brings health back to 3 and keeps the shotgun.
        Gm.LoseHealth(1);
        var box = Spawn(Items.secretBox, -3.5f, 1.5f).GetComponent<SecretBox>();
        Run("wait 0.02");
        box.gunID = 6;
        Run("hit Player " + box.name);
        Assert.Equal(3, Gm.heathValue);
        Assert.NotNull(Find("redHeart3"));
        Assert.NotNull(Find("shotgun"));
    }

    [Fact]
    public void TrapsComeAtValidAreasAndHurtOnce()
    {
        StartRun();
        // After 3 s a valid-area contact places an electric trap, and a second contact right away
        // is refused with "no contact".
        Run("wait 3", "hit ItemsSpawner ValidArea");
        var trap = First("electricTrap(Clone)");
        Assert.NotNull(trap);
        Run("hit ItemsSpawner ValidArea");
        Assert.Contains("no contact", Seen());
        // Three seconds on, a valid area gives a rotating or a dual trap instead.
        Run("wait 3", "hit ItemsSpawner ValidArea");
        Assert.Contains(Engine.Active, g => g.name == "rotateElectric(Clone)" || g.name == "dualElectric(Clone)");
        // Two contacts with the trap cost one heart.
        Run("hit Player electricTrap(Clone)", "hit Player electricTrap(Clone)");
        Assert.Equal(2, Gm.heathValue);
        // The ball is instantiated at the prefab's own position rather than through Shoot. It
        // kills the trap, survives the hit and pays 5 coins.
        var ball = (GameObject)Object.Instantiate(P.guns[1].GetComponent<Gun>().bullet.gameObject);
        Run("wait 0.02", "hit canonBall(Clone) electricTrap(Clone)");
        Assert.False(trap);
        Assert.True(ball);
        Assert.Equal(5, Gm.coin);
    }

    [Fact]
    public void ADualTrapHurtsOnlyWhileOn()
    {
        StartRun();
        var dual = Spawn(Items.dualElectric, 3f, 1f);
        // After 0.15 s exactly one trap of the pair is on, showing only its on visual.
        Run("wait 0.15");
        var traps = dual.transform.Cast<Transform>().Select(t => t.GetComponent<OnOffElectric>()).ToArray();
        var on = traps.Single(e => e.isOn);
        var off = traps.Single(e => !e.isOn);
        Assert.True(on.electricOn.activeSelf && !on.electricOff.activeSelf);
        // Contacts go straight to the engine: the off trap does no harm, and two contacts with the
        // on trap cost one heart.
        Engine.Contact(P.gameObject, off.gameObject);
        Assert.Equal(3, Gm.heathValue);
        Engine.Contact(P.gameObject, on.gameObject);
        Engine.Contact(P.gameObject, on.gameObject);
        Assert.Equal(2, Gm.heathValue);
        // One second later the pair has swapped.
        Run("wait 1");
        Assert.True(off.isOn);
        P.ChangeGun(3);
        // Both traps are moved to (3, 1.6) so one laser click from the raigun reaches them: 5
        // coins, and at least one collider ends up disabled.
        on.transform.position = off.transform.position = new Vector3(3f, 1.6f, 0);
        Run("wait 0.1", "click raigun LazerShoot");
        Assert.Equal(5, Gm.coin);
        Assert.False(on.GetComponent<BoxCollider2D>().enabled && off.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void AGroundTrapShowsOnceTrapsAreOn()
    {
        StartRun();
        // After 13 s the loop polls up to 20 s more for GroundTrap.
        Run("wait 13");
        GameObject trap = null;
        for (int i = 0; i < 40 && trap == null; i++) { Run("wait 0.5"); trap = First("GroundTrap"); }
        Assert.NotNull(trap);
        // x must be at least 7.5 − 3.1 × 0.5 = 5.95, and the trap must sit exactly at its parent's
        // position.
        Assert.True(trap.transform.position.x >= 7.5f - 3.1f * 0.5f);
        Assert.Equal(trap.transform.parent.position, trap.transform.position);
        // enableTrap is false at this point, yet the trap still costs a heart.
        Assert.False(Gm.enableTrap);
        Run("hit Player GroundTrap");
        Assert.Equal(2, Gm.heathValue);
    }
}
