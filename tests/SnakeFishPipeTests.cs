using UnityEngine;
using Xunit;

public class SnakeFishPipeTests : SceneTest
{
    // A trigger box on go with a kinematic body, moved by velocity.
    static GameObject Body(GameObject go, float size, int layer = 12, string tag = "Enemy")
    {
        go.layer = layer;
        go.tag = tag;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<tk2dSpriteAnimator>();
        return go;
    }

    // The snakes' fireball: a projectileSnake whose rays look for Default (1).
    static GameObject Fire()
    {
        var p = Body(Host.Prefab("Fire"), 0.4f, 12, "Fire").AddComponent<projectileSnake>();
        p.LayerMask = 1;
        p.RayLength = 0.4f;
        return p.gameObject;
    }

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static SnakeFire Snake(GameObject go)
    {
        Body(go, 1).AddComponent<tk2dSprite>();
        var s = go.AddComponent<SnakeFire>();
        s.Fire = Fire();
        s.CubeIce = Host.Prefab("CubeIce");
        s.SnakeDie = Host.Prefab("SnakeDie");
        s.SnakeDie.tag = "SnakeDie";
        s.speedFireX = 1;
        s.speedFireY = 1;
        s.VelocityY = 2;
        s.Scale = 1;
        s.Length = 2;
        s.distance = 5;
        s.distanceCubeIce = 0.5f;
        return s;
    }

    static SnakeFire Snake(float x, bool checkSide = false)
    {
        var s = Snake(Asleep("SnakeFire", x, 0));
        s.checkSide = checkSide;
        s.gameObject.SetActive(true);
        return s;
    }

    static string Clip(Component c) => c.GetComponent<tk2dSpriteAnimator>().CurrentClipName;

    static void Near(Vector2 expected, Vector2 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{actual.x} {actual.y}");

    [Fact]
    public void SnakeFiresFromItsBaseRisesLengthAndSinksBackWithPausesAndWaits5SBetweenShots()
    {
        Box("Ground", -6, -0.5f, 9, 1);
        Player(-3, 0.5f);
        var snake = Snake(0);
        Host.Run(0.4f);
        Assert.Empty(Tagged("Fire"));
        Assert.Equal("SnakeLeftHigh", Clip(snake)); // the player is left and higher
        Host.Run(0.2f);
        Near(new Vector2(-1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.6f);
        Assert.Equal(2, snake.transform.position.y, 1);
        Host.Run(1.8f);
        Assert.Equal(2, snake.transform.position.y, 1);
        Host.Run(1.4f);
        Assert.Equal(0, snake.transform.position.y, 1);
        Host.Run(1);
        Assert.Single(Tagged("Fire"));
        Host.Run(0.2f);
        Assert.Equal(2, Tagged("Fire").Length);
        Host.Run(0.8f);
        Assert.InRange(snake.transform.position.y, 0.3f, 0.6f);
    }

    [Fact]
    public void Scale1SnakeStaysDownWhileThePlayerIsWithin1AndFiresRightAtAPlayerOnTheRight()
    {
        Box("Ground", 6, -0.5f, 9, 1);
        var player = Player(1.7f, 0.5f);
        var held = Snake(0.8f);
        var other = Snake(-20);
        other.Scale = 2; // not held; starts only once seen
        Host.Run(0.6f);
        Near(new Vector2(1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.4f);
        Assert.Equal(0, held.transform.position.y, 3);
        Assert.False(held.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0, other.transform.position.y, 3);

        other.gameObject.SendMessage("OnBecameVisible");
        player.transform.position = new Vector3(5, 0.5f, 0);
        Host.Run(0.5f);
        Assert.True(held.transform.position.y > 0.5f);
        Assert.True(other.transform.position.y > 0.5f);
    }

    [Fact]
    public void SideSnakeFiresOnlyOnce1Point5UpAndDownwardAtALowerPlayer()
    {
        Box("Ground", -6, -0.5f, 9, 1);
        Player(-3, 0.5f);
        var snake = Snake(0, true);
        Host.Run(0.6f);
        Assert.Empty(Tagged("Fire"));
        Host.Run(0.3f);
        Assert.Equal("SnakeLeftLow", Clip(snake));
        Host.Run(0.5f);
        var fire = Assert.Single(Tagged("Fire"));
        Near(new Vector2(-1, -1), fire.GetComponent<Rigidbody2D>().velocity);
        Assert.True(fire.transform.position.y > 1.5f);
    }

    // The player's shot (ProjectileB) of that name, still, at x, y.
    static GameObject Shot(string name, float x, float y)
    {
        var go = Asleep("Shot", x, y);
        Body(go, 0.5f, 0, "ProjectileMain");
        var p = go.AddComponent<ProjectileB>();
        p.NameProjectile = name;
        p.Speed = 0;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void IceShotFreezesTheSnake8SInACubeThenItGoesOn()
    {
        Player(-20, 0.5f);
        var snake = Snake(0);
        Host.Run(0.2f);
        Shot("Ice", 0, 0.5f);
        Host.Step(2);
        float y = snake.transform.position.y;
        var cube = snake.transform.GetChild(0);
        Assert.Equal("CubeIce(Clone)", cube.name);
        Assert.Equal(y + 0.5f, cube.position.y, 3);
        Assert.Equal("SnakeFrozen", Clip(snake));
        Assert.Equal(0, snake.gameObject.layer);
        Host.Run(7.8f);
        Assert.Equal(y, snake.transform.position.y, 3);
        Host.Run(0.4f);
        Assert.True(cube == null);
        Assert.Equal(12, snake.gameObject.layer);
        Assert.True(snake.transform.position.y > y + 0.2f);
    }

    // At x 0, 10, 20, 30, 40: a Fire shot, a Kill box, a KillAll box, a running E00, an idle E00.
    static void Killers()
    {
        Shot("Fire", 0, 0);
        Body(Asleep("Kill", 10, 0), 1, 0, "Kill").SetActive(true);
        Body(Asleep("KillAll", 20, 0), 1, 0, "KillAll").SetActive(true);
        for (int i = 3; i < 5; i++)
        {
            var enemy = Body(Asleep("E00", 10 * i, 0), 1).AddComponent<EnemyE00>();
            enemy.gameObject.SetActive(true);
            enemy.EnemyState.RunFast = i == 3;
        }
    }

    [Fact]
    public void FireKillKillAllAndARunningEnemyEachSpawnSnakeDieAndRemoveTheSnakeButAnIdleEnemyDoesNot()
    {
        Player(-40, 0.5f);
        var snakes = new[] { Snake(0), Snake(10), Snake(20), Snake(30), Snake(40) };
        Host.Step(2);
        Killers();
        Host.Run(0.2f);
        Assert.Equal(4, Tagged("SnakeDie").Length);
        Assert.True(snakes[0] == null && snakes[1] == null && snakes[2] == null && snakes[3] == null);
        Assert.True(snakes[4] != null);
    }

    [Fact]
    public void SnakeFireLeftTurnedByRotateMovesLengthAlongXAndBackFiresAndDiesTurnedBack()
    {
        Box("Ground", -6, -0.5f, 9, 1);
        Player(-3, 0.5f);
        var go = Asleep("SnakeFireLeft", 0, 0);
        Body(go, 1).AddComponent<tk2dSprite>();
        var s = go.AddComponent<SnakeFireLeft>();
        s.Fire = Fire();
        s.SnakeDie = Host.Prefab("SnakeDie");
        s.SnakeDie.tag = "SnakeDie";
        s.speedFireX = s.speedFireY = 1;
        s.VelocityX = s.Length = 2;
        s.Scale = 1;
        s.distance = 5;
        s.Rotate = 90;
        go.SetActive(true);
        Host.Run(0.6f);
        Assert.Equal(90, s.Rotate);
        Assert.Equal(90, go.transform.rotation.eulerAngles.z, 3);
        Near(new Vector2(-1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.6f);
        Assert.Equal(2, go.transform.position.x, 1);
        Host.Run(1.8f);
        Assert.Equal(2, go.transform.position.x, 1);
        Host.Run(1.4f);
        Assert.Equal(0, go.transform.position.x, 1);
        Body(Asleep("KillAll", 0, 0), 1, 0, "KillAll").SetActive(true);
        Host.Run(0.2f);
        Assert.True(s == null);
        Assert.Equal(270, Assert.Single(Tagged("SnakeDie")).transform.rotation.eulerAngles.z, 3);
    }
}
