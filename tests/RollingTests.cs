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
        s.speedThrow = new Vector2(1, -4);
        return ball;
    }

    static RollingSpikeParent Spawner(float speedRun)
    {
        var go = Asleep("RollingSpikeParent", 0, 0.6f);
        var p = go.AddComponent<RollingSpikeParent>();
        p.RollingSpike = BallPrefab();
        p.SpeedRun = speedRun;
        p.SpeedDown = 2 * speedRun;
        p.Distance = 2;
        go.SetActive(true);
        return p;
    }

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
        Assert.Null(Ball(p));

        player.transform.position = new Vector3(2.5f, 0.5f, 0);
        Host.Step(2);
        var ball = Ball(p);
        Assert.Equal(new Vector2(3, 0), ball.speedRun);
        Assert.Equal(new Vector2(6, 0), ball.speedDown);
        Host.Run(1);
        Assert.Equal("Run", ball.GetComponent<tk2dSpriteAnimator>().CurrentClipName);
        Assert.InRange(ball.transform.position.x, 2.8f, 3.1f);

        Host.Run(3);
        float x = ball.transform.position.x;
        Assert.InRange(x, 6.8f, 6.95f); // the stop ray (0.9 ahead at foot level) meets the curb at 7.75
        Assert.Equal("Idle", ball.GetComponent<tk2dSpriteAnimator>().CurrentClipName);
        Assert.Equal(Vector2.zero, ball.speedRun);
        Host.Run(2);
        Assert.Equal(x, ball.transform.position.x);
        Assert.Equal(1, p.transform.childCount);
    }

    [Fact]
    public void LeftwardBallWaitsOffScreenLaunchesWithinDistanceAndIsRemovedByADisableTrigger()
    {
        Box("Ground", 0, -0.5f, 40, 1);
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
        Assert.Null(Ball(p));
        p.gameObject.SendMessage("OnBecameVisible");
        Host.Step(2);
        var ball = Ball(p);
        Assert.Equal(-3, ball.speedRun.x);
        Host.Run(0.5f);
        Assert.True(ball.transform.position.x < -1);
        Host.Run(1);
        Assert.True(ball == null);
    }

    // One physics step of a ball at (x, y), after a frame to gather its rays.
    static Vector3 Step(float x, float y)
    {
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
        Near(new Vector3(0.06f, 0), Step(-3, 0.6f));
        Near(new Vector3(0.04f, -0.02f), Step(0.65f, 0.35f));
        Near(new Vector3(0.02f, -0.08f), Step(5, 3));
    }

    [Fact]
    public void SpikeTurnsByRotateOnStart()
    {
        var go = Asleep("spike", 0, 0);
        go.transform.rotation = Quaternion.Euler(0, 0, 30);
        go.AddComponent<spike>().Rotate = 45;
        go.SetActive(true);
        Host.Step();
        Assert.Equal(75, go.transform.rotation.eulerAngles.z, 3);
    }
}
