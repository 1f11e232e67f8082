using UnityEngine;
using Xunit;

public class FireTests : SceneTest
{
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
        box.offset = new Vector2(0, 0.4f);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<tk2dSpriteAnimator>();
        var controller = go.AddComponent<ControllerEnemy>();
        controller.PlatformMask = 1;
        var b = go.AddComponent<FireBoom>();
        b._controller = controller;
        b.LayerMask = 1;
        b.Speed = new Vector2(speedX, 2);
        b.ThrowForce = new Vector2(4, 6);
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
        var go = Asleep("FireBoom", 0, 2);
        var bomb = Bomb(go, 0);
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
        Assert.Equal(2, bomb._controller.Speed.x);
        Assert.Equal(Mathf.Sqrt(2 * 15), bomb._controller.Speed.y, 3);
        Host.Run(5);
        Assert.Equal("Boom1", Clip(bomb));
        Assert.True(bomb._controller.State.IsGrounded);
        Assert.Equal(0, go.transform.position.y, 2);
        Assert.True(go.transform.position.x > 0.5f);
        Assert.True(bomb.hold.activeSelf && !bomb.Damage.activeSelf);
        Host.Run(0.1f);
        Assert.Equal("Boom2", Clip(bomb));
        Host.Run(2);
        Assert.Equal("Boom3", Clip(bomb));
        Assert.True(bomb.Damage.activeSelf && !bomb.hold.activeSelf);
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
        Box("Wall", -1, 2.5f, 1.3f, 2);
        var player = Player(0, 0.5f);
        var bomb = CarriedBomb(player);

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
        player.transform.localScale = new Vector3(-1, 1, 1);
        var bomb = CarriedBomb(player);
        Host.Run(0.1f);

        bomb.SetHold(true);
        Host.Step();
        Assert.Null(bomb.transform.parent);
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
        ball.AddComponent<BoxCollider2D>().isTrigger = true;
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.AddComponent<tk2dSpriteAnimator>();
        var controller = ball.AddComponent<ControllerEnemy>();
        controller.PlatformMask = 1;
        ball.AddComponent<FireEnemyE10>()._controller = controller;
        return ball;
    }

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
        e.SetDirection(1);
        e.SetTimeDestroy(0.5f);

        Host.Step(2);
        Assert.Equal(new[] { new Vector2(3, 2) }, Speeds("Boom"));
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
        ball.GetComponent<FireEnemyE10>().Speed = new Vector2(-3, 0.5f);
        var controller = ball.GetComponent<ControllerEnemy>();

        Host.Step();
        Assert.Equal("FireBar", Clip(controller));
        Assert.Equal(-3, controller.Speed.x);
        Assert.Equal(Mathf.Sqrt(0.5f * 15), controller.Speed.y, 3);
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
        Box("Wall", 3.5f, 2, 1, 4);
        Box("Ceiling", -4, 4.5f, 4, 1);
        Player(-10, 0.5f);
        var b03 = B03(0, 1.5f, new Vector2(4, 1));
        var e14 = E14(-4, 1.5f, new Vector2(1, 4));

        Host.Run(0.5f);
        Assert.Equal("Fire", Clip(b03.transform));
        Assert.Equal(new Vector2(4, 1), Velocity(b03));
        Assert.Equal(new Vector2(1, 4), Velocity(e14));
        Assert.Equal(12, e14.layer);
        Host.Run(0.2f);
        Assert.Equal("Die", Clip(b03.transform));
        Assert.Equal(10, b03.layer);
        Assert.Equal(new Vector2(-2, 0.5f), Velocity(b03));
        Assert.Equal("Die", Clip(e14.transform));
        Assert.Equal(new Vector2(-0.5f, 2), Velocity(e14));
        Host.Run(0.3f);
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
        Assert.Equal(new Vector2(0.5f, 2), Velocity(floorHit));
        Assert.Equal(new Vector2(2, 0), Velocity(b03));
        Assert.Equal(new Vector2(-2, 0), Velocity(e14));
        Assert.Equal("Die", Clip(e14.transform));
    }

    static GameObject E16(float direction)
    {
        var go = Asleep("FireE16", 0, 5);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<Rigidbody2D>();
        var f = go.AddComponent<FireEnemyE16>();
        f.Hight = 1;
        f.SpeedX = 3;
        f.SpeedY = -1;
        go.SetActive(true);
        f.SetDirection(direction);
        return go;
    }

    [Fact]
    public void FireEnemyE16FallsHightThenFliesAgainstItsDirectionUntilABrick()
    {
        var brick = Box("Brick", -2, 4, 1, 2);
        brick.tag = "Brick";
        var fire = E16(1);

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

        Host.Run(3);
        Assert.Equal(new Vector2(3, -1), Velocity(fire));
        Host.Step();
        Assert.True(fire == null);
    }
}
