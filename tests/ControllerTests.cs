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
        controller.PlatformMask = 1;
        body.layer = PlayerLayer;
        body.SetActive(true);

        Host.Run(2);

        Assert.True(controller.State.IsGrounded);
        Assert.Equal(0.5f, body.transform.position.y, 2);
    }
}
