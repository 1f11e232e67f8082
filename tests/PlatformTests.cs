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
        elevator.sizeElevator = 3;
        elevator.sizeX = 0.8f;
        elevator.Speed = new Vector2(0.5f, 1);
        elevator.timeDelay = 1;
        elevator.timeDestroy = 3;
        go.SetActive(true);
        var body = Body(0.8f, 0.4f);
        Host.Step(3);
        var box = go.GetComponent<BoxCollider2D>();
        Assert.Equal(3, go.transform.childCount);
        Assert.Equal(1.6f, go.transform.GetChild(2).position.x, 3);
        Assert.Equal(new Vector2(2.4f, 0.5f), box.size);
        Assert.Equal(new Vector2(0.8f, -0.4f), box.offset);

        Host.Run(0.9f);
        Vector3 start = body.transform.position;
        Assert.Equal(Vector3.zero, go.transform.position);
        Assert.True(body.State.IsGrounded);
        Host.Run(1);
        Vector3 moved = go.transform.position;
        Assert.Equal(0.47f, moved.x, 2);
        Assert.Equal(0.94f, moved.y, 2);
        Assert.Equal(moved.x, body.transform.position.x - start.x, 1);
        Assert.Equal(moved.y, body.transform.position.y - start.y, 1);
        Host.Run(1.1f);
        Assert.True(go == null);
    }
}
