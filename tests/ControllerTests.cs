/*
 * Exercises the platformer movement controllers in a stepped scene: Controller on a body on the
 * player's layer, and ControllerEnemy walked by AISimpleWalk. Each test lays out boxes and places
 * a 1 x 1 body. It then drives the body with forces, walker calls or collision switches, and steps
 * or runs the host for some seconds. Finally it checks the body's position, Speed, PlatformMask
 * and State flags.
 */
using UnityEngine;
using Xunit;

public class ControllerTests : SceneTest
{
    [Fact]
    public void BodyFallsOntoAPlatformBoxAndIsGrounded()
    {
        Box("Ground", 0, -0.5f, 10, 1);
        var body = Asleep("Body", 0, 3);
        body.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        var controller = body.AddComponent<Controller>();
        // Mask 1 is bit 0 alone, so only boxes on layer 0 stop the body.
        controller.PlatformMask = 1;
        body.layer = PlayerLayer;
        body.SetActive(true);

        Host.Run(2);

        Assert.True(controller.State.IsGrounded);
        // The 1-unit body rests with its centre 0.5 above the ground's top at 0.
        Assert.Equal(0.5f, body.transform.position.y, 2);
    }

    // A 1 x 1 body on the player's layer with a Controller set up as a level holds it, awake.
    static Controller Body(float x, float y, int mask = 1, int ground = 0)
    {
        var body = Asleep("Body", x, y);
        body.layer = PlayerLayer;
        body.AddComponent<BoxCollider2D>();
        var controller = body.AddComponent<Controller>();
        controller.PlatformMask = mask;
        controller._ground = ground;
        body.SetActive(true);
        return controller;
    }

    [Fact]
    public void JustGotGroundedIsSetOnTheLandingStepOnly()
    {
        Box("Ground", 0, -0.5f, 10, 1);
        // Dropped from y 2 onto ground whose top is at 0, so it falls for a while before landing.
        var c = Body(0, 2);
        int landings = 0, falling = 0;
        for (int i = 0; i < 100; i++)
        {
            Host.Step();
            if (c.State.JustGotGrounded) landings++;
            if (c.State.IsFalling) falling++;
        }
        // Over 100 steps, 2 s, the landing flag is set on one step only. The body falls for more
        // than 10 steps and ends with no vertical speed.
        Assert.Equal(1, landings);
        Assert.True(falling > 10);
        Assert.Equal(0f, c.Speed.y);
    }

    [Fact]
    public void SteepWallStopsTheBodyButAOneWayPlatformDoesNot()
    {
        Box("Ground", 0, -0.5f, 20, 1);
        // A low box only 0.4 high on layer 0 still stops the body. The OneWay box on layer 20 is
        // in the mask too, yet the body passes through it going left.
        Box("Step", 3, 0.2f, 1, 0.4f);
        Box("OneWay", -3, 0.2f, 1, 0.4f, 20);
        var c = Body(0, 0.5f, 1 | 1 << 20);
        Host.Step();
        c.SetHorizontalForce(5);
        Host.Run(1);
        // Moving right at 5, the body stops at 1.9 against the step, with its speed cleared.
        Assert.Equal(1.9f, c.transform.position.x, 2);
        Assert.True(c.State.IsCollidingRight);
        Assert.Equal(0f, c.Speed.x, 3);

        c.SetHorizontalForce(-5);
        // From 1.9 at speed -5 for 1.5 s gives 1.9 - 7.5 = -5.6, so the one-way box held up none
        // of the run.
        Host.Run(1.5f);
        Assert.Equal(-5.6f, c.transform.position.x, 2);
        Assert.False(c.State.IsCollidingLeft);
    }

    [Fact]
    public void CeilingStopsARise()
    {
        Box("Ceiling", 0, 3.5f, 20, 1);
        var c = Body(0, 0.5f);
        // The enemy gets twice the body's upward force; both are watched for 30 steps, 0.6 s.
        c.SetVerticalForce(10);
        var enemy = Enemy(5, 0.5f, out _);
        enemy.SetVerticalForce(20);
        bool hit = false, enemyHit = false;
        float top = 0, enemyTop = 0;
        for (int i = 0; i < 30; i++)
        {
            Host.Step();
            hit |= c.State.IsCollidingAbove;
            enemyHit |= enemy.State.IsCollidingAbove;
            top = System.Math.Max(top, c.transform.position.y);
            enemyTop = System.Math.Max(enemyTop, enemy.transform.position.y);
        }
        // Each stops under the ceiling's bottom (3), the body within a step of it, the enemy at it.
        Assert.True(hit && enemyHit);
        Assert.InRange(top, 2.3f, 2.5f);
        Assert.Equal(2.5f, enemyTop, 3);
    }

    [Fact]
    public void ForcesSetOrAddToTheSpeedAndAnUpwardOneLeavesTheGround()
    {
        Box("Ground", 0, -0.5f, 20, 1);
        var c = Body(0, 0.5f);
        Host.Step();
        c.SetHorizontalForce(2);
        c.AddHorizontalForce(1);
        c.AddForce(new Vector2(1, 0));
        Host.Step();
        // 2 set, plus 1, plus 1 from AddForce's x gives 4.
        Assert.Equal(4f, c.Speed.x, 3);
        Assert.True(c.State.IsGrounded);

        c.SetForce(new Vector2(0, 3));
        c.AddVerticalForce(2);
        Host.Step();
        // The vertical speed of 3 + 2 = 5 lifts the body off the ground. At that speed alone, one
        // 0.02 s step would rise 0.1 to 0.6; the expected 0.594 is slightly lower.
        Assert.False(c.State.IsGrounded);
        Assert.Equal(0.594f, c.transform.position.y, 3);
    }

    [Fact]
    public void BodyOnAMovingPlatformRidesAlong()
    {
        var platform = Box("Platform", 0, -0.5f, 20, 1);
        platform.AddComponent<MovingPlatforms>().SpeedMovingPlatforms = new Vector2(2, 0);
        var c = Body(0, 0.5f);
        // At 2 units per second for 1 s the body is carried 2 units, at unchanged height.
        Host.Run(1);
        Assert.True(c.State.OnAMovingPlatform);
        Assert.Equal(2f, c.transform.position.x, 2);
        Assert.Equal(0.5f, c.transform.position.y, 2);
    }

    [Fact]
    public void CollisionsOffKeepsTheGroundOffAllDropsThroughAllAndOnRestoresTheMask()
    {
        // The platform on layer 0 lies between the body and the ground on layer 8; the body starts
        // resting on the platform's top at 3.
        Box("Platform", 0, 2.5f, 4, 1);
        Box("Ground", 0, -0.5f, 4, 1, 8);
        var c = Body(0, 3.5f, 1 | 1 << 8, 1 << 8);
        // With collisions off the body drops through the platform but lands on the ground, whose
        // layer is the _ground mask given to Body.
        c.CollisionsOff();
        Host.Run(1);
        Assert.Equal(0.5f, c.transform.position.y, 2);
        Assert.True(c.State.IsGrounded);
        c.CollisionsOn();
        // CollisionsOn restores the full mask.
        Assert.Equal(1 | 1 << 8, (int)c.PlatformMask);

        // For 0.5 s only the ground's layer is kept: the mask is checked at 0.4 s and found
        // restored by 0.6 s.
        c.StartCoroutine(c.DisableCollisions(0.5f));
        Host.Run(0.4f);
        Assert.Equal(1 << 8, (int)c.PlatformMask);
        Host.Run(0.2f);
        Assert.Equal(1 | 1 << 8, (int)c.PlatformMask);

        // CollisionsOffAll lets the body fall through the ground too.
        c.CollisionsOffAll();
        Host.Run(1);
        Assert.True(c.transform.position.y < -3);
    }

    [Fact]
    public void SlowFallScalesTheFall()
    {
        var normal = Body(0, 10);
        var slow = Body(5, 10);
        // There is no ground here: after 0.5 s the normal body has fallen 1.9, and the slowed one
        // only 0.1 to 0.2.
        slow.SlowFall(0.5f);
        Host.Run(0.5f);
        Assert.Equal(8.1f, normal.transform.position.y, 1);
        Assert.InRange(slow.transform.position.y, 9.8f, 9.9f);
    }

    // An enemy body as a level holds one: a ControllerEnemy walked by its AISimpleWalk, on the Enemy layer.
    static ControllerEnemy Enemy(float x, float y, out AISimpleWalk walker)
    {
        var enemy = Asleep("Enemy", x, y);
        enemy.layer = 12;
        enemy.AddComponent<BoxCollider2D>();
        var c = enemy.AddComponent<ControllerEnemy>();
        c.PlatformMask = 1;
        walker = enemy.AddComponent<AISimpleWalk>();
        enemy.SetActive(true);
        return c;
    }

    [Fact]
    public void EnemyWalksBothWaysIntoTheWallsItsWalkerFaces()
    {
        Box("Ground", 0, -0.5f, 20, 1);
        Box("WallLeft", -4, 1, 1, 2);
        Box("WallRight", 4, 1, 1, 2);
        var c = Enemy(0, 0.5f, out var walker);
        // It goes left first, covering the 2.9 units to its stop in 1.45 s of the 3 s run.
        walker.SetSpeedRun(2);
        Host.Run(3);
        Assert.Equal(-2.9f, c.transform.position.x, 2);
        Assert.True(c.State.IsCollidingLeft);
        // After Flip it walks right: 5.8 units at speed 2 take 2.9 s of the 4 s. It stops at 2.9
        // against the right wall, still grounded.
        walker.Flip();
        Host.Run(4);
        Assert.Equal(2.9f, c.transform.position.x, 2);
        Assert.True(c.State.IsCollidingRight);
        Assert.True(c.State.IsGrounded);
    }

    [Fact]
    public void EnemyRidesAMovingPlatformAndCollisionsOffDropsItThroughEverything()
    {
        var platform = Box("Platform", 0, -0.5f, 20, 1);
        platform.AddComponent<MovingPlatforms>().SpeedMovingPlatforms = new Vector2(-2, 0);
        // Starts at y 1, half a unit above its rest height, on a platform moving left at 2.
        var c = Enemy(0, 1, out _);
        Host.Run(1);
        Assert.True(c.State.OnAMovingPlatform);
        // After 1 s it is about 1.5 to the left and resting 0.5 to 0.6 up.
        Assert.Equal(-1.5f, c.transform.position.x, 1);
        Assert.InRange(c.transform.position.y, 0.5f, 0.6f);
        // The enemy keeps no ground layer, so turning collisions off drops it through everything;
        // CollisionsOn brings back mask 1.
        c.CollisionsOff();
        Host.Run(1);
        Assert.True(c.transform.position.y < -5);
        c.CollisionsOn();
        Assert.Equal(1, (int)c.PlatformMask);
    }
}
