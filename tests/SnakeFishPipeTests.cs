/*
 * Tests the snake, fish and pipe enemies. SnakeFire and SnakeFireLeft move out, fire a
 * projectileSnake at the player and draw back, and they freeze in ice or die to killers.
 * FishParent launches FishFly jumps, and Pipe and PipeSnake spawn enemies. Body gives each piece a
 * trigger box, a kinematic body and an animator, while Snake, SnakeLeft, Fishes and Shot wire up
 * prefabs and timings. Killers lays out five possible killers at x 0 to 40. Counts are taken by
 * tag, so each check watches the Fire, Enemy, SnakeDie or Item tag.
 */
using UnityEngine;
using Xunit;

public class SnakeFishPipeTests : SceneTest
{
    // A trigger box on go with a kinematic body, moved by velocity.
    static GameObject Body(GameObject go, float size, int layer = 12, string tag = "Enemy")
    {
        // By default a piece goes on layer 12 with tag "Enemy", which Tagged("Enemy") counts.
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
        // The fireball prefab keeps the "Fire" tag, so Tagged("Fire") counts every fireball
        // spawned from it.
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
        // speedFireX and speedFireY of 1 give fire velocities of (±1, ±1), signed toward the
        // player.
        s.speedFireX = 1;
        s.speedFireY = 1;
        s.VelocityY = 2;
        s.Scale = 1;
        // Length 2 is how far the snake rises, to y 2 from y 0.
        s.Length = 2;
        s.distance = 5;
        // distanceCubeIce 0.5 places the ice cube 0.5 above the snake.
        s.distanceCubeIce = 0.5f;
        return s;
    }

    static SnakeFire Snake(float x, bool checkSide = false)
    {
        // checkSide is set while the snake is asleep, so it is in place when the snake wakes.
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
        // The player at (−3, 0.5) is left of the snake and higher than its y 0.
        Assert.Equal("SnakeLeftHigh", Clip(snake)); // the player is left and higher
        Host.Run(0.2f);
        // The first fire comes between 0.4 and 0.6 s, heading (−1, 1): left and up.
        Near(new Vector2(-1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.6f);
        Assert.Equal(2, snake.transform.position.y, 1);
        Host.Run(1.8f);
        // The snake reaches y 2 by 1.2 s and holds there until at least 3 s.
        Assert.Equal(2, snake.transform.position.y, 1);
        Host.Run(1.4f);
        // It is back at y 0 by 4.4 s.
        Assert.Equal(0, snake.transform.position.y, 1);
        Host.Run(1);
        Assert.Single(Tagged("Fire"));
        Host.Run(0.2f);
        // The second fire comes between 5.4 and 5.6 s, 5 s after the first.
        Assert.Equal(2, Tagged("Fire").Length);
        Host.Run(0.8f);
        // By 6.4 s the snake is rising again.
        Assert.InRange(snake.transform.position.y, 0.3f, 0.6f);
    }

    [Fact]
    public void Scale1SnakeStaysDownWhileThePlayerIsWithin1AndFiresRightAtAPlayerOnTheRight()
    {
        Box("Ground", 6, -0.5f, 9, 1);
        var player = Player(1.7f, 0.5f);
        // The held snake is 0.9 from the player.
        var held = Snake(0.8f);
        var other = Snake(-20);
        other.Scale = 2; // not held; starts only once seen
        Host.Run(0.6f);
        // One fire heads (1, 1), right and up toward the player.
        Near(new Vector2(1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.4f);
        Assert.Equal(0, held.transform.position.y, 3);
        // With the player within 1, the held snake stays at y 0 with its box off.
        Assert.False(held.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0, other.transform.position.y, 3);

        other.gameObject.SendMessage("OnBecameVisible");
        player.transform.position = new Vector3(5, 0.5f, 0);
        Host.Run(0.5f);
        Assert.True(held.transform.position.y > 0.5f);
        // Once the player is 4.2 away and the other snake is reported seen, both rise.
        Assert.True(other.transform.position.y > 0.5f);
    }

    [Fact]
    public void SideSnakeFiresOnlyOnce1Point5UpAndDownwardAtALowerPlayer()
    {
        Box("Ground", -6, -0.5f, 9, 1);
        Player(-3, 0.5f);
        var snake = Snake(0, true);
        Host.Run(0.6f);
        // A side snake has not fired by 0.6 s.
        Assert.Empty(Tagged("Fire"));
        Host.Run(0.3f);
        // By 0.9 s the snake is up and the player is below it, so the clip is the low one.
        Assert.Equal("SnakeLeftLow", Clip(snake));
        Host.Run(0.5f);
        var fire = Assert.Single(Tagged("Fire"));
        Near(new Vector2(-1, -1), fire.GetComponent<Rigidbody2D>().velocity);
        // Its one fire leaves from above y 1.5, heading (−1, −1).
        Assert.True(fire.transform.position.y > 1.5f);
    }

    // The player's shot (ProjectileB) of that name, still, at x, y.
    static GameObject Shot(string name, float x, float y)
    {
        var go = Asleep("Shot", x, y);
        // The shot goes on layer 0 with tag "ProjectileMain".
        Body(go, 0.5f, 0, "ProjectileMain");
        var p = go.AddComponent<ProjectileB>();
        p.NameProjectile = name;
        // Speed 0 keeps the shot where it was placed, overlapping its target.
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
        // The ice shot at (0, 0.5) overlaps the rising snake.
        Shot("Ice", 0, 0.5f);
        Host.Step(2);
        float y = snake.transform.position.y;
        var cube = snake.transform.GetChild(0);
        Assert.Equal("CubeIce(Clone)", cube.name);
        Assert.Equal(y + 0.5f, cube.position.y, 3);
        Assert.Equal("SnakeFrozen", Clip(snake));
        // While frozen, the snake carries an ice cube child 0.5 above it and leaves layer 12 for
        // 0.
        Assert.Equal(0, snake.gameObject.layer);
        Host.Run(7.8f);
        // It holds its height for at least 7.8 s.
        Assert.Equal(y, snake.transform.position.y, 3);
        Host.Run(0.4f);
        Assert.True(cube == null);
        Assert.Equal(12, snake.gameObject.layer);
        // By 8.2 s the cube is gone, the snake is back on layer 12 and it rises again.
        Assert.True(snake.transform.position.y > y + 0.2f);
    }

    // At x 0, 10, 20, 30, 40: a Fire shot, a Kill box, a KillAll box, a running E00, an idle E00.
    static void Killers()
    {
        Shot("Fire", 0, 0);
        Body(Asleep("Kill", 10, 0), 1, 0, "Kill").SetActive(true);
        Body(Asleep("KillAll", 20, 0), 1, 0, "KillAll").SetActive(true);
        // i 3 and 4 place the two E00s at x 30 and 40; only the one at 30 has RunFast.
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
        // Four of the five snakes die, each leaving one SnakeDie; the snake at x 40, beside the
        // idle E00, lives.
        Assert.Equal(4, Tagged("SnakeDie").Length);
        Assert.True(snakes[0] == null && snakes[1] == null && snakes[2] == null && snakes[3] == null);
        Assert.True(snakes[4] != null);
    }

    static SnakeFireLeft SnakeLeft(bool checkSide)
    {
        var go = Asleep("SnakeFireLeft", 0, 0);
        Body(go, 1).AddComponent<tk2dSprite>();
        var s = go.AddComponent<SnakeFireLeft>();
        s.Fire = Fire();
        s.SnakeDie = Host.Prefab("SnakeDie");
        s.SnakeDie.tag = "SnakeDie";
        s.speedFireX = s.speedFireY = 1;
        // The chained assignment sets VelocityX and Length both to 2.
        s.VelocityX = s.Length = 2;
        s.Scale = 1;
        s.distance = 5;
        // Rotate 90 turns the snake so that it moves along x instead of y.
        s.Rotate = 90;
        s.checkSide = checkSide;
        go.SetActive(true);
        return s;
    }

    [Fact]
    public void SnakeFireLeftTurnedByRotateMovesLengthAlongXAndBackFiresAndDiesTurnedBack()
    {
        Box("Ground", -6, -0.5f, 9, 1);
        Player(-3, 0.5f);
        var s = SnakeLeft(false);
        var go = s.gameObject;
        Host.Run(0.6f);
        Assert.Equal(90, s.Rotate);
        Assert.Equal(90, go.transform.rotation.eulerAngles.z, 3);
        Near(new Vector2(-1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.6f);
        // The snake moves out to x 2 by 1.2 s and holds there until at least 3 s.
        Assert.Equal(2, go.transform.position.x, 1);
        Host.Run(1.8f);
        Assert.Equal(2, go.transform.position.x, 1);
        Host.Run(1.4f);
        // It is back at x 0 by 4.4 s.
        Assert.Equal(0, go.transform.position.x, 1);
        Body(Asleep("KillAll", 0, 0), 1, 0, "KillAll").SetActive(true);
        Host.Run(0.2f);
        Assert.True(s == null);
        // Its SnakeDie is turned to 270, 180 degrees from the snake's 90.
        Assert.Equal(270, Assert.Single(Tagged("SnakeDie")).transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void SideSnakeFireLeftFiresAtAPlayerAboveOnTheRightOnlyOnce1Point5Out()
    {
        Box("Ground", 5, -0.5f, 2, 1);
        Player(5, 0.5f);
        SnakeLeft(true);
        Host.Run(0.7f);
        Assert.Empty(Tagged("Fire"));
        Host.Run(0.6f);
        // The side snake's single fire comes between 0.7 and 1.3 s, heading (1, 1).
        Near(new Vector2(1, 1), Assert.Single(Tagged("Fire")).GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void FireballStopsAndDiesUntaggedOnAWallRayAndAfter1SOnThePlayer()
    {
        // The wall's left face is at 2.5 and its top at 2, so the right-moving fire at y 1.5 meets
        // it.
        Box("Wall", 3, 0, 1, 4);
        Box("Ground", -3, -0.5f, 2, 1);
        Player(-3, 0.5f);
        var wall = Object.Instantiate(Fire(), new Vector3(0, 1.5f, 0), Quaternion.identity);
        wall.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        // This fire heads left toward the player, whose right edge is at −2.5.
        var player = Object.Instantiate(Fire(), new Vector3(-1, 0.5f, 0), Quaternion.identity);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 0);
        Host.Run(0.6f);
        foreach (var f in new[] { wall, player })
        {
            Assert.Equal("FireDie", Clip(f.transform));
            Assert.Equal(Vector2.zero, f.GetComponent<Rigidbody2D>().velocity);
        }
        // A wall ray stops the fire before it reaches the wall face.
        Assert.True(wall.transform.position.x < 2.45f);
        Assert.Equal(0, wall.layer);
        Assert.Equal("Untagged", wall.tag);
        // The fire stopped by the wall loses its tag and layer; the one that reached the player
        // keeps "Fire".
        Assert.Equal("Fire", player.tag);
        Host.Run(0.4f);
        // The wall fire is gone by 1 s, while the player fire lasts until between 1 s and 1.4 s.
        Assert.True(wall == null && player != null);
        Host.Run(0.4f);
        Assert.True(player == null);
    }

    static FishParent Fishes(float playerX)
    {
        Player(playerX, 0.5f);
        var fish = Body(Host.Prefab("Fish"), 1).AddComponent<FishFly>();
        fish.CubeIce = Host.Prefab("CubeIce");
        // TimeDuration 1.5 is checked as the fall time in the freeze test.
        fish.TimeDuration = 1.5f;
        fish.distanceCubeIce = 0.5f;
        var p = Asleep("FishParent", 0, 0).AddComponent<FishParent>();
        p.Fish = fish.gameObject;
        p.timeWait = 1;
        p.DistanceJumpXMin = 2;
        p.DistanceJumpXMax = 3;
        // Each jump draws DistanceJumpX from 2 to 3 and JumpPower from 3 to 4, with the sign of
        // DistanceJumpX set toward the player.
        p.JumpPowerMin = 3;
        p.JumpPowerMax = 4;
        p.gameObject.SetActive(true);
        return p;
    }

    [Fact]
    public void FishParentSendsAFishEvery60FramesJumpingTowardThePlayerGoneFallen4Point5AndNoneOffScreen()
    {
        var p = Fishes(5);
        Host.Step();
        var fish = Assert.Single(Tagged("Enemy")).GetComponent<FishFly>();
        // A fish is sent on the first step with its jump values in range.
        Assert.InRange(fish.DistanceJumpX, 2, 3);
        Assert.InRange(fish.JumpPower, 3, 4);
        Host.Step(30);
        Assert.True(fish.transform.position.y > 0.5f);
        // Thirty steps in, the fish is in the air and its scale x is −1.
        Assert.Equal(-1, fish.transform.localScale.x);
        Host.Step(29);
        Assert.Single(Tagged("Enemy"));
        Host.Step();
        // The second fish appears exactly 60 steps after the first, matching timeWait 1.
        Assert.Equal(2, Tagged("Enemy").Length);
        Host.Step(30);
        // Thirty steps later the first fish has been removed.
        Assert.True(fish == null);
        p.gameObject.SendMessage("OnBecameInvisible");
        Host.Run(2);
        // Reported off-screen, the parent sends no more fish, and within 2 s none are left.
        Assert.Empty(Tagged("Enemy"));
    }

    [Fact]
    public void IceShotFreezesTheFish6SInACubeWithItsBoxOffThenItFalls()
    {
        Fishes(-5);
        Host.Step(20);
        var fish = Tagged("Enemy")[0].GetComponent<FishFly>();
        // With the player on the left, the jump distance is negative.
        Assert.InRange(fish.DistanceJumpX, -3, -2);
        var at = fish.transform.position;
        Shot("Ice", at.x, at.y);
        Host.Step(2);
        at = fish.transform.position;
        Assert.Equal("Frozen", Clip(fish));
        Assert.False(fish.GetComponent<BoxCollider2D>().enabled);
        // The frozen fish gets a cube child 0.5 above it, and its box is disabled.
        Assert.Equal(at.y + 0.5f, fish.transform.GetChild(0).position.y, 3);
        Host.Run(5.9f);
        // It holds its place for at least 5.9 s.
        Assert.Equal(at, fish.transform.position);
        Host.Run(0.2f);
        Assert.Equal("Idle", Clip(fish));
        // By 6.1 s it is idle again, with its box back on and the cube removed.
        Assert.True(fish.GetComponent<BoxCollider2D>().enabled && fish.transform.childCount == 0);
        Host.Run(1.5f);
        // It then falls and is removed within 1.5 s.
        Assert.True(fish == null);
    }

    [Fact]
    public void FireKillKillAllAndARunningEnemyMakeTheFishFallButAnIdleEnemyDoesNot()
    {
        Player(-40, 0.5f);
        var prefab = Body(Host.Prefab("Fish"), 1).AddComponent<FishFly>();
        prefab.TimeDuration = 1.5f;
        var fish = new FishFly[5];
        // Instantiating the FishFly component returns the clone's FishFly.
        for (int i = 0; i < 5; i++) fish[i] = Object.Instantiate(prefab, new Vector3(10 * i, 0, 0), Quaternion.identity);
        Killers();
        Host.Step(2);
        // Only the fish at x 40, beside the idle E00, escapes Die.
        for (int i = 0; i < 5; i++) Assert.Equal(i < 4, fish[i].Die);
        Assert.Equal("Die", Clip(fish[0]));
        Host.Run(1.2f);
        // Dying fish are removed within about 1.2 s.
        Assert.True(fish[3] == null && fish[4] != null);
    }

    [Fact]
    public void PipeOnScreenSpawnsItsEnemyEveryRepeatRateWithChildrenAndBehavioursOnOrItsItem()
    {
        Player(-10, 0.5f);
        var e00 = Host.Prefab("E00");
        e00.tag = "Enemy";
        // The prefab's EnemyE00 starts disabled and its child inactive; the spawned copy should
        // have both on.
        e00.AddComponent<EnemyE00>().enabled = false;
        e00.AddComponent<EnableE00>();
        var child = new GameObject("Child");
        child.SetActive(false);
        child.transform.SetParent(e00.transform);
        var pipe = Asleep("Pipe", 0, 0).AddComponent<Pipe>();
        pipe.Enemy = e00;
        pipe.Item = Host.Prefab("Item");
        pipe.Item.tag = "Item";
        pipe.timeDelay = 1;
        pipe.timeRepeatRate = 2;
        pipe.distanceX = 1;
        pipe.distanceY = 0.5f;
        pipe.gameObject.SetActive(true);
        // OnBecameVisible starts the pipe's timer.
        pipe.gameObject.SendMessage("OnBecameVisible");
        Host.Run(0.9f);
        Assert.Empty(Tagged("Enemy"));
        Host.Run(0.2f);
        var enemy = Assert.Single(Tagged("Enemy"));
        // The first enemy appears between 0.9 and 1.1 s, at distanceX, distanceY from the pipe:
        // (1, 0.5).
        Assert.Equal(new Vector3(1, 0.5f, 0), enemy.transform.position);
        Assert.True(enemy.transform.GetChild(0).gameObject.activeSelf && enemy.GetComponent<EnemyE00>().enabled);
        Assert.False(enemy.GetComponent<EnableE00>().enabled);
        // EnableE00 has switched itself off and left checkenable set.
        Assert.True(enemy.GetComponent<EnableE00>().checkenable);
        Host.Run(2);
        // A second enemy follows timeRepeatRate (2 s) later.
        Assert.Equal(2, Tagged("Enemy").Length);
        pipe.gameObject.SendMessage("OnBecameInvisible");
        Host.Run(2);
        // While the pipe is off-screen, no enemies spawn.
        Assert.Equal(2, Tagged("Enemy").Length);
        pipe.checkItem = true;
        pipe.gameObject.SendMessage("OnBecameVisible");
        Host.Run(2);
        // With checkItem set, the next spawn is an Item in place of an enemy.
        Assert.Single(Tagged("Item"));
        Assert.Equal(2, Tagged("Enemy").Length);
    }

    [Fact]
    public void PipeSnakeSpawnsEnemyLengthSnakesOneAFrameOnceThePlayerIsWithinStartInstantiate()
    {
        var player = Player(-10, 0.5f);
        var snake = Snake(Host.Prefab("SnakeFire"));
        // VelocityY 0 keeps spawned snakes where they are made, which the exact position checks
        // rely on.
        snake.VelocityY = 0;
        var up = Asleep("PipeSnake", 0, 0).AddComponent<PipeSnake>();
        up.Enemy = new[] { snake.gameObject, snake.gameObject, snake.gameObject };
        up.startInstantiate = 3;
        up.distancePosition = 1;
        up.check = true;
        // The copy takes the asleep PipeSnake's fields and then gets its own Enemy array and
        // check.
        var side = Object.Instantiate(up, new Vector3(0.5f, 0, 0), Quaternion.identity);
        side.Enemy = new[] { snake.gameObject, snake.gameObject };
        side.check = false;
        up.gameObject.SetActive(true);
        side.gameObject.SetActive(true);
        Host.Step(3);
        // With the player 10 away, beyond startInstantiate 3, nothing spawns.
        Assert.Empty(Tagged("Enemy"));
        player.transform.position = new Vector3(-2.4f, 0.5f, 0);
        Host.Step();
        // At x −2.4 the player is within 3 of both pipes, and each sends one snake on the first
        // step.
        Assert.Equal(2, Tagged("Enemy").Length);
        Host.Step(5);
        var snakes = Tagged("Enemy");
        Assert.Equal(5, snakes.Length);
        // The up pipe (check true) places its three snakes distancePosition above itself, at (0,
        // 1).
        Assert.Equal(3, System.Array.FindAll(snakes, g => g.transform.position.Equals(new Vector3(0, 1, 0))).Length);
        // The side pipe places its two snakes at 0.5 + 1 = 1.5 along x, for five snakes in all.
        Assert.Equal(2, System.Array.FindAll(snakes, g => g.transform.position.Equals(new Vector3(1.5f, 0, 0))).Length);
    }
}
