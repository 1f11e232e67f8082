/*
 * Tests the main-menu demo. A scene is built with a ground, a player holding a shot prefab, and a
 * menu whose ControllerMainInMenu points at that player. The scene is then advanced in timed
 * chunks, and the player's clip, facing (localScale.x) and position are compared with the demo's
 * script. The fact follows status 2 through running, jumping, crouch-walking, shooting and running
 * again. The theory checks how statuses 3 and 1 change the same timeline. Shots are found by their
 * "ProjectileMain" tag, so each shot check counts copies spawned from the prefab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : SceneTest
{
    // The main-menu scene as the example builds it: a ground, the player with its shot, and the demo driving it.
    static MainCharacter Menu(int status, out tk2dSpriteAnimator animator)
    {
        // The ground is 40 wide and centred on x 0, with its top at y 0, so the player's 1-tall
        // box at y 0.6 starts 0.1 above it.
        Box("Ground", 0, -0.5f, 40, 1);
        var shot = Host.Prefab("Shot");
        shot.tag = "ProjectileMain";
        // Every shot the player fires is a copy of this prefab, carrying its tag and a ProjectileB
        // named "Fire".
        shot.AddComponent<ProjectileB>().NameProjectile = "Fire";
        var go = Asleep("Player", 0, 0.6f);
        go.tag = "Player";
        go.layer = PlayerLayer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        // PlatformMask 1 selects layer 0, the ground's layer.
        go.AddComponent<Controller>().PlatformMask = 1;
        var player = go.AddComponent<MainCharacter>();
        // status picks the demo's route; these tests use 1, 2 and 3.
        player.status = status;
        player.Projectile = shot;
        animator = go.AddComponent<tk2dSpriteAnimator>();
        // Both objects stay asleep until every field is set, and the player is woken before the
        // menu that drives it.
        go.SetActive(true);
        var menu = Asleep("Menu", 0, 0);
        menu.AddComponent<ControllerMainInMenu>()._player = go;
        menu.SetActive(true);
        return player;
    }

    static ProjectileB[] Shots() =>
        GameObject.FindGameObjectsWithTag("ProjectileMain").Select(s => s.GetComponent<ProjectileB>()).ToArray();

    [Fact]
    public void DemoRunsJumpsCrouchWalksShootsAndRunsAgain()
    {
        // Status 2 is the route that runs, jumps, crouch-walks and shoots.
        var player = Menu(2, out var animator);
        var t = player.transform;
        Host.Run(0.5f);
        Assert.Equal(("Run", 1f), (animator.CurrentClipName, t.localScale.x));
        // After 0.5 s the player is 1.44 to the right, about 2.9 units a second.
        Assert.Equal(1.44f, t.position.x, 2);
        Host.Run(1);
        // A second later it still runs, but now faces left.
        Assert.Equal(("Run", -1f), (animator.CurrentClipName, t.localScale.x));
        Host.Run(0.6f);
        Assert.Equal("Jump", animator.CurrentClipName);
        // Mid-jump the Controller no longer reports ground.
        Assert.False(player._controller.State.IsGrounded);
        Host.Run(1.5f);
        Assert.Equal(("Crouch", 1f), (animator.CurrentClipName, t.localScale.x));
        Host.Run(2);
        float x = t.position.x;
        Host.Run(1);
        Assert.Equal(("Crouch", -1f), (animator.CurrentClipName, t.localScale.x));
        // Over one second of crouch-walking facing left, it moves 1.5 to the left.
        Assert.Equal(-1.5f, t.position.x - x, 1);

        Host.Run(1.5f);
        x = t.position.x;
        Assert.Equal("Shot", animator.CurrentClipName);
        Assert.Equal(2, Shots().Length);
        // Two shots are out, both heading left (Direction −1) and both already left of the player.
        Assert.All(Shots(), s => Assert.True(s.Direction == -1 && s.transform.position.x < x));
        Host.Run(2);
        // The player holds its place while shooting, and its shots are still alive 2 s on.
        Assert.Equal(x, t.position.x);
        Assert.NotEmpty(Shots());
        Host.Run(2);
        Assert.Equal(("Run", 1f), (animator.CurrentClipName, t.localScale.x));
        // Once it runs right again, every shot is gone.
        Assert.Empty(Shots());
    }

    // Status 3 spins until 4.25 s after the crouch-walk, then runs; status 1 runs at once and is crouch-walking again by 12.2 s.
    [Theory]
    [InlineData(3, "Spin", "Run")]
    [InlineData(1, "Run", "Crouch")]
    public void WithStatus3TheDemoSpinsAndWith1ItSkipsBackToRunning(int status, string at7s, string at12s)
    {
        Menu(status, out var animator);
        Host.Run(7.5f);
        Assert.Equal(at7s, animator.CurrentClipName);
        Host.Run(4.7f);
        Assert.Equal(at12s, animator.CurrentClipName);
        // Neither route fires a shot, unlike status 2.
        Assert.Empty(Shots());
    }
}
