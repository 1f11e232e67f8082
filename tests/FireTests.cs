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
}
