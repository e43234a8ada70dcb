/*
 * Builds the GamePlay scene in two passes: first, while Engine.makingAssets is set, the prefabs
 * that scene objects hold (bird, grounds, zombies, coins, secret box, traps, boss, bullets,
 * effects); then the live objects, starting with GameManager, whose fields receive the UI, sounds,
 * prefabs and the player. Small helpers stack the same parts onto a new object: a box collider
 * under a script, a sprite renderer, and clips whose end can call a named method. Prefab
 * references reach scene objects only by plain field assignment, so each part must exist before
 * the call that stores it: the bird before MakeBoss, and gm's lazer and jetpack sounds before
 * MakePlayer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlay scene: every object that its scripts read, and the prefabs that they imply.
/// Sizes, speeds, prices and clip times are the host's plain choices. Layers: 8 ground,
/// 9 enemies (zombie bodies, birds, the boss), 10 traps.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Masks below are built as 1 &lt;&lt; layer, so GroundLayer gives 256, and EnemyLayer with
    /// TrapLayer gives 512 | 1024 = 1536.
    /// </summary>
    const int GroundLayer = 8, EnemyLayer = 9, TrapLayer = 10;

    /// <summary>
    /// Puts a w by h BoxCollider2D on g, then adds T and returns it so callers can set T's fields
    /// at once; the collider is already on g when T is added. A trigger box reports overlaps
    /// without blocking.
    /// </summary>
    static T Box<T>(GameObject g, float w, float h, bool trigger = false) where T : Component, new()
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return g.AddComponent<T>();
    }

    static GameObject Seen(GameObject g) { g.AddComponent<SpriteRenderer>(); return g; }

    /// <summary>
    /// The event's time equals the clip's length, so the named method is called as the clip ends;
    /// Clip("fire", 0.1f, false, "DisableEffect") calls DisableEffect at 0.1 s. With no name the
    /// clip carries no event.
    /// </summary>
    static AnimationClip Clip(string name, float length, bool looping, string eventAtEnd = null)
    {
        var clip = new AnimationClip { name = name, length = length, looping = looping };
        if (eventAtEnd != null) clip.AddEvent(new AnimationEvent { time = length, functionName = eventAtEnd });
        return clip;
    }

    /// <summary>
    /// The playing clip becomes the default and is listed first, ahead of the others; passing null
    /// leaves no default, so the listed clips are only held, as for the player's run and jump.
    /// </summary>
    static Animation Animate(GameObject g, AnimationClip playing, params AnimationClip[] clips)
    {
        var a = g.AddComponent<Animation>();
        a.clip = playing;
        if (playing != null) a.clips.Add(playing);
        a.clips.AddRange(clips);
        return a;
    }

    /// <summary>An effect that plays its particles and goes after 5 s.</summary>
    static Transform Effect(string name)
    {
        var g = Make(name);
        g.AddComponent<ParticleSystem>();
        g.AddComponent<Renderer>();
        // Every call makes a new object, so each bullet, zombie, trap and coin gets an effect of
        // its own.
        g.AddComponent<BulletEffect>().layer = 10;
        g.AddComponent<DestroyItems>();
        return g.transform;
    }

    /// <summary>An effect whose clip ends by destroying it.</summary>
    static GameObject ClipEffect(string name)
    {
        var g = Make(name);
        g.AddComponent<ChangeGunEffect>();
        // DestroyAtEnd sits at 1 s, the end of this non-looping clip.
        Animate(g, Clip(name, 1f, false, "DestroyAtEnd"));
        return g;
    }

    /// <summary>
    /// trap sets destroyTrapCapable and pierce sets xuyen; the box is a 0.3 by 0.3 trigger, and
    /// each bullet gets its own bulletEffect.
    /// </summary>
    static Transform MakeBullet(string name, float speed, int damage, bool trap, bool pierce)
    {
        var g = Seen(Make(name));
        g.tag = "Bullet";
        var b = Box<Bullet>(g, 0.3f, 0.3f, true);
        b.speed = speed; b.damage = damage; b.destroyTrapCapable = trap; b.xuyen = pierce;
        b.explosionSound = Sound("explosion");
        b.effect = Effect("bulletEffect");
        return g.transform;
    }

    static GameObject MakeBird(string name)
    {
        var g = Seen(Make(name));
        g.tag = "Zombie";
        g.layer = EnemyLayer;
        g.AddComponent<Rigidbody2D>();
        var bird = Box<FlappyBird>(g, 1f, 1f, true);
        bird.moveSpeed = 2f;
        bird.batBlood = Effect("batBlood").gameObject;
        return g;
    }

    /// <summary>
    /// The root carries the trigger, rigidbody and ZombieMoving but is given no layer; EnemyLayer
    /// goes on the body child, tagged ZomBody, so masks built from EnemyLayer reach the body rather
    /// than the root.
    /// </summary>
    static GameObject MakeZombie(string name)
    {
        var g = Seen(Make(name));
        g.tag = "Zombie";
        g.AddComponent<Rigidbody2D>();
        var z = Box<ZombieMoving>(g, 1f, 2f, true);
        z.zombieHead = Make("zombieHead", g.transform);
        // The root is new and at the origin, so this world position puts the head 0.8 above its
        // centre; the 0.4-tall box spans 0.6 to 1.0, the top of the 2-tall body.
        z.zombieHead.transform.position = new Vector3(0, 0.8f, 0);
        z.zombieHead.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.4f);
        var body = Make("body", g.transform);
        body.tag = "ZomBody";
        body.layer = EnemyLayer;
        body.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        z.shadow = Make("shadow", g.transform);
        z.blood = Effect("blood");
        return g;
    }

    /// <summary>The three ground types of a scene (the middle one is the scene's first ground) and their space.</summary>
    static GameObject MakeGrounds(int scene)
    {
        var space = Seen(Make("space" + scene));
        space.tag = "Ground";
        // Tagged Ground but kept off GroundLayer, so masks of 1 << GroundLayer pass over it; its 4
        // by 4 box is solid.
        var s = Box<Space2>(space, 4f, 4f);
        space.AddComponent<MoveBackground>();
        var deep = Make("Deep", space.transform);
        // Deep's 4 by 1 trigger spans y -2 to -1, the bottom quarter of the space.
        deep.transform.position = new Vector3(0, -1.5f, 0);
        Box<Deep>(deep, 4f, 1f, true);
        // Index 1 gets no suffix, so scene 2 yields ground2_1 (12 wide), ground2 (20) and
        // ground2_3 (8); the grounds are not children of the space and reach it only through
        // Ground.space.
        var types = new[] { 12f, 20f, 8f }.Select((w, i) => MakeGround("ground" + scene + (i == 1 ? "" : "_" + (i + 1)), w, space.transform)).ToArray();
        s.ground1 = types[0].transform; s.ground2 = types[1].transform; s.ground3 = types[2].transform;
        return types[1];
    }

    /// <summary>
    /// Builds a width by 10 solid ground on GroundLayer, with a head near its left end, a tail at
    /// its right end and a ValidArea above.
    /// </summary>
    static GameObject MakeGround(string name, float width, Transform space)
    {
        var g = Seen(Make(name));
        g.tag = "Ground";
        g.layer = GroundLayer;
        Box<Ground>(g, width, 10f).space = space;
        g.AddComponent<MoveBackground>();
        var head = Seen(Make("GroundHead", g.transform));
        // For width 20 the head sits at x -9, one unit in from the left edge at -10, and the tail
        // at x 10; for width 8 they sit at -3 and 4.
        head.transform.position = new Vector3(-width / 2 + 1, 5.5f, 0);
        // The trap starts inactive under the head and is tagged Trap but left off TrapLayer;
        // GroundHead is handed it.
        var trap = Make("GroundTrap", head.transform, false);
        trap.tag = "Trap";
        Box<GroundTrap>(trap, 1f, 1f, true);
        head.AddComponent<GroundHead>().groundTrap = trap;
        var tail = Seen(Make("GroundTail", g.transform));
        tail.transform.position = new Vector3(width / 2, 5f, 0);
        tail.AddComponent<GroundTail>();
        var area = Make("ValidArea", g.transform);
        area.tag = "ValidArea";
        area.transform.position = new Vector3(0, 7f, 0);
        // Only the area's place is set; its trigger keeps the collider's default size.
        area.AddComponent<BoxCollider2D>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// A 20 by 10 solid box tagged Ground but given no layer; Background points back at its own
    /// object, and deltaSpeed -2 is the only scroll speed this scene sets.
    /// </summary>
    static GameObject MakeBackground(string name)
    {
        var g = Seen(Make(name));
        g.tag = "Ground";
        Box<Background>(g, 20f, 10f).backGround = g;
        g.AddComponent<MoveBackground>().deltaSpeed = -2f;
        return g;
    }

    static GameObject MakeTrap(string name, bool rotating)
    {
        var g = Seen(Make(name));
        g.tag = "Trap";
        g.layer = TrapLayer;
        Box<ElectricTrap>(g, 0.5f, 3f, true);
        g.AddComponent<TrapScript>().explosionTrap = Effect("explosionTrap").gameObject;
        if (rotating) g.AddComponent<Rotate>();
        return g;
    }

    /// <summary>
    /// The root scrolls but has no collider or tag; the two 0.5-thick triggers centred 1.5 above
    /// and below leave a 2.5 gap, from y -1.25 to 1.25.
    /// </summary>
    static GameObject MakeDualTrap()
    {
        var g = Seen(Make("dualElectric"));
        var dual = g.AddComponent<DualElectric>();
        g.AddComponent<MoveBackground>();
        dual.trapAbove = MakeOnOff("trapAbove", g.transform, 1.5f);
        dual.trapUnder = MakeOnOff("trapUnder", g.transform, -1.5f);
        return g;
    }

    static GameObject MakeOnOff(string name, Transform parent, float y)
    {
        var g = Make(name, parent);
        g.transform.position = new Vector3(0, y, 0);
        g.tag = "Trap";
        g.layer = TrapLayer;
        var e = Box<OnOffElectric>(g, 3f, 0.5f, true);
        e.electricOn = Make("electricOn", g.transform);
        e.electricOff = Make("electricOff", g.transform);
        e.electricExplo = Effect("electricExplo").gameObject;
        return g;
    }

    static GameObject MakeBoss(GameObject bat)
    {
        var g = Seen(Make("Boss"));
        g.tag = "Zombie";
        g.layer = EnemyLayer;
        var boss = Box<Boss>(g, 2f, 2f, true);
        boss.health = 100f;
        boss.bat = bat;
        boss.dieEffect = Effect("bossDieEffect");
        boss.dieSound = Sound("bossDie");
        boss.boss0 = Make("boss0", g.transform);
        var init = boss.boss0.AddComponent<BossInitBat>();
        init.bat = bat;
        init.hurt = Clip("bossHurt", 0.3f, false);
        // boss0 plays the 4 s looping bossFly, whose event calls InitBat at its end, and also
        // holds the 0.3 s bossHurt clip that init.hurt refers to.
        Animate(boss.boss0, Clip("bossFly", 4f, true, "InitBat"), init.hurt);
        boss.healthBar = Make("healthBar", g.transform).transform;
        boss.healthBar.localScale = new Vector3(1.5f, 0.2f, 1f);
        return g;
    }

    static GameObject MakeUFO()
    {
        var g = Seen(Make("UFO"));
        g.AddComponent<UFO>();
        // ChangingScene is called as the 3 s ufoArrive clip ends.
        Animate(g, Clip("ufoArrive", 3f, false, "ChangingScene"));
        return g;
    }

    public static void GamePlay()
    {
        // Prefabs: assets, never in the scene.
        Engine.makingAssets = true;
        // Built first, as MakeBoss takes it as the bat and GameManager.flappyBird holds the same
        // prefab.
        var bird = MakeBird("flappyBird");
        var backGrounds = Enumerable.Range(0, 4).Select(i => MakeBackground("backGround" + i)).ToArray();
        // Select passes each index as the scene number, so the array holds the middle ground of
        // scenes 0 to 3.
        var grounds = Enumerable.Range(0, 4).Select(MakeGrounds).ToArray();
        var landZombies = Enumerable.Range(0, 4).Select(i => MakeZombie("zombie" + i)).ToArray();
        var skyZombies = Enumerable.Range(0, 4).Select(i => MakeZombie("skyZombie" + i)).ToArray();
        var coins = new[] { "coin", "coinStack" }.Select(n =>
        {
            var c = Seen(Make(n));
            c.tag = "Item";
            Box<Coin>(c, 0.5f, 0.5f, true).coinEffect = Effect("coinEffect").gameObject;
            c.AddComponent<MoveBackground>();
            return c;
        }).ToArray();
        var box = Seen(Make("secretBox"));
        var secret = Box<SecretBox>(box, 1f, 1f, true);
        box.AddComponent<MoveBackground>();
        secret.bgEffect = ClipEffect("bgEffect");
        // gunEffect[gunID - 1]: guns 1 to 5, then the heart past the last gun.
        secret.gunEffect = new[] { "canon", "gatling", "raigun", "uzi", "jetpack", "heart" }.Select(n => ClipEffect("gunEffect_" + n)).ToArray();
        var electric = MakeTrap("electricTrap", false);
        var rotating = MakeTrap("rotateElectric", true);
        var dual = MakeDualTrap();
        var boss = MakeBoss(bird);
        var ufo = MakeUFO();
        var catut = Make("catut");
        catut.AddComponent<Rigidbody2D>();
        catut.AddComponent<Catut>();
        var shotgunBullet = MakeBullet("shotgunBullet", 15f, 10, false, false);
        // DestroyAtEnd ends the blast 0.4 s after its clip starts.
        Animate(shotgunBullet.gameObject, Clip("shotgunBlast", 0.4f, false, "DestroyAtEnd"));
        var canonBall = MakeBullet("canonBall", 10f, 50, true, true);
        var gatlingBullet = MakeBullet("gatlingBullet", 25f, 5, false, false);
        gatlingBullet.gameObject.AddComponent<GatlingBullet>();
        var uziBullet = MakeBullet("uziBullet", 20f, 5, false, false);
        // Built by hand rather than through MakeBullet: it needs a Rigidbody2D and JetpackBullet,
        // and gets no speed or pierce.
        var jetpackBullet = Seen(Make("jetpackBullet"));
        jetpackBullet.tag = "Bullet";
        jetpackBullet.AddComponent<Rigidbody2D>();
        var jb = Box<JetpackBullet>(jetpackBullet, 0.3f, 0.3f, true);
        jb.damage = 20; jb.destroyTrapCapable = true;
        jb.explosionSound = Sound("explosion");
        jb.effect = Effect("bulletEffect");
        var biaMo = Seen(Make("biaMo"));
        biaMo.AddComponent<Rigidbody2D>();
        Box<Rip>(biaMo, 1f, 1f);
        var dieEffect = Effect("dieEffect");
        // From here on, objects are part of the scene, not prefabs.
        Engine.makingAssets = false;

        // The scene: GameManager first, as the others read GameManager.gManager when they wake.
        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.transform.position = new Vector3(10f, 0f, 0f);
        Sounds();
        var cam = Make("Camera");
        cam.transform.position = new Vector3(0, 0, -10f);
        // An orthographic size of 5 shows 10 units from the bottom of the view to its top.
        cam.AddComponent<Camera>().orthographicSize = 5f;
        cam.AddComponent<CameraVibrator>();
        var path = Make("BossPath").AddComponent<iTweenPath>();
        path.pathName = "BossPath";
        // The path starts and ends at (9.5, 3), so a run along it comes back to where it began.
        path.nodes = new[] { new Vector3(9.5f, 3f, 0), new Vector3(0, 2f, 0), new Vector3(-5f, 3f, 0), new Vector3(5f, 3f, 0), new Vector3(9.5f, 3f, 0) };

        gm.coinUIText = Label("coinUIText");
        gm.distanceRan = Label("distanceRan");
        // Panels and the fade screen start inactive with no parent, so GameOverPanel is a
        // top-level object even though SaveMePanel holds it.
        gm.pausePanel = Make("pausePanel", null, false);
        gm.jumpButton = Make("jumpButton");
        gm.shootButton = Make("shootButton");
        gm.saveMePanel = Make("saveMePanel", null, false);
        var saveMe = gm.saveMePanel.AddComponent<SaveMePanel>();
        saveMe.saveMeCostText = Label("saveMeCostText", gm.saveMePanel.transform);
        saveMe.GameOverPanel = Make("GameOverPanel", null, false);
        var over = saveMe.GameOverPanel.AddComponent<GameOverPanel>();
        // Each game-over text is one Text object held by both GameManager and GameOverPanel, so a
        // write through either shows in both.
        gm.killedText = over.killedText = Label("killedText", saveMe.GameOverPanel.transform);
        gm.ranText = over.ranText = Label("ranText", saveMe.GameOverPanel.transform);
        gm.coinEarnedText = over.coinEarnedText = Label("coinEarnedText", saveMe.GameOverPanel.transform);
        gm.healthImage = Make("healthImage");
        var hearts = gm.healthImage.AddComponent<HealthImage>();
        hearts.redHeart1 = Make("redHeart1", gm.healthImage.transform);
        hearts.redHeart2 = Make("redHeart2", gm.healthImage.transform);
        hearts.redHeart3 = Make("redHeart3", gm.healthImage.transform);
        gm.flappyBird = bird;
        gm.backGround = backGrounds;
        gm.ground = grounds;
        gm.UFO = ufo;
        gm.Boss = boss;
        // Must be set before MakePlayer, which hands gm.lazerSound to the laser gun and
        // gm.jetPackSound to the jetpack.
        gm.lazerSound = Make("lazerSound", null, false);
        gm.lazerSound.AddComponent<AudioSource>();
        gm.jetPackSound = Make("jetPackSound", null, false);
        gm.jetPackSound.AddComponent<AudioSource>();
        gm.fadeScreen = Make("fadeScreen", null, false);
        gm.bgMusic = Enumerable.Range(0, 4).Select(i =>
        {
            var m = Make("bgMusic" + i, null, false);
            m.AddComponent<AudioSource>();
            return m;
        }).ToArray();

        // Indexed like the gun names in MakePlayer; slot 3 is null because the raigun takes the
        // laser path and never reads it.
        gm.player = MakePlayer(dieEffect, biaMo, gm, catut, new[] { shotgunBullet, canonBall, gatlingBullet, null, uziBullet, jetpackBullet.transform });

        var land = Make("SpawnZombieLand").AddComponent<SpawnZombieLand>();
        land.transform.position = new Vector3(10f, 5f, 0);
        land.zombie = landZombies;
        // 256: only layer 8, which only MakeGround sets, so spaces and backgrounds do not match.
        land.layerMask = 1 << GroundLayer;
        var sky = Make("SpawnZombieSky").AddComponent<SpawnZombieSky>();
        sky.transform.position = new Vector3(10f, 4f, 0);
        sky.zombie = skyZombies;
        var spawner = Make("ItemsSpawner");
        spawner.transform.position = new Vector3(10f, 2f, 0);
        var items = Box<ItemsSpawner>(spawner, 1f, 20f, true);
        spawner.GetComponent<BoxCollider2D>().enabled = false;
        items.coins = coins;
        items.secretBox = box;
        items.delaySpawnBox = 15f;
        items.electricTrap = electric;
        items.rotateElectric = rotating;
        items.dualElectric = dual;
        items.delayElectricTrap = 3f;
        items.Ground = 1 << GroundLayer;
    }

    static Transform MakePlayer(Transform dieEffect, GameObject biaMo, GameManager gm, GameObject catut, Transform[] bullets)
    {
        var g = Seen(Make("Player"));
        g.tag = "Player";
        g.transform.position = new Vector3(-3.5f, 1.5f, 0);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Animator>();
        var p = Box<Player>(g, 1f, 2f);
        p.jumpForce = 1000f;
        p.flyForce = 150f;
        p.groundRadius = 0.2f;
        p.whatIsGround = 1 << GroundLayer;
        p.groundCheck = Make("groundCheck", g.transform).transform;
        // A world position 1.1 below the player's centre; the 2-tall box ends at y 0.5, so the
        // check point sits 0.1 below it, within groundRadius 0.2.
        p.groundCheck.position = new Vector3(-3.5f, 0.4f, 0);
        p.than = Make("than", g.transform);
        Animate(p.than, null, Clip("run", 0.5f, true), Clip("jump", 0.5f, true));
        // A top-level inactive object; its hurtFlash clip calls SetUnActive as it ends at 0.5 s.
        p.hurtImage = Make("hurtImage", null, false);
        p.hurtImage.AddComponent<HurtImage>();
        Animate(p.hurtImage, Clip("hurtFlash", 0.5f, false, "SetUnActive"));
        p.dieEffect = dieEffect;
        p.biaMo = biaMo;
        p.jetpackEffect = Make("jetpackEffect", g.transform, false);
        p.lazerEffect = Make("lazerEffect", g.transform, false);
        p.shadow = Make("shadow", g.transform);

        // One timer text and two icons are shared by all six guns.
        var weaponTime = Make("weaponTime").AddComponent<tk2dTextMesh>();
        var iconBullet = Make("iconBullet");
        var iconClock = Make("iconClock");
        string[] names = { "shotgun", "canon", "gatling", "raigun", "uzi", "jetpack" };
        // Delays pair with names by index: uzi at index 4 waits 0.15; the raigun's 0 is never
        // read.
        float[] delays = { 0.5f, 1f, 0.5f, 0f, 0.15f, 0.3f };
        p.guns = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var gun = Make(names[i], g.transform, false);
            // Each gun starts inactive 0.3 right of the player's centre; its muzzle sits 1 right
            // and 0.1 above that centre.
            gun.transform.position = new Vector3(-3.2f, 1.5f, 0);
            p.guns[i] = gun;
            var shoot = Clip(names[i] + "Shoot", 0.2f, false);
            var run = Clip(names[i] + "Run", 0.5f, true);
            Animate(gun, null, shoot, run);
            var muzzle = Make("bulletPoint", gun.transform);
            muzzle.transform.position = new Vector3(-2.5f, 1.6f, 0);
            // The raigun gets LayzerGun in place of Gun; continue skips the Gun, bullet and fire
            // effect setup below.
            if (i == 3)
            {
                gun.AddComponent<LineRenderer>();
                var laser = gun.AddComponent<LayzerGun>();
                laser.rayOrigin = muzzle.transform;
                // 1536 takes layers 9 and 10, so zombie roots and ground traps, which are off both
                // layers, are not hit.
                laser.layerMask = (1 << EnemyLayer) | (1 << TrapLayer);
                laser.shootGun = shoot; laser.runGun = run;
                laser.weaponTime = weaponTime; laser.iconBullet = iconBullet; laser.iconClock = iconClock;
                laser.shotTime = 30;
                laser.lineDrawSpeed = 10f;
                laser.lazerSound = gm.lazerSound;
                laser.effect = p.lazerEffect;
                continue;
            }
            var gunScript = gun.AddComponent<Gun>();
            gunScript.shootGun = shoot; gunScript.runGun = run;
            gunScript.bullet = bullets[i];
            gunScript.bulletPoint = muzzle.transform;
            gunScript.catut = catut;
            gunScript.fireSound = Sound(names[i] + "Fire");
            gunScript.shootDelay = delays[i];
            gunScript.bulletCount = 30;
            gunScript.weaponTime = weaponTime; gunScript.iconBullet = iconBullet; gunScript.iconClock = iconClock;
            // True only for index 2, the gatling.
            gunScript.sungmay = i == 2;
            gunScript.fireEffect = Make("fireEffect", gun.transform, false);
            gunScript.fireEffect.AddComponent<FireEffect>();
            Animate(gunScript.fireEffect, Clip("fire", 0.1f, false, "DisableEffect"));
            // The jetpack keeps its Gun and adds flight plus the PhanLuc flame, whose mask matches
            // the laser's.
            if (i == 5)
            {
                gunScript.flyAble = true;
                gun.AddComponent<LineRenderer>();
                var flame = gun.AddComponent<PhanLuc>();
                flame.rayOrigin = muzzle.transform;
                flame.layerMask = (1 << EnemyLayer) | (1 << TrapLayer);
                flame.JetpackSound = gm.jetPackSound;
                flame.effect = p.jetpackEffect;
            }
        }
        return g.transform;
    }
}
