// The start: does the host's part for the main-menu scene (a ground box, the player and the
// ControllerMainInMenu that drives it), runs 15 seconds of frames and prints what the player does.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Host.Reset();

        var ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        var shot = Host.Prefab("Shot");
        shot.tag = "ProjectileMain";
        shot.AddComponent<ProjectileB>().NameProjectile = "Fire";

        // The player stands on its own layer, outside its PlatformMask, so its rays don't hit its box.
        var player = new GameObject("Player") { tag = "Player", layer = 9 };
        player.SetActive(false);
        player.transform.position = new Vector3(0, 0.6f, 0);
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
        player.AddComponent<Rigidbody2D>().isKinematic = true;
        player.AddComponent<Controller>().PlatformMask = 1 << 0;
        var character = player.AddComponent<MainCharacter>();
        character.status = 2;
        character.Projectile = shot;
        var animator = player.AddComponent<tk2dSpriteAnimator>();
        player.SetActive(true);

        var menu = new GameObject("Menu");
        menu.SetActive(false);
        menu.AddComponent<ControllerMainInMenu>()._player = player;
        menu.SetActive(true);

        for (int second = 1; second <= 15; second++)
        {
            Host.Run(1);
            var p = player.transform.position;
            int shots = GameObject.FindGameObjectsWithTag("ProjectileMain").Length;
            Console.WriteLine($"{second,2}s  x {p.x,6:0.00}  y {p.y,5:0.00}  grounded {character._controller.State.IsGrounded,-5}  clip {animator.CurrentClipName,-6}  shots {shots}");
        }
    }
}
