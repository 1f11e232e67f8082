/*
 * Tests rolling hazards. A RollingSpikeParent spawns and launches a RollingSpike ball depending on
 * where the player stands. The tests check the ball's movement per step on ground, at a step down
 * and in the air, and RollingWood logs that are pushed by a rider or a crate and carry what stands
 * on them. They also check spike's rotation on start. Prefabs and spawners are built asleep and
 * woken once their fields are set. Ball, Step and Clip read back the spawned child, one step's
 * displacement and the current animation clip.
 */
using UnityEngine;
using Xunit;

public class RollingTests : SceneTest
{
    // The spiked-ball prefab: rays on Default (1), its own box on Spike (13) out of its mask.
    static GameObject BallPrefab()
    {
        var ball = Host.Prefab("RollingSpike");
        ball.layer = 13;
        ball.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.AddComponent<tk2dSpriteAnimator>();
        var s = ball.AddComponent<RollingSpike>();
        s.LayerMask = 1;
        s.RayLength = 0.5f;
        s.RayLengthDown = 0.7f;
        s.RayLengthLeftRight = 1.2f;
        // speedThrow is the air speed. One step moves the ball by (1, −4) × 0.02 = (0.02, −0.08).
        s.speedThrow = new Vector2(1, -4);
        return ball;
    }

    static RollingSpikeParent Spawner(float speedRun)
    {
        var go = Asleep("RollingSpikeParent", 0, 0.6f);
        var p = go.AddComponent<RollingSpikeParent>();
        p.RollingSpike = BallPrefab();
        p.SpeedRun = speedRun;
        // SpeedDown is twice SpeedRun, so a spawner with SpeedRun 3 hands the ball (6, 0).
        p.SpeedDown = 2 * speedRun;
        p.Distance = 2;
        go.SetActive(true);
        return p;
    }

    /// <summary>
    /// The launched ball appears as the spawner's first child; before launch this returns null.
    /// </summary>
    static RollingSpike Ball(RollingSpikeParent p) =>
        p.transform.childCount == 0 ? null : p.transform.GetChild(0).GetComponent<RollingSpike>();

    [Fact]
    public void BallLaunchesWhenThePlayerIsDistanceAheadRollsAndStopsForGoodAtTheCurb()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Box("Curb", 8, 0.075f, 0.5f, 0.15f);
        var player = Player(1.5f, 0.5f);
        var p = Spawner(3);
        Host.Step(5);
        // With the player 1.5 to the right, no ball appears in 5 steps.
        Assert.Null(Ball(p));

        player.transform.position = new Vector3(2.5f, 0.5f, 0);
        Host.Step(2);
        var ball = Ball(p);
        Assert.Equal(new Vector2(3, 0), ball.speedRun);
        // SpeedRun and SpeedDown reach the ball as the vectors (3, 0) and (6, 0).
        Assert.Equal(new Vector2(6, 0), ball.speedDown);
        Host.Run(1);
        Assert.Equal("Run", ball.GetComponent<tk2dSpriteAnimator>().CurrentClipName);
        // About a second after launch the ball rolls near x 3.
        Assert.InRange(ball.transform.position.x, 2.8f, 3.1f);

        Host.Run(3);
        float x = ball.transform.position.x;
        Assert.InRange(x, 6.8f, 6.95f); // the stop ray (0.9 ahead at foot level) meets the curb at 7.75
        Assert.Equal("Idle", ball.GetComponent<tk2dSpriteAnimator>().CurrentClipName);
        Assert.Equal(Vector2.zero, ball.speedRun);
        Host.Run(2);
        Assert.Equal(x, ball.transform.position.x);
        // The stopped ball stays put and stays the spawner's only child, so no new ball is
        // launched.
        Assert.Equal(1, p.transform.childCount);
    }

    [Fact]
    public void LeftwardBallWaitsOffScreenLaunchesWithinDistanceAndIsRemovedByADisableTrigger()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        // The Disable trigger sits on layer 2 at x −4, on the ball's leftward path.
        var disable = Box("Disable", -4, 0.5f, 0.5f, 1, 2);
        disable.tag = "Disable";
        disable.GetComponent<BoxCollider2D>().isTrigger = true;
        var player = Player(-3, 0.5f);
        var p = Spawner(-3);
        Host.Step(3);
        Assert.Null(Ball(p)); // 3 to the left, beyond Distance

        p.gameObject.SendMessage("OnBecameInvisible");
        player.transform.position = new Vector3(-1.5f, 0.5f, 0);
        Host.Step(3);
        // While the spawner is reported off-screen, no ball appears even with the player 1.5 to
        // the left.
        Assert.Null(Ball(p));
        p.gameObject.SendMessage("OnBecameVisible");
        Host.Step(2);
        var ball = Ball(p);
        // A negative SpeedRun launches the ball leftward.
        Assert.Equal(-3, ball.speedRun.x);
        Host.Run(0.5f);
        Assert.True(ball.transform.position.x < -1);
        Host.Run(1);
        // Reaching the Disable trigger at x −4, the ball is destroyed.
        Assert.True(ball == null);
    }

    // One physics step of a ball at (x, y), after a frame to gather its rays.
    static Vector3 Step(float x, float y)
    {
        // Instantiating the prefab gives a live ball, and its speeds are set directly, so no
        // spawner is needed.
        var ball = Object.Instantiate(BallPrefab(), new Vector3(x, y, 0), Quaternion.identity).GetComponent<RollingSpike>();
        ball.speedRun = new Vector2(3, 0);
        ball.speedDown = new Vector2(2, -1);
        Host.Step();
        var from = ball.transform.position;
        Host.Step();
        return ball.transform.position - from;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, $"{actual.x} {actual.y}");

    [Fact]
    public void BallRunsOnGroundTakesSpeedDownWhereItsFootRayMeetsAStepAndSpeedThrowInTheAir()
    {
        Box("Upper", -5, -0.5f, 10, 1);
        Box("Lower", 10, -0.8f, 20, 1);
        // On Upper (top 0, x −10 to 0), one step moves speedRun × 0.02 = (0.06, 0).
        Near(new Vector3(0.06f, 0), Step(-3, 0.6f));
        // Past Upper's edge, with Lower's top (−0.3) within the foot ray's reach, speedDown (2,
        // −1) gives (0.04, −0.02).
        Near(new Vector3(0.04f, -0.02f), Step(0.65f, 0.35f));
        // At (5, 3) nothing lies within reach below, so speedThrow applies.
        Near(new Vector3(0.02f, -0.08f), Step(5, 3));
    }

    // A 2 x 1 log on the ground at (x, 0.5): Default walls, the player (9) on top, crates on 11.
    static RollingWood Log(float x, float y = 0.5f)
    {
        var go = Asleep("RollingWood", x, y);
        // Layer 28 is the log's idle layer; it is 19 while a player rides it.
        go.layer = 28;
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        go.AddComponent<ControllerEnemy>().PlatformMask = 1;
        go.AddComponent<tk2dSpriteAnimator>();
        // KillEnemy is a child that is switched on only while the log rolls.
        var kill = new GameObject("KillEnemy");
        kill.transform.SetParent(go.transform);
        var w = go.AddComponent<RollingWood>();
        w._controller = go.GetComponent<ControllerEnemy>();
        w.movingPlatforms = go.AddComponent<MovingPlatforms>();
        w.KillEnemy = kill;
        w.Speed = 2;
        w.LayerMaskGround = 1;
        w.LayerMaskPlayer = 1 << PlayerLayer;
        w.LayerThung = 1 << 11;
        w.RayLength = 1;
        w.RayLengthRL = 0.3f;
        w.offSet2 = 1.05f;
        w.offSetY = 0.6f;
        w.offSetT = 1;
        w.LengthT = 2;
        w.LengthThungRL = 0.5f;
        go.SetActive(true);
        return w;
    }

    static MainCharacter Rider(float x)
    {
        var player = Player(x, 1.5f);
        // The rider's mask includes 19 and 28 as well as Default, so it stands on the log
        // whichever of its layers is set.
        player._controller.PlatformMask = 1 | 1 << 19 | 1 << 28;
        Host.Step(3);
        return player;
    }

    static string Clip(Component c) => c.GetComponent<tk2dSpriteAnimator>().CurrentClipName;

    [Fact]
    public void PlayerOnTopPushingRollsTheLogWhichCarriesItThenTheLogStopsWhenItLeaves()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var log = Log(0);
        var player = Rider(0);
        // With the player on top, the log moves to layer 19 and idles.
        Assert.Equal(19, log.gameObject.layer);
        Assert.Equal("Idle", Clip(log));

        player.SetHorizontalMove(1);
        player.RunStart();
        Host.Run(0.1f);
        Assert.Equal("Rolling", Clip(log));
        Assert.True(log.KillEnemy.activeSelf);
        // Pushing right rolls the log at Speed 2 to the right.
        Near(new Vector3(2, 0), log.movingPlatforms.SpeedMovingPlatforms);
        Assert.InRange(log.transform.position.x, 0.15f, 0.21f);
        Assert.InRange(player.transform.position.x, 0.75f, 0.93f); // 6 of its own and 2 of the log's a second

        Host.Run(1);
        Assert.Equal("Idle", Clip(log));
        Assert.False(log.KillEnemy.activeSelf);
        Assert.Equal(Vector2.zero, log.movingPlatforms.SpeedMovingPlatforms);
        // Once the player has run off, the log idles with KillEnemy off, zero speed and layer 28.
        Assert.Equal(28, log.gameObject.layer);
        float x = log.transform.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, log.transform.position.x, 3);
    }

    [Fact]
    public void LogDoesNotRollIntoAWallNorForAFrozenPlayerButRollsAwayFromTheWall()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        // The wall's left face is at 1.2, 0.2 beyond the log's right end at 1.0.
        Box("Wall", 1.7f, 1, 1, 2);
        var log = Log(0);
        var player = Rider(0);
        player.BehaviorState.CanMoveFreely = false;
        player.SetHorizontalMove(1);
        player.RunStart();
        Host.Run(0.3f);
        Assert.Equal("Idle", Clip(log));
        // Pushing right toward the wall with CanMoveFreely false leaves the log idle at 0.
        Assert.Equal(0, log.transform.position.x, 3);

        player.BehaviorState.Frozen = true;
        player.SetHorizontalMove(-1);
        player.RunStart();
        Host.Run(0.3f);
        Assert.Equal("Idle", Clip(log));
        // A frozen player pushing left does not roll it either.
        Assert.Equal(0, log.transform.position.x, 3);

        player.BehaviorState.Frozen = false;
        Host.Run(0.3f);
        Assert.Equal("Rolling", Clip(log));
        Near(new Vector3(-2, 0), log.movingPlatforms.SpeedMovingPlatforms);
        // Unfrozen, the same push rolls it left at −2, away from the wall.
        Assert.True(log.transform.position.x < -0.4f);
    }

    [Fact]
    public void CratePushesTheLogAwayAndACrateBelowTurnsItsGravityOff()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(-10, 0.5f);
        // The crate's right face at −0.9 overlaps the log's left end at −1.0, and the crate is on
        // layer 11, LayerThung.
        Box("CrateLeft", -1.4f, 0.5f, 1, 1, 11);
        var log = Log(0);
        Host.Step(2);
        // On the ground the log's gravity stays at −5.
        Assert.Equal(-5, log._controller.Gravity);
        Assert.True(log.transform.position.x > 0.01f);
        // The crate on the left sends the log rolling right at 2.
        Near(new Vector3(2, 0), log.movingPlatforms.SpeedMovingPlatforms);

        Box("CrateRight", 11.4f, 0.5f, 1, 1, 11);
        var other = Log(10);
        Host.Step(2);
        // A crate on the right sends the second log left from x 10.
        Assert.True(other.transform.position.x < 9.99f);

        Box("CrateBelow", 20, 2.5f, 1, 1, 11);
        // CrateBelow's top is at 3.0 and the log's bottom at 3.05, so the crate lies just below
        // it.
        var high = Log(20, 3.55f);
        Host.Step(2);
        float y = high.transform.position.y;
        Host.Run(1);
        Assert.Equal(0, high._controller.Gravity);
        // Over a crate below, gravity becomes 0 and the log holds its height.
        Assert.Equal(y, high.transform.position.y);
    }

    [Fact]
    public void SpikeTurnsByRotateOnStart()
    {
        var go = Asleep("spike", 0, 0);
        go.transform.rotation = Quaternion.Euler(0, 0, 30);
        go.AddComponent<spike>().Rotate = 45;
        go.SetActive(true);
        Host.Step();
        // The start rotation of 30 plus Rotate 45 gives 75.
        Assert.Equal(75, go.transform.rotation.eulerAngles.z, 3);
    }
}
