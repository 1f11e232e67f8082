/*
 * Tests the platforms and ladders the player meets. An Elevator grows its segments and then
 * carries a body. Moving and one-way platforms drop to layer 0 while a body is under them. Ladder
 * triggers switch the player into climbing and swap its Controller's PlatformMask. Each test
 * builds its pieces asleep, wakes them with their fields set, advances the scene with Host.Step or
 * Host.Run, and reads back layers, positions, masks and BehaviorState flags. Climber is shared by
 * the ladder tests and hands back a player that is already climbing, with mask 256 in place of
 * 257.
 */
using UnityEngine;
using Xunit;

public class PlatformTests : SceneTest
{
    // A 1 x 1 body on the player's layer with a Controller colliding with Default, awake.
    static Controller Body(float x, float y)
    {
        var body = Asleep("Body", x, y);
        body.layer = PlayerLayer;
        body.AddComponent<BoxCollider2D>();
        var controller = body.AddComponent<Controller>();
        controller.PlatformMask = 1;
        body.SetActive(true);
        return controller;
    }

    [Fact]
    public void ElevatorBuildsItsSegmentsThenCarriesABodyUntilRemoved()
    {
        var segment = Host.Prefab("Elevator2");
        segment.AddComponent<tk2dSprite>();
        var go = Asleep("Elevator", 0, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.5f);
        var elevator = go.AddComponent<Elevator>();
        elevator.movingplatform = go.AddComponent<MovingPlatforms>();
        elevator.Elevator2 = segment;
        // Three segments of sizeX 0.8 give a 2.4-wide box, with the third child at 2 × 0.8 = 1.6.
        elevator.sizeElevator = 3;
        elevator.sizeX = 0.8f;
        // timeDelay 1 holds the elevator still for the first second. By about 1.95 s it has moved
        // roughly 0.95 s × (0.5, 1) ≈ (0.47, 0.94).
        elevator.Speed = new Vector2(0.5f, 1);
        elevator.timeDelay = 1;
        // timeDestroy 3: by about 3.05 s into the scene the elevator is gone.
        elevator.timeDestroy = 3;
        go.SetActive(true);
        // The body at x 0.8 sits over the centre of the grown box.
        var body = Body(0.8f, 0.4f);
        Host.Step(3);
        var box = go.GetComponent<BoxCollider2D>();
        Assert.Equal(3, go.transform.childCount);
        Assert.Equal(1.6f, go.transform.GetChild(2).position.x, 3);
        Assert.Equal(new Vector2(2.4f, 0.5f), box.size);
        // The offset shifts the widened box so that it spans x −0.4 to 2.0 and every segment lies
        // under it.
        Assert.Equal(new Vector2(0.8f, -0.4f), box.offset);

        Host.Run(0.9f);
        Vector3 start = body.transform.position;
        Assert.Equal(Vector3.zero, go.transform.position);
        Assert.True(body.State.IsGrounded);
        Host.Run(1);
        Vector3 moved = go.transform.position;
        Assert.Equal(0.47f, moved.x, 2);
        Assert.Equal(0.94f, moved.y, 2);
        // The body's displacement matches the elevator's to one decimal, so it is carried along,
        // not left behind.
        Assert.Equal(moved.x, body.transform.position.x - start.x, 1);
        Assert.Equal(moved.y, body.transform.position.y - start.y, 1);
        Host.Run(1.1f);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(go == null);
    }

    // A platform box at y 1.35 (bottom 1.1) on layer 19 or (one-way) 20, looking for bodies on the player's layer, awake.
    static GameObject Platform(bool oneWay)
    {
        var go = Asleep("Platform", 0, 1.35f);
        // Layers 19 and 20 are the platforms' resting layers; the tests expect 0 only while a body
        // is beneath.
        go.layer = oneWay ? 20 : 19;
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
        // The platform's own mask is the player's layer, 1 << 9 = 512, so it looks for bodies
        // rather than ground.
        if (oneWay) go.AddComponent<ControllerOneWay>().PlatformMask = 1 << PlayerLayer;
        else go.AddComponent<ControllerMovingPlatforms>().PlatformMask = 1 << PlayerLayer;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void MovingPlatformIsOnLayer0WhileABodyIsUnderIt()
    {
        Box("Ground", 0, -0.5f, 20, 1);
        var platform = Platform(false);
        var player = Player(0, 0.5f);
        Host.Step();
        // The player's top at 1.0 is just under the platform's bottom at 1.1, so one step sets the
        // platform to layer 0.
        Assert.Equal(0, platform.layer);
        player.SetHorizontalMove(1);
        player.RunStart();
        Host.Run(0.5f);
        // After half a second of running right, the platform is back on 19.
        Assert.Equal(19, platform.layer);
    }

    [Fact]
    public void MovingPlatformStopsOffScreenAndGoesOnWhenSeen()
    {
        Box("Ground", 0, -0.5f, 20, 1);
        var platform = Platform(false);
        // OnBecameInvisible is sent before the player exists. The platform then stays on 19 with
        // the player under it until OnBecameVisible resumes its check.
        platform.SendMessage("OnBecameInvisible");
        Player(0, 0.5f);
        Host.Step(2);
        Assert.Equal(19, platform.layer);
        platform.SendMessage("OnBecameVisible");
        Host.Step();
        Assert.Equal(0, platform.layer);
    }

    [Fact]
    public void OneWayPlatformIsOnLayer0WhileTheGroundedPlayerIsUnderIt()
    {
        // The player's mask holds its ground (layer 8) and not layer 0, so it jumps through the platform.
        Box("Ground", 0, -0.5f, 20, 1, 8);
        var platform = Platform(true);
        // 1 << 8 = 256, the ground's layer alone.
        var player = Player(0, 0.5f, 1 << 8);
        Host.Step(2);
        Assert.Equal(0, platform.layer);
        player.JumpStart();
        Host.Run(0.2f);
        Assert.Equal(20, platform.layer);
        Host.Run(1);
        // Layer 0 holds only while the player is grounded under the platform. It is 20 0.2 s into
        // the jump and 0 again once the player has landed.
        Assert.Equal(0, platform.layer);
        player.SetHorizontalMove(1);
        player.RunStart();
        Host.Run(0.5f);
        // Running out from under the platform returns it to 20.
        Assert.Equal(20, platform.layer);
    }

    // A ladder trigger from y 0 to 4 at x 0 (on layer 2, outside the player's mask) and a player beside it
    // on layer-8 ground, its Controller's _ground, that has started to climb by its own up move.
    MainCharacter Climber(GameObject ladderPlatform, out GameObject ladder)
    {
        Box("Ground", 0, -0.5f, 20, 1, 8);
        ladder = Asleep("Ladder", 0, 2);
        ladder.layer = 2;
        var box = ladder.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1, 4);
        box.isTrigger = true;
        ladder.AddComponent<Ladder>().ladderPlatform = ladderPlatform;
        ladder.SetActive(true);
        // 257 is 256 | 1: the ground layer 8 plus Default.
        var player = Player(0.3f, 0.5f, 257);
        // While climbing, the mask drops to _ground (256), which leaves layer 0 out so the climber
        // passes through platforms there.
        player._controller._ground = 256;
        player.SetVerticalMove(1);
        // Two steps let the trigger register and the up move start the climb.
        Host.Step(2);
        Assert.True(player.BehaviorState.LadderClimbing);
        Assert.Equal(256, (int)player._controller.PlatformMask);
        return player;
    }

    [Fact]
    public void UpMoveClimbsHeldOnTheLadderThroughItsPlatformAndStandsOnIt()
    {
        // The platform box's top is at its y, 3.
        var top = Box("Top", 0, 3, 2, 0.5f);
        // With height 0.5, an offset of −0.25 puts the box between y 2.5 and 3.
        top.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.25f);
        var player = Climber(top, out _);
        var c = player._controller;
        Host.Step();
        // Climbing pulls the player from x 0.3 onto the ladder's x 0.
        Assert.Equal(0f, player.transform.position.x);
        Assert.True(player.transform.position.y > 0.5f);
        while (player.BehaviorState.LadderClimbing && player.transform.position.y < 5) Host.Step();
        Assert.InRange(c.BottomPosition.y, 3f, 3.05f);
        Assert.True(player.BehaviorState.CanMoveFreely);
        // At the platform top, with feet within 0.05 of 3, climbing ends, free movement returns
        // and the mask is back to 257.
        Assert.Equal(257, (int)c.PlatformMask);
        player.SetVerticalMove(0);
        Host.Run(0.5f);
        Assert.True(c.State.IsGrounded);
        Assert.Equal(3f, c.BottomPosition.y, 2);
    }

    [Fact]
    public void ClimberStaysStillWithNoMoveAndClimbsDownToWalkAway()
    {
        var player = Climber(null, out _);
        var c = player._controller;
        Host.Run(0.5f);
        // From y 0.5, about 0.5 s of climbing reaches 1.5, roughly 2 units a second.
        Assert.Equal(1.5f, player.transform.position.y, 1);
        player.SetVerticalMove(0);
        Host.Step();
        float y = player.transform.position.y;
        Host.Run(0.5f);
        // With no vertical move the climber neither rises nor slides.
        Assert.Equal(y, player.transform.position.y, 4);
        Assert.True(player.BehaviorState.LadderClimbing);
        player.SetVerticalMove(-1);
        Host.Run(0.6f);
        Assert.False(player.BehaviorState.LadderClimbing);
        Assert.True(c.State.IsGrounded);
        Assert.Equal(0.5f, player.transform.position.y, 2);
        // Climbing down for 0.6 s reaches the ground at y 0.5, ends the climb and restores mask
        // 257.
        Assert.Equal(257, (int)c.PlatformMask);
        player.SetHorizontalMove(1);
        player.RunStart();
        Host.Run(0.5f);
        // The player then walks off past x 1 without being caught by the ladder again.
        Assert.True(player.transform.position.x > 1);
        Assert.False(player.BehaviorState.LadderClimbing);
    }

    [Fact]
    public void OnATreeOrPoleTheClimberIsHeldToItsFacingSideAndOnANetWhereItIs()
    {
        var player = Climber(null, out _);
        player.TreeColliding = true;
        Host.Step();
        // On a tree, the climber is held 0.4 toward the side it faces. Here scale x is 1, so x is
        // +0.4.
        Assert.Equal(0.4f, player.transform.position.x, 3);
        player.TreeColliding = false;
        player.PoleColliding = true;
        player.transform.localScale = new Vector3(-1, 1, 1);
        Host.Step();
        // On a pole, scale x −1 gives −0.4.
        Assert.Equal(-0.4f, player.transform.position.x, 3);
        player.PoleColliding = false;
        player.LadderNetColliding = true;
        player.transform.position = new Vector3(0.3f, 0.5f, 0);
        Host.Step();
        // A net leaves x where it was put, 0.3.
        Assert.Equal(0.3f, player.transform.position.x, 3);
    }

    [Fact]
    public void ClimbingEndsAboveTheBoxTopWithoutAPlatformAndOnLeaving()
    {
        var player = Climber(null, out var ladder);
        var box = player.GetComponent<BoxCollider2D>();
        player.transform.position = new Vector3(0, 3.9f, 0);
        // Sending OnTriggerStay2D directly checks the ladder's rule with no physics step. At y 3.9
        // the box spans 3.4 to 4.4 and overlaps the ladder, so climbing goes on.
        ladder.SendMessage("OnTriggerStay2D", box);
        Assert.True(player.BehaviorState.LadderClimbing);
        // Unity still reports a box within its contact offset above the top as touching.
        player.transform.position = new Vector3(0, 4.505f, 0);
        ladder.SendMessage("OnTriggerStay2D", box);
        // With no ladderPlatform, climbing ends once the box's bottom (4.005) is above the
        // ladder's top at 4, and the mask returns to 257.
        Assert.False(player.BehaviorState.LadderClimbing);
        Assert.Equal(257, (int)player._controller.PlatformMask);

        player.transform.position = new Vector3(0, 1, 0);
        Host.Step();
        // Back inside the ladder, the next step resumes climbing.
        Assert.True(player.BehaviorState.LadderClimbing);
        player.transform.position = new Vector3(2, 1, 0);
        Host.Step();
        Assert.False(player.BehaviorState.LadderColliding);
        Assert.False(player.BehaviorState.LadderClimbing);
        // At x 2 the player is outside the 1-wide trigger, so both ladder flags clear.
        Assert.True(player.BehaviorState.CanMoveFreely);
    }
}
