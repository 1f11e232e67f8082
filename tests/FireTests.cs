/*
 * Builds fire hazards and projectiles by hand in a SceneTest scene and checks their timing and
 * motion: bombs, the FireE10 spawner and its items, boss and enemy fireballs, falling E16 fire,
 * the fire pillar with its ice cubes, ice cubes alone, the fire bar and the hand spawner. Each
 * helper makes its object inactive with Asleep, or as a prefab with Host.Prefab, fills the fields
 * the script reads, then activates or instantiates it. The tests step simulated time and assert on
 * velocities, positions, clip names, layers, collider sizes and which tagged objects exist.
 * Expected speeds come from the fields set here and gravity of 15, applied as -0.3 per step of
 * 0.02.
 */
using UnityEngine;
using Xunit;

public class FireTests : SceneTest
{
    /// <summary>
    /// An empty child, used for a bomb's hold, Damage and ground parts so each part's activeSelf
    /// can be checked on its own.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        return g;
    }

    // A FireBoom as its prefab holds it: pivot at the bottom of its box (its wall rays probe 0.1 outside), kinematic body, ControllerEnemy on Default.
    static FireBoom Bomb(GameObject go, float speedX)
    {
        go.layer = 12;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.6f, 0.8f);
        // An offset of 0.4 on a box 0.8 tall puts the box bottom at the pivot, so a grounded bomb
        // has position y 0.
        box.offset = new Vector2(0, 0.4f);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<tk2dSpriteAnimator>();
        var controller = go.AddComponent<ControllerEnemy>();
        controller.PlatformMask = 1;
        var b = go.AddComponent<FireBoom>();
        b._controller = controller;
        b.LayerMask = 1;
        // Speed.y 2 launches at sqrt(2 * 15) ≈ 5.477 upward, so it acts as a jump height under
        // gravity 15.
        b.Speed = new Vector2(speedX, 2);
        // ThrowForce (4, 6) is the velocity SetHold gives. x is mirrored to -4 when the player
        // faces left.
        b.ThrowForce = new Vector2(4, 6);
        // A fresh clip, so the first test can match the single sound played during Boom3.
        b.audioBoom3 = new AudioClip();
        b.hold = Child(go, "hold");
        b.Damage = Child(go, "Damage");
        b.ground = Child(go, "ground");
        return b;
    }

    static string Clip(Component c) => c.GetComponent<tk2dSpriteAnimator>().CurrentClipName;

    // A bomb the player carries above its head, launched with no speed.
    FireBoom CarriedBomb(MainCharacter player)
    {
        // Placed at y 2 over the player's head and parented before activation, so it starts out
        // carried.
        var go = Asleep("FireBoom", 0, 2);
        var bomb = Bomb(go, 0);
        // Zero replaces the (0, 2) set by Bomb, so it is not launched.
        bomb.Speed = Vector2.zero;
        go.transform.SetParent(player.transform);
        go.SetActive(true);
        return bomb;
    }

    [Fact]
    public void FireBoomIsLaunchedLandsAndBurnsBoom1Boom2Boom3ThenIsGone()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(6, 0.5f);
        var go = Asleep("FireBoom", 0, 1);
        var bomb = Bomb(go, 2);
        go.SetActive(true);

        Host.Step();
        // Launched on Start, then one physics step of gravity (-15 x 0.02).
        Assert.Equal(2, bomb._controller.Speed.x);
        // sqrt(30) ≈ 5.477, less one step of 0.3, gives about 5.177.
        Assert.Equal(Mathf.Sqrt(2 * 15) - 0.3f, bomb._controller.Speed.y, 3);
        // By 5 s it has landed at y 0, past x 0.5, on Boom1 with hold on and Damage off.
        Host.Run(5);
        Assert.Equal("Boom1", Clip(bomb));
        Assert.True(bomb._controller.State.IsGrounded);
        Assert.Equal(0, go.transform.position.y, 2);
        Assert.True(go.transform.position.x > 0.5f);
        Assert.True(bomb.hold.activeSelf && !bomb.Damage.activeSelf);
        Host.Run(0.1f);
        Assert.Equal("Boom2", Clip(bomb));
        // Boom2 follows within 0.1 s and Boom3 within 2 s more, when Damage turns on and hold
        // turns off.
        Host.Run(2);
        Assert.Equal("Boom3", Clip(bomb));
        Assert.True(bomb.Damage.activeSelf && !bomb.hold.activeSelf);
        // Still present 0.8 s into Boom3 and gone 0.1 s later; audioBoom3 is the only sound
        // played.
        Host.Run(0.8f);
        Assert.True(go != null);
        Assert.Equal(new[] { bomb.audioBoom3 }, Host.SoundsPlayed);
        Host.Run(0.1f);
        Assert.True(go == null);
    }

    [Fact]
    public void CarriedFireBoomIsPushedOffAWallAndDroppedOnlyAfterOneAndAHalfSeconds()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        // The wall's right face at x -0.35 lies within the 0.1 probe beyond the carried bomb's
        // left edge at -0.3.
        Box("Wall", -1, 2.5f, 1.3f, 2);
        var player = Player(0, 0.5f);
        var bomb = CarriedBomb(player);

        // Still carried at 1.4 s; by 1.6 s it is dropped and pushed to positive x, away from the
        // wall.
        Host.Run(1.4f);
        Assert.Equal(player.transform, bomb.transform.parent);
        Host.Run(0.2f);
        Assert.Null(bomb.transform.parent);
        Assert.True(bomb.transform.position.x > 0);
    }

    [Fact]
    public void SetHoldThrowsTheCarriedFireBoomTheWayThePlayerFaces()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(0, 0.5f);
        // Scale.x -1 makes the player face left.
        player.transform.localScale = new Vector3(-1, 1, 1);
        var bomb = CarriedBomb(player);
        Host.Run(0.1f);

        bomb.SetHold(true);
        Host.Step();
        Assert.Null(bomb.transform.parent);
        // ThrowForce is mirrored to x -4, with y 6 as given. After 0.2 s the bomb is left of -0.5
        // and above y 2.
        Assert.Equal(-4, bomb._controller.Speed.x);
        Assert.Equal(6, bomb._controller.Speed.y);
        Host.Run(0.2f);
        Assert.True(bomb.transform.position.x < -0.5f && bomb.transform.position.y > 2);
    }
    // The FireEnemyE10 prefab: a trigger box on a ControllerEnemy over Default.
    static GameObject BallPrefab()
    {
        var ball = Host.Prefab("Ball");
        ball.layer = 12;
        ball.tag = "Ball";
        // A trigger box, so the ball overlaps the player rather than colliding with it.
        ball.AddComponent<BoxCollider2D>().isTrigger = true;
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.AddComponent<tk2dSpriteAnimator>();
        var controller = ball.AddComponent<ControllerEnemy>();
        controller.PlatformMask = 1;
        ball.AddComponent<FireEnemyE10>()._controller = controller;
        return ball;
    }

    /// <summary>
    /// Instantiates a FireE10 at x, 1.5 with four speeds. The tests expect items 1 to 4 to take
    /// speed1 to speed4, and a single item to be mirrored unless SetDirection(1) was called.
    /// </summary>
    static FireE10 Spawner(float x, params GameObject[] items)
    {
        var go = Host.Prefab("FireE07");
        var e = go.AddComponent<FireE10>();
        e.item = items;
        e.speed1 = new Vector2(3, 2);
        e.speed2 = new Vector2(1, 4);
        e.speed3 = new Vector2(-1, 4);
        e.speed4 = new Vector2(-3, 2);
        return Object.Instantiate(e, new Vector3(x, 1.5f, 0), Quaternion.identity);
    }

    /// <summary>
    /// Reads each tagged object's Speed from its FireBoom, or else from its FireEnemyE10. The
    /// asserts compare the arrays in the order FindGameObjectsWithTag returns them.
    /// </summary>
    static Vector2[] Speeds(string tag) => System.Array.ConvertAll(GameObject.FindGameObjectsWithTag(tag),
        g => g.GetComponent<FireBoom>() is FireBoom b ? b.Speed : g.GetComponent<FireEnemyE10>().Speed);

    [Fact]
    public void FireE10AsEnemyE07BFiresItThrowsOneFireBoomItsWayAndIsRemovedAfterTimeDestroy()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(6, 0.5f);
        var boom = Host.Prefab("Boom");
        Bomb(boom, 0).tag = "Boom";
        var e = Spawner(0, boom);
        // Direction 1 keeps speed1 (3, 2) for the single item. SetTimeDestroy(0.5) removes the
        // spawner between 0.4 s and 0.5 s after the two steps.
        e.SetDirection(1);
        e.SetTimeDestroy(0.5f);

        Host.Step(2);
        Assert.Equal(new[] { new Vector2(3, 2) }, Speeds("Boom"));
        // After two steps the thrown bomb's controller already moves at x 3.
        Assert.True(GameObject.FindGameObjectWithTag("Boom").GetComponent<FireBoom>()._controller.Speed.x == 3);
        Host.Run(0.4f);
        Assert.True(e != null);
        Host.Run(0.1f);
        Assert.True(e == null);
    }

    [Fact]
    public void FireE10MirrorsOneItemUnlessDirectedRightAndGivesThreeOrFourItemsTheirSpeeds()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(6, 0.5f);
        var boom = Host.Prefab("Boom");
        Bomb(boom, 0).tag = "Boom";
        var ball = BallPrefab();
        // The spawner at -6 directed -1 and the undirected one at -3 both give (-3, 2). Three
        // booms at 0 take speed1 to speed3, and four balls at 3 take all four speeds.
        Spawner(-6, boom).SetDirection(-1);
        Spawner(-3, boom);
        Spawner(0, boom, boom, boom);
        Spawner(3, ball, ball, ball, ball);

        Host.Step(2);
        Assert.Equal(new[] { new Vector2(-3, 2), new Vector2(-3, 2), new Vector2(3, 2), new Vector2(1, 4), new Vector2(-1, 4) }, Speeds("Boom"));
        Assert.Equal(new[] { new Vector2(3, 2), new Vector2(1, 4), new Vector2(-1, 4), new Vector2(-3, 2) }, Speeds("Ball"));
    }

    [Fact]
    public void FireEnemyE10ArcsFromItsSpeedAndBurstsOnThePlayer()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(-2.5f, 0.5f);
        var ball = Object.Instantiate(BallPrefab(), new Vector3(0, 1.5f, 0), Quaternion.identity);
        // Speed.y 0.5 launches at sqrt(0.5 * 15) ≈ 2.739, and one step of gravity leaves about
        // 2.439.
        ball.GetComponent<FireEnemyE10>().Speed = new Vector2(-3, 0.5f);
        var controller = ball.GetComponent<ControllerEnemy>();

        Host.Step();
        Assert.Equal("FireBar", Clip(controller));
        Assert.Equal(-3, controller.Speed.x);
        Assert.Equal(Mathf.Sqrt(0.5f * 15) - 0.3f, controller.Speed.y, 3);
        // It arcs above y 1.7 by 0.2 s, plays FireDie by 0.6 s after reaching the player at -2.5,
        // and is gone 0.2 s later.
        Host.Run(0.2f);
        Assert.True(ball.transform.position.y > 1.7f);
        Host.Run(0.4f);
        Assert.Equal("FireDie", Clip(controller));
        Host.Run(0.2f);
        Assert.True(ball == null);
    }

    [Fact]
    public void FireEnemyE10AwayFromThePlayerLivesTwoSeconds()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(-20, 0.5f);
        var ball = Object.Instantiate(BallPrefab(), new Vector3(0, 1.5f, 0), Quaternion.identity);

        // With the player far off it stays on FireBar for 2 s and is removed on the next step.
        Host.Run(2);
        Assert.Equal("FireBar", Clip(ball.transform));
        Host.Step();
        Assert.True(ball == null);
    }
    // A flying fireball: trigger box on the Enemy layer (its rays look at Default only), kinematic body.
    static GameObject Fireball(float x, float y)
    {
        var go = Asleep("Fire", x, y);
        go.layer = 12;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<tk2dSpriteAnimator>();
        return go;
    }

    static GameObject B03(float x, float y, Vector2 velocity)
    {
        var go = Fireball(x, y);
        var f = go.AddComponent<FireEnemyBossB03>();
        f.velocity = velocity;
        f.LayerMask = 1;
        go.SetActive(true);
        return go;
    }

    static GameObject E14(float x, float y, Vector2 velocity)
    {
        var go = Fireball(x, y);
        var f = go.AddComponent<FireEnemyE14>();
        f.velocity = velocity;
        f.LayerMask = 1;
        go.SetActive(true);
        return go;
    }

    static Vector2 Velocity(GameObject go) => go.GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void FireballsFlyUntilAWallOrCeilingThenBounceBackAtHalfSpeedAndBurst()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        // The wall's face is at x 3, 2.5 ahead of b03's right edge, about 0.63 s at speed 4. The
        // ceiling's underside at y 4 is 2 above e14's top.
        Box("Wall", 3.5f, 2, 1, 4);
        Box("Ceiling", -4, 4.5f, 4, 1);
        Player(-10, 0.5f);
        var b03 = B03(0, 1.5f, new Vector2(4, 1));
        var e14 = E14(-4, 1.5f, new Vector2(1, 4));

        Host.Run(0.5f);
        Assert.Equal("Fire", Clip(b03.transform));
        Assert.Equal(new Vector2(4, 1), Velocity(b03));
        Assert.Equal(new Vector2(1, 4), Velocity(e14));
        // Still flying at 0.5 s, with e14 on layer 12.
        Assert.Equal(12, e14.layer);
        Host.Run(0.2f);
        Assert.Equal("Die", Clip(b03.transform));
        Assert.Equal(10, b03.layer);
        // At 0.7 s both play Die and are halved: b03 goes from (4, 1) to (-2, 0.5) and moves to
        // layer 10, and e14 goes from (1, 4) to (-0.5, 2).
        Assert.Equal(new Vector2(-2, 0.5f), Velocity(b03));
        Assert.Equal("Die", Clip(e14.transform));
        Assert.Equal(new Vector2(-0.5f, 2), Velocity(e14));
        Host.Run(0.3f);
        // Both are gone 0.3 s after the bounce.
        Assert.True(b03 == null && e14 == null);
    }

    [Fact]
    public void FireballsBounceDownOffTheFloorAndBackOffThePlayer()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(-3, 0.5f);
        var floorHit = B03(0, 1.5f, new Vector2(1, -4));
        var b03 = B03(-1, 0.6f, new Vector2(-4, 0));
        var e14 = E14(-5, 0.6f, new Vector2(4, 0));

        Host.Run(0.3f);
        // (1, -4) off the floor becomes (0.5, 2). The two balls sent at the player at -3 come back
        // at half speed, (-4, 0) to (2, 0) and (4, 0) to (-2, 0), and e14 plays Die.
        Assert.Equal(new Vector2(0.5f, 2), Velocity(floorHit));
        Assert.Equal(new Vector2(2, 0), Velocity(b03));
        Assert.Equal(new Vector2(-2, 0), Velocity(e14));
        Assert.Equal("Die", Clip(e14.transform));
    }

    static GameObject E16(float direction)
    {
        var go = Asleep("FireE16", 0, 5);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        // A dynamic body, unlike the other fireballs, so it falls under gravity first.
        go.AddComponent<Rigidbody2D>();
        var f = go.AddComponent<FireEnemyE16>();
        f.Hight = 1;
        f.SpeedX = 3;
        f.SpeedY = -1;
        go.SetActive(true);
        // SetDirection is called after activation.
        f.SetDirection(direction);
        return go;
    }

    [Fact]
    public void FireEnemyE16FallsHightThenFliesAgainstItsDirectionUntilABrick()
    {
        var brick = Box("Brick", -2, 4, 1, 2);
        brick.tag = "Brick";
        var fire = E16(1);

        // Falls straight while above y 4 at 0.4 s. After dropping Hight 1 it flies at (-3, -1),
        // against direction 1, and is destroyed within 0.4 s on the brick that spans x -2.5 to
        // -1.5.
        Host.Run(0.4f);
        Assert.Equal(0, Velocity(fire).x);
        Assert.True(Velocity(fire).y < 0 && fire.transform.position.y > 4);
        Host.Run(0.1f);
        Assert.True(fire.transform.position.y < 4);
        Assert.Equal(new Vector2(-3, -1), Velocity(fire));
        Host.Run(0.4f);
        Assert.True(fire == null);
    }

    [Fact]
    public void FireEnemyE16GivenANegativeDirectionFliesRightAndIsGoneAfterThreeSeconds()
    {
        var fire = E16(-1);

        // Direction -1 gives (3, -1). With nothing to hit it lasts three seconds and is gone one
        // step later.
        Host.Run(3);
        Assert.Equal(new Vector2(3, -1), Velocity(fire));
        Host.Step();
        Assert.True(fire == null);
    }
    static GameObject Shot(string name)
    {
        var shot = Host.Prefab("Shot");
        shot.tag = "ProjectileMain";
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.AddComponent<Rigidbody2D>().isKinematic = true;
        // NameProjectile tells the targets a Fire shot from an Ice shot; the pillar freezes only
        // for Ice.
        shot.AddComponent<ProjectileB>().NameProjectile = name;
        return shot;
    }

    // A pillar on the Spike layer at the origin, come on screen; its cubes are CubeIceSnake prefabs tagged "Cube".
    static FirePillarUp Pillar(bool narrow)
    {
        var cube = Host.Prefab("Cube");
        cube.tag = "Cube";
        cube.AddComponent<tk2dSpriteAnimator>();
        var c = cube.AddComponent<CubeIceSnake>();
        // Cubes crack after 4 s and die 1 s after that.
        c.timeCubeCrack = 4;
        c.timeCubeDie = 1;
        var go = Asleep("FirePillar", 0, 0);
        go.layer = 13;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<tk2dSpriteAnimator>();
        go.AddComponent<tk2dSprite>();
        var pillar = go.AddComponent<FirePillarUp>();
        pillar.CubeIceSmall = cube;
        // checkFirePillar true gives the narrow pillar, with half the width and height of the wide
        // one.
        pillar.checkFirePillar = narrow;
        go.SetActive(true);
        // Sending OnBecameVisible starts the cycle as if the pillar came on screen; the
        // hidden-pillar test sends OnBecameInvisible the same way.
        go.SendMessage("OnBecameVisible");
        return pillar;
    }

    /// <summary>
    /// The box offset x is -width / 2, so the box lies left of the pivot, and its centre y is about
    /// half the height: 3.2 tall gives 1.6.
    /// </summary>
    static void AssertPillar(FirePillarUp pillar, string clip, float width, float height, float centreY, bool boxOn)
    {
        var box = pillar.GetComponent<BoxCollider2D>();
        Assert.Equal(clip, Clip(pillar));
        Assert.Equal(new Vector2(width, height), box.size);
        Assert.Equal(new Vector2(-width / 2, centreY), box.offset);
        Assert.Equal(boxOn, box.enabled);
    }

    static Vector3[] Cubes() => System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Cube"), g => g.transform.position);

    [Fact]
    public void FirePillarCyclesAndThePlayersIceShotInTheUpPhaseFreezesItInFourCubesForSixSeconds()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(-3, 0.5f);
        player.Projectile = Shot("Ice");
        var pillar = Pillar(false);

        Host.Step();
        // Start phase is a box 0.8 by 1.33. By 2.1 s it is Up at 3.2 tall.
        AssertPillar(pillar, "FirePillarStart", 0.8f, 1.33f, 0.66f, true);
        Host.Run(2.1f);
        AssertPillar(pillar, "FirePillarUp", 0.8f, 3.2f, 1.6f, true);
        // Shotting fires the Ice prefab from the player at -3 into the pillar during its Up phase.
        player.Shotting();
        Host.Run(0.3f);
        // Four cubes 0.8 apart, from y 0.4 to 2.8, at the box centre x -0.4, fill the 3.2 height.
        Assert.Equal(new[] { new Vector3(-0.4f, 0.4f, 0), new Vector3(-0.4f, 1.2f, 0), new Vector3(-0.4f, 2, 0), new Vector3(-0.4f, 2.8f, 0) }, Cubes());
        // While frozen the pillar moves to layer 0 and its animator stops. At 6 s it returns to
        // layer 13 in the Up phase, and 2.1 s later it reaches End with its box off.
        Assert.Equal(0, pillar.gameObject.layer);
        Assert.False(pillar.animator.enabled);
        Host.Run(5.8f);
        Assert.Equal(0, pillar.gameObject.layer);
        Host.Run(0.2f);
        Assert.Equal(13, pillar.gameObject.layer);
        Assert.True(pillar.animator.enabled);
        AssertPillar(pillar, "FirePillarUp", 0.8f, 3.2f, 1.6f, true);
        Host.Run(2.1f);
        AssertPillar(pillar, "FirePillarEnd", 0.8f, 3.2f, 1.6f, false);
    }

    [Fact]
    public void NarrowPillarIgnoresFireAndIceFreezesItInOneCubeInTheStartPhaseAndTwoInTheUpPhase()
    {
        var pillar = Pillar(true);
        Host.Step();
        AssertPillar(pillar, "FirePillarStart", 0.4f, 0.66f, 0.33f, true);

        // A Fire shot at the narrow box's centre leaves no cube. An Ice shot in the Start phase
        // leaves one cube at y 0.4.
        Object.Instantiate(Shot("Fire"), new Vector3(-0.2f, 0.3f, 0), Quaternion.identity);
        Host.Step(2);
        Assert.Empty(Cubes());
        Object.Instantiate(Shot("Ice"), new Vector3(-0.2f, 0.3f, 0), Quaternion.identity);
        Host.Step(2);
        Assert.Equal(new[] { new Vector3(-0.2f, 0.4f, 0) }, Cubes());
        Host.Run(6.1f);
        // After 6.1 s the pillar is Up at 1.6 tall, and Ice then gives two cubes at y 0.4 and 1.2.
        AssertPillar(pillar, "FirePillarUp", 0.4f, 1.6f, 0.8f, true);
        Object.Instantiate(Shot("Ice"), new Vector3(-0.2f, 0.3f, 0), Quaternion.identity);
        Host.Step(2);
        Assert.Equal(new[] { new Vector3(-0.2f, 0.4f, 0), new Vector3(-0.2f, 1.2f, 0) }, Cubes());
    }

    [Fact]
    public void HiddenPillarStopsInItsPhaseAndStartsOverWhenSeenAgain()
    {
        var pillar = Pillar(false);
        Host.Run(5);
        // Hidden at 5 s, it stays on its End clip with its script, animator and sprite disabled.
        pillar.gameObject.SendMessage("OnBecameInvisible");
        Host.Run(4);
        Assert.Equal("FirePillarEnd", Clip(pillar));
        Assert.False(pillar.enabled || pillar.animator.enabled || pillar.GetComponent<tk2dSprite>().enabled);

        // Seen again, it re-enables all three and starts over at Start with the wide Start box.
        pillar.gameObject.SendMessage("OnBecameVisible");
        Host.Step();
        Assert.True(pillar.enabled && pillar.animator.enabled && pillar.GetComponent<tk2dSprite>().enabled);
        AssertPillar(pillar, "FirePillarStart", 0.8f, 1.33f, 0.66f, true);
    }

    [Fact]
    public void IceCubeCracksSmallOrBigThenDiesAndIsGone()
    {
        var small = Asleep("Cube", 0, 0);
        var big = Asleep("BigCube", 2, 0);
        foreach (var go in new[] { small, big })
        {
            go.AddComponent<tk2dSpriteAnimator>();
            var cube = go.AddComponent<CubeIceSnake>();
            // status 1 makes the big cube, which plays the Big Cube Crack clip.
            cube.status = go == big ? 1 : 0;
            cube.timeCubeCrack = 1;
            cube.timeCubeDie = 0.5f;
            go.SetActive(true);
        }

        // No clip yet at 1.02 s. The crack clips play one step later, after timeCubeCrack of 1 s,
        // and the big cube plays SmallCubeDie 0.5 s after that.
        Host.Run(1.02f);
        Assert.Null(Clip(small.transform));
        Host.Step();
        Assert.Equal("Cube Crack", Clip(small.transform));
        Assert.Equal("Big Cube Crack", Clip(big.transform));
        Host.Run(0.5f);
        Assert.Equal("SmallCubeDie", Clip(big.transform));
        Host.Run(0.7f);
        // Both still exist 0.7 s after the die clip appears and are gone 0.1 s later.
        Assert.True(small != null && big != null);
        Host.Run(0.1f);
        Assert.True(small == null && big == null);
    }

    [Fact]
    public void FireBarBuildsAnElementAFrameAlongXThenTurnsWithThem()
    {
        var element = Host.Prefab("Fire");
        element.AddComponent<BoxCollider2D>().isTrigger = true;
        var go = Asleep("FireBar", 2, 1);
        var bar = go.AddComponent<FireBar>();
        bar.fireBar = new[] { element, element, element };
        bar.sizeX = 0.5f;
        // Rotate 90 and speedRotate 2 turn the bar once it is built: 90 + 2 = 92 on the third
        // step, and 92 + 9 × 2 = 110 nine steps later.
        bar.speedRotate = 2;
        bar.Rotate = 90;
        go.SetActive(true);

        Host.Step(2);
        // One element per step, spaced sizeX along x: after two steps there are two children, and
        // child 1 sits at 2 + 0.5 = 2.5.
        Assert.Equal(2, go.transform.childCount);
        Assert.Equal(new Vector3(2.5f, 1, 0), go.transform.GetChild(1).position);
        Assert.Equal(0, go.transform.localRotation.eulerAngles.z, 3);
        Host.Step();
        Assert.Equal(92, go.transform.localRotation.eulerAngles.z, 3);
        Host.Step(9);
        Assert.Equal(110, go.transform.localRotation.eulerAngles.z, 3);
        var end = go.transform.GetChild(2).position;
        // Child 2 is 1 unit out, so after turning to 110 degrees it sits at the pivot plus cos 110
        // and sin 110.
        Assert.Equal(2 + (float)System.Math.Cos(110 * System.Math.PI / 180), end.x, 3);
        Assert.Equal(1 + (float)System.Math.Sin(110 * System.Math.PI / 180), end.y, 3);
    }

    [Fact]
    public void HandSwamRaisesItsHandSpawnsSwamOnceAndAHandThatFallsAndHoldsThreeSecondsAfterThePlayerComesNear()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(-6, 0.5f);
        var hand = Host.Prefab("Hand");
        hand.tag = "Hand";
        hand.layer = 12;
        hand.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.6f);
        hand.AddComponent<Rigidbody2D>();
        hand.AddComponent<Hand>().LayerMask = 1;
        var go = Asleep("HandSwam", 0, 0.5f);
        go.AddComponent<tk2dSpriteAnimator>();
        var swam = go.AddComponent<HandSwam>();
        swam.Swam = Host.Prefab("Swam");
        swam.Swam.tag = "Swam";
        swam.Hand = hand;
        // With ranger 4, the player at -6 is out of range until moved to -3.
        swam.ranger = 4;
        go.SetActive(true);

        // Hand1 plays at 1.02 s; one step later Hand2 plays and exactly one Swam exists.
        Host.Run(1.02f);
        Assert.Equal("Hand1", Clip(swam));
        Host.Step();
        Assert.Equal("Hand2", Clip(swam));
        Assert.Single(GameObject.FindGameObjectsWithTag("Swam"));
        Host.Run(1);
        player.transform.position = new Vector3(-3, 0.5f, 0);
        Host.Run(3);
        // Three seconds after the player comes near there is still no Hand; the next step spawns
        // one at (1.07, 5.6).
        Assert.Null(GameObject.FindGameObjectWithTag("Hand"));
        Host.Step();
        var big = GameObject.FindGameObjectWithTag("Hand");
        Assert.Equal(new Vector3(1.07f, 5.6f, 0), big.transform.position);
        Host.Run(1.5f);
        // The Hand falls, holds at y 0.8 with zero velocity, and is gone within 0.6 s. One Swam
        // remains, and the HandSwam itself is removed about 2.84 s later.
        Assert.Equal(0.8f, big.transform.position.y, 3);
        Assert.Equal(Vector2.zero, big.GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.6f);
        Assert.True(big == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Swam"));
        Host.Run(2.84f);
        Assert.True(swam != null);
        Host.Step();
        Assert.True(swam == null);
    }

    [Fact]
    public void HandShorterThanItsRayHoldsAboveTheGround()
    {
        // A Hand one unit tall dropped from y 3 onto a ground top at 0 is expected to hold between
        // y 0.6 and 0.8, above the ground.
        Box("Ground", 0, -0.5f, 4, 1);
        var hand = Asleep("Hand", 0, 3);
        hand.layer = 12;
        hand.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        hand.AddComponent<Rigidbody2D>();
        hand.AddComponent<Hand>().LayerMask = 1;
        hand.SetActive(true);
        Host.Run(1.5f);
        Assert.InRange(hand.transform.position.y, 0.6f, 0.8f);
    }
}
