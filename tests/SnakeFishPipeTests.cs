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
}
