/*
 * Drives the second boss fight through a frame-stepped scene and checks its rounds. Arena builds
 * the ground, the player, the checkBoss and checkBomDown triggers, the UI, the gear carrying its
 * wheel and the boss with its top trigger, and two platforms of two guns each. It wires their
 * fields to one another and switches most of the objects on together at the end. Each test moves
 * the player by setting its position, then waits with Until for clip names, flags or counts on the
 * scene's components. Until adds every wait to clock, so the frame gap between two events can be
 * measured, each frame being a 0.02 s step.
 */
using UnityEngine;
using Xunit;

public class BossTests : SceneTest
{
    MainCharacter player;
    BO2Gear gear;
    BO2Attack boss;
    checkPlayerJump top;
    tk2dSpriteAnimator bossAnim, wheel;
    BO2Platform left;
    BO2Gun gun;
    checkBomDown bomDown;
    UIManager ui;

    // The arena: ground, the player at x 2, checkBoss at 6, the gear (kinematic body) at 12 carrying the
    // boss and its wheel, a platform each side with two guns (the first fires two small bombs), the
    // bombs' turning line (checkBomDown) at y 10, and the UI.
    void Arena()
    {
        Box("Ground", 0, -0.5f, 60, 1);
        player = Player(2, 0.5f);
        var stop = Asleep("CheckBoss", 6, 1);
        stop.tag = "checkBoss";
        stop.AddComponent<BoxCollider2D>().isTrigger = true;
        stop.AddComponent<checkBoss>();
        var down = Asleep("CheckBomDown", 5, 10);
        var line = down.AddComponent<BoxCollider2D>();
        line.isTrigger = true;
        // 60 wide, so a bomb rising anywhere over the arena crosses it.
        line.size = new Vector2(60, 1);
        bomDown = down.AddComponent<checkBomDown>();
        var ui0 = Asleep("UI", 0, 0);
        ui = ui0.AddComponent<UIManager>();
        ui.UIHeart = new GameObject("Hearts");
        ui.StageClear = new GameObject("StageClear");
        // Off at the start, so the first test can time, in frames, how long after the boss dies it
        // appears.
        ui.StageClear.SetActive(false);

        var g = Asleep("Gear", 12, 0.5f);
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<Rigidbody2D>().isKinematic = true;
        gear = g.AddComponent<BO2Gear>();
        // The first test expects this to drop to 0 once the boss is dead.
        gear.SpeedX = new Vector2(4, 0);
        gear.checkStart = true;
        gear.checkBoss = stop.GetComponent<checkBoss>();
        gear.checkbomdown = bomDown;
        // With checkBoss at x 6 these give the run-back stops: 6 + 3 = 9 and 6 + 5 = 11 when the
        // player is to the left, and 6 - 3 = 3 and 6 - 5 = 1 when it is to the right.
        gear.lengthstartFireSmallL = 3;
        gear.lengthstartFireBigL = 5;
        gear.lengthstartFireSmallR = -3;
        gear.lengthstartFireBigR = -5;
        var w = Asleep("Wheel", 12, 0.5f);
        // SetParent keeps world values, so the wheel stays at x 12 and follows the gear from then
        // on; the boss is hung on the gear the same way.
        w.transform.SetParent(g.transform);
        wheel = w.AddComponent<tk2dSpriteAnimator>();
        var gl = w.AddComponent<BO2GearL>();
        gl.Gear = gear;
        gl.nameClipRight = "Right";
        gl.nameClipLeft = "Left";
        gl.nameClipIdle = "Idle";
        w.SetActive(true);

        var b = Asleep("Boss", 12, 1.5f);
        // The layer the boss is expected back on after covering down; a counted jump moves it to
        // 11 in between.
        b.layer = 12;
        b.transform.SetParent(g.transform);
        b.AddComponent<BoxCollider2D>();
        b.AddComponent<EdgeCollider2D>();
        bossAnim = b.AddComponent<tk2dSpriteAnimator>();
        b.AddComponent<tk2dSprite>();
        boss = b.AddComponent<BO2Attack>();
        // The sweep test expects the boss to reach LengthTransfer, 2 units, on each side of where
        // the attack began. It may overshoot by under 0.07, a little more than one 0.02 s step at
        // speed 3 (0.06).
        boss.speed = new Vector2(-3, 0);
        boss.LengthTransfer = 2;
        boss.speedBackAfterHit = new Vector2(3, 0);
        boss.CheckInsBossDie = true;
        boss.BossController = gear;
        // Both prefabs are tagged so Count can find them: seven Explosion objects after the kill,
        // and one Hold object while the boss plays Hit.
        boss.InsBossDie = Host.Prefab("Explosion");
        boss.InsBossDie.tag = "Explosion";
        boss.effectBoss2Hold = Host.Prefab("HoldEffect");
        boss.effectBoss2Hold.tag = "Hold";
        // Sits 0.6 above the boss's centre; landing in this thin trigger is what the tests read
        // back through top.i.
        var t = Asleep("Top", 12, 2.1f);
        t.transform.SetParent(b.transform);
        var tb = t.AddComponent<BoxCollider2D>();
        tb.isTrigger = true;
        tb.size = new Vector2(1, 0.3f);
        // One component goes both into the test's field and into the boss's checkplayerjump.
        top = boss.checkplayerjump = t.AddComponent<checkPlayerJump>();
        t.SetActive(true);
        gear.bo2Attack = boss;

        // The platform test reads these speedY values back: a small bomb rises at 6 and, past
        // checkBomDown, falls at -6.
        var small = Bomb("Smallbom", 6);
        var big = Bomb("Bigbom", 4);
        left = Platform(-4, small, big, out gun, out var gun2);
        var right = Platform(16, small, big, out var gun3, out var gun4);
        boss.bo2platform = left;
        gear.bo2PlatformLeft = left;
        gear.bo2PlatformRight = right;
        gear.bo2Gun1 = gun;
        gear.bo2Gun2 = gun2;
        // Switched on together, after every field above is set.
        foreach (var o in new[] { stop, down, ui0, g, b, left.gameObject, right.gameObject, gun.gameObject, gun2.gameObject, gun3.gameObject, gun4.gameObject })
            o.SetActive(true);
    }

    /// <summary>
    /// Tagged with its own name, so Count(name) finds copies of it.
    /// </summary>
    static GameObject Bomb(string name, float speedY)
    {
        var p = Host.Prefab(name);
        p.tag = name;
        p.AddComponent<Rigidbody2D>().isKinematic = true;
        p.AddComponent<BoxCollider2D>().isTrigger = true;
        p.AddComponent<BomBoss>().speedY = speedY;
        return p;
    }

    /// <summary>
    /// A platform at height 3 with a gun one unit to each side; only the first gun gets checkGun.
    /// </summary>
    static BO2Platform Platform(float x, GameObject small, GameObject big, out BO2Gun gun1, out BO2Gun gun2)
    {
        var p = Asleep("Platform", x, 3).AddComponent<BO2Platform>();
        p.x = 1;
        p.a = 30;
        p.bo2gun1 = gun1 = Gun(x - 1, p, small, big);
        p.bo2gun2 = gun2 = Gun(x + 1, p, small, big);
        gun1.checkGun = true;
        return p;
    }

    static BO2Gun Gun(float x, BO2Platform p, GameObject small, GameObject big)
    {
        var go = Asleep("Gun", x, 4);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<tk2dSpriteAnimator>();
        var gun = go.AddComponent<BO2Gun>();
        // The platform test sees a firing gun raised from 4 to about 4.6, and back at 4 once its
        // platform levels.
        gun.velocityGun = new Vector2(0, 1.5f);
        gun.Smallbom = small;
        gun.Bigbom = big;
        gun.bo2Platform = p;
        gun.checkTypeBom = true;
        return gun;
    }

    /// <summary>
    /// Frames spent in Until over the whole test; Host.Step calls made directly are not added.
    /// </summary>
    int clock;

    // Steps until the condition holds (at most 60 s); returns the frames it took.
    int Until(System.Func<bool> done)
    {
        // 3000 frames of 0.02 s make the 60 s limit. The assert after the loop fails the test when
        // time runs out. The result is 0 when the condition already holds, so a returned count is
        // the number of frames since the previous wait ended.
        int f = 0;
        for (; f < 3000 && !done(); f++) Host.Step();
        Assert.True(done());
        clock += f;
        return f;
    }

    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Name of the clip the boss's animator last played.
    /// </summary>
    string Clip => bossAnim.CurrentClipName;

    // The player comes down onto the boss's top from above.
    void JumpOn() => player.transform.position = new Vector3(boss.transform.position.x, 4, 0);

    [Fact]
    public void FightGoesRoundAfterRoundUntilTheFifthHitKillsTheBoss()
    {
        Arena();
        // With the player at x 2 the gear waits; the second test finds it still at 12 after this
        // second. Moving the player to 4.5 starts the approach.
        Host.Run(1);
        player.transform.position = new Vector3(4.5f, 0.5f, 0);
        for (int hit = 1; hit <= 5; hit++)
        {
            // Each round waits for the sweep, drops the player onto the top, waits until the count
            // reaches this hit, then moves the player back to x 2.
            Until(() => Clip == "Attack");
            JumpOn();
            Until(() => top.i == hit);
            player.transform.position = new Vector3(2, 0.5f, 0);
            // The fifth hit ends the fight, with no cover down and no run back.
            if (hit == 5) break;
            Until(() => Clip == "Cover Down");
            Until(() => gear.startRunBack);
            Until(() => left.check);
            // Bomb types alternate, starting with small. After an odd hit the gear stops at 6 + 3
            // = 9 and six small bombs are out; after an even hit it stops at 6 + 5 = 11 with four
            // big ones.
            Assert.Equal(hit % 2 == 1 ? 9 : 11, gear.transform.position.x, 0.1);
            Until(() => gear.start);
            Assert.Equal(hit % 2 == 1 ? 6 : 0, Count("Smallbom"));
            Assert.Equal(hit % 2 == 1 ? 0 : 4, Count("Bigbom"));
        }
        // One frame after the fifth hit the boss is dying.
        Host.Step();
        Assert.Equal("Die", Clip);
        Assert.False(boss.GetComponent<BoxCollider2D>().enabled || boss.GetComponent<EdgeCollider2D>().enabled);
        Assert.False(ui.UIHeart.activeSelf);
        Assert.True(ui.EndLevel && player.NeverDie);
        Assert.Equal(2, PlayerPrefs.GetInt("Boss"));
        Assert.Equal(7, Count("Explosion"));
        Assert.False(ui.StageClear.activeSelf);
        // 150 frames, 3 s, pass from the death step until the stage-clear panel shows.
        Assert.Equal(150, Until(() => ui.StageClear.activeSelf));
        // The player is left unable to move or jump, and the gear stands still.
        Assert.False(player.BehaviorState.CanMoveFreely || player.BehaviorState.CanJump || player.JumpEnabled);
        Assert.Equal(0, gear.SpeedX.x);
    }

    [Fact]
    public void GearWaitsForThePlayerStopsAtCheckBossAndTheBossSweepsHoldsCoversDownAndRunsBack()
    {
        Arena();
        Host.Run(1);
        // One second with the player at x 2 leaves the gear where it started.
        Assert.Equal(12, gear.transform.position.x);
        Assert.Equal("Idle", wheel.CurrentClipName);
        player.transform.position = new Vector3(4.5f, 0.5f, 0);
        // Two frames after the player reaches 4.5, the wheel plays the left-running clip.
        Host.Step(2);
        Assert.Equal("Left", wheel.CurrentClipName);
        Until(() => Clip == "Attack");
        // The gear stops 0.9 to 1 unit right of checkBoss at 6 and the wheel returns to idle; the
        // sweep bounds are measured from this start.
        float start = gear.transform.position.x, min = start, max = start;
        Assert.InRange(start, 6.9f, 7);
        Assert.Equal("Idle", wheel.CurrentClipName);
        // Tracks the boss's x on every waited frame until it plays Hit, to bound the sweep.
        Until(() =>
        {
            min = System.Math.Min(min, boss.transform.position.x);
            max = System.Math.Max(max, boss.transform.position.x);
            return Clip == "Hit";
        });
        Assert.InRange(min, start - 2.07f, start - 2);
        Assert.InRange(max, start + 2, start + 2.07f);
        // During Hit both boss colliders are off and one Hold effect exists.
        Assert.False(boss.GetComponent<BoxCollider2D>().enabled || boss.GetComponent<EdgeCollider2D>().enabled);
        Assert.Equal(1, Count("Hold"));
        // 101 frames, just over 2 s, pass from Hit to Cover Down; after that the colliders, layer
        // 12 and the absence of any Hold effect are back.
        Assert.Equal(101, Until(() => Clip == "Cover Down"));
        Assert.True(boss.GetComponent<BoxCollider2D>().enabled && boss.GetComponent<EdgeCollider2D>().enabled);
        Assert.Equal(12, boss.gameObject.layer);
        Assert.Equal(0, Count("Hold"));
        // 50 frames, 1 s, pass from Cover Down to the run back.
        Assert.Equal(50, Until(() => gear.startRunBack));
        Host.Step();
        // The gear runs right, away from the player at 4.5, to 6 + 3 = 9 for the first, small
        // bomb. Both platforms' check flags are set when it stops.
        Assert.Equal("Right", wheel.CurrentClipName);
        Until(() => !gear.startRunBack);
        Assert.Equal(9, gear.transform.position.x, 0.1);
        Assert.True(left.check && gear.bo2PlatformRight.check);
    }

    // The run back stops at checkBoss plus the length for the next bomb (small 3, big 5) on the side
    // away from the player (BO2Attack's side and checkSide).
    [Theory]
    [InlineData(true, 2, 7, 9)]
    [InlineData(false, 2, 7, 11)]
    [InlineData(true, 10, 5, 3)]
    [InlineData(false, 10, 5, 1)]
    public void RunBackStopsAtTheLengthForTheNextBombAwayFromThePlayer(bool small, float playerX, float gearX, float stopX)
    {
        Arena();
        // With checkStart off and the gear and player placed by hand, startRunBack can be set
        // directly without a fight.
        gear.checkStart = false;
        gun.checkTypeBom = small;
        gear.transform.position = new Vector3(gearX, 0.5f, 0);
        player.transform.position = new Vector3(playerX, 0.5f, 0);
        left.x = 0;
        // 60 frames, 1.2 s, run before the run back is triggered.
        Host.Step(60);
        gear.startRunBack = true;
        Until(() => !gear.startRunBack);
        Assert.Equal(stopX, gear.transform.position.x, 0.1);
    }

    [Fact]
    public void AJumpCountsOnlyOnTheAttackingBossOnceKnocksItBackFlickeringAndCoversDown()
    {
        Arena();
        player.transform.position = new Vector3(4.5f, 0.5f, 0);
        // Five frames into the approach the boss is not yet attacking, so standing on the top for
        // three frames leaves the count at 0.
        Host.Step(5);
        player.transform.position = top.transform.position;
        Host.Step(3);
        Assert.Equal(0, top.i);
        player.transform.position = new Vector3(2, 0.5f, 0);
        Until(() => Clip == "Attack");
        float start = gear.transform.position.x;
        // Ten frames into the attack, so the boss is mid-sweep when the player lands.
        Host.Step(10);
        JumpOn();
        Until(() => top.i == 1);
        // A counted jump puts the boss on layer 11 and turns the top's collider off.
        Assert.Equal(11, boss.gameObject.layer);
        Assert.False(top.GetComponent<BoxCollider2D>().enabled);
        var sprite = boss.GetComponent<tk2dSprite>();
        // The boss flickers: its sprite's green channel drops below 1.
        Until(() => sprite.color.g < 1);
        Until(() => Clip == "Cover Down");
        // The count stays at 1 through the knock-back, so the jump counted once.
        Assert.Equal(1, top.i);
        // The boss is knocked back to within 0.05 of where the sweep started, then is on layer 12
        // again with CheckBoxCollider cleared.
        Assert.InRange(boss.transform.position.x, start - 0.05f, start + 0.05f);
        Assert.Equal(12, boss.gameObject.layer);
        Assert.False(top.CheckBoxCollider);
        Assert.Equal(50, Until(() => gear.startRunBack));
    }

    [Fact]
    public void PlatformsTiltGunsFireBombsThatTurnDownAndLevelledPlatformsStartTheNextApproach()
    {
        Arena();
        // Set by hand, as the gear does when it arrives after its run back.
        left.check = gear.bo2PlatformRight.check = true;
        Until(() => gun.check);
        Assert.True(left.x <= 0);
        // The left platform tilts to 30 degrees about z.
        Assert.Equal(30, left.transform.rotation.eulerAngles.z, 1);
        Until(() => Count("Smallbom") > 0);
        // The first gun is raised to about 4.6 by the time its first small bomb appears.
        Assert.Equal(4.6f, gun.transform.position.y, 1);
        var bom = Object.FindObjectOfType<BomBoss>();
        // The clock value when the first bomb appears, kept for the timing check at the end.
        int fired = clock;
        Until(() => bom.GetComponent<Rigidbody2D>().velocity.y != 0);
        // The bomb rises at its speedY, 6.
        Assert.Equal(6, bom.GetComponent<Rigidbody2D>().velocity.y);
        // All six small bombs have crossed checkBomDown at y 10 and turned to fall at -6.
        Until(() => bomDown.i == 6);
        Assert.Equal(6, Count("Smallbom"));
        Assert.True(bom.check);
        Assert.Equal(-6, bom.GetComponent<Rigidbody2D>().velocity.y);
        // When the platform levels, its gun is back at 4 and the next bomb will be big, but the
        // gear waits for start.
        Until(() => !left.check);
        Assert.Equal(4, gun.transform.position.y, 1);
        Assert.False(gun.checkTypeBom);
        Assert.False(gear.start);
        Until(() => gear.start);
        // The platform is level again by the time the gear starts.
        Assert.True(left.x > 1);
        Assert.Equal(0, left.transform.rotation.eulerAngles.z, 1);
        Host.Step();
        // A frame later the crossing count is back to 0.
        Assert.Equal(0, bomDown.i);
        Until(() => Count("Smallbom") == 2);
        // The + 1 adds the one Host.Step called outside Until, which clock leaves out.
        Assert.Equal(251, clock + 1 - fired); // 5 s from Start, the frame after it was fired
    }
}
