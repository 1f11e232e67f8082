/*
 * Builds enemies by hand in a SceneTest scene, runs simulated time and checks each enemy's
 * behaviour through its EnemyState flags, positions, clip names, spawned tagged objects and
 * GameManager points. Each factory makes the object inactive with Asleep, adds components in a
 * fixed order, fills the fields the script reads, then activates it. Hit drops a tagged box on a
 * spot to stand in for a player shot, a killing enemy or a hazard tag such as Kill, Lava or Thung.
 * Scores are read from the persistent GameManager singleton, and asserts such as 50 after one kill
 * assume each scene starts from zero points.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Shared score state; the tests read Points, PointDemEnemy and demEnemy on it after kills and
    /// stomps.
    /// </summary>
    static GameManager Game => PersistentSingleton<GameManager>.Instance;
    /// <summary>
    /// Counts the active objects with the tag at that moment, so it shows how many popups or
    /// FireE10 spawns exist, not how many were ever made.
    /// </summary>
    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Score popup prefab tagged Popup with a MoveText, so a test can find the spawned clone by tag
    /// and read its Text, for example "50" after one kill.
    /// </summary>
    static GameObject Popup()
    {
        var p = Host.Prefab("textPoint");
        p.tag = "Popup";
        p.AddComponent<MoveText>();
        return p;
    }

    // FireE10 with one FireBoom item (its hold, Damage and ground parts), as EnemyE07B throws it.
    static GameObject FireE10Prefab()
    {
        var item = Host.Prefab("FireBoom");
        // Layer 11 keeps the item's box out of the bodies' masks, the same layer Hit uses.
        item.layer = 11;
        item.AddComponent<BoxCollider2D>();
        item.AddComponent<Rigidbody2D>().isKinematic = true;
        item.AddComponent<tk2dSpriteAnimator>();
        var boom = item.AddComponent<FireBoom>();
        boom._controller = item.AddComponent<ControllerEnemy>();
        boom._controller.PlatformMask = 1;
        // One object fills hold, Damage and ground, so switching any of these parts switches all
        // three; the enemy tests assert only on the FireE10 and FireBoom that are spawned.
        boom.hold = boom.Damage = boom.ground = Host.Prefab("part");
        var fire = Host.Prefab("FireE10");
        fire.tag = "FireE10";
        var e10 = fire.AddComponent<FireE10>();
        e10.item = new[] { item };
        // With speed1 (-2, 2), the throw test expects the spawned FireBoom's Speed.x to be 2,
        // which is the mirrored x.
        e10.speed1 = new Vector2(-2, 2);
        return fire;
    }

    // A tagged box (layer 11, outside the bodies' masks) touching what is at x, y: the player's shots
    // "Fire" and "Ice" (ProjectileB), a running Enemy1 or a frozen, held EnemyE16IdleBullet, or a tag.
    static GameObject Hit(string what, float x, float y)
    {
        // Only Fire and Ice get a ProjectileB and the ProjectileMain tag. Names starting with
        // Enemy are tagged Enemy. Any other name, such as Kill, Lava, Disable or Thung, becomes
        // the tag itself.
        bool shot = what == "Fire" || what == "Ice";
        var s = Asleep(what, x, y);
        s.layer = 11;
        s.tag = shot ? "ProjectileMain" : what.StartsWith("Enemy") ? "Enemy" : what;
        s.AddComponent<BoxCollider2D>();
        // With Speed 0 the shot should stay on the spot it was placed, overlapping the target on
        // the next step.
        if (shot) { var p = s.AddComponent<ProjectileB>(); p.NameProjectile = what; p.Speed = 0; }
        if (what == "Enemy1") s.AddComponent<Enemy1>();
        if (what == "EnemyE16IdleBullet") s.AddComponent<EnemyE16IdleBullet>().FrozenHold = true;
        s.SetActive(true);
        // RunFast and Frozen are set on the live EnemyState after activation, so the box reads as
        // a running Enemy1 or a frozen, held bullet when the enemy meets it.
        if (what == "Enemy1") s.GetComponent<Enemy1>().EnemyState.RunFast = true;
        if (what == "EnemyE16IdleBullet") s.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen = true;
        return s;
    }

    // An enemy as a level holds it: its script T, then a trigger box on layer Enemy (12), a kinematic
    // body, a ControllerEnemy on Default and a walker (T first: its Start runs before the body's first step).
    static T Body<T>(string name, float x, float y, float w, float h, float offset) where T : MonoBehaviour
    {
        // Made inactive, so no script on it wakes until the caller has filled its fields and calls
        // SetActive.
        var go = Asleep(name, x, y);
        go.layer = 12;
        var e = go.AddComponent<T>();
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(0, offset);
        // A trigger box, so shots, hazards and the player overlap the enemy instead of pushing
        // against it.
        box.isTrigger = true;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        // PlatformMask 1 is the Default layer bit, so the controller stands only on Default
        // objects such as the Box ground.
        go.AddComponent<ControllerEnemy>().PlatformMask = 1;
        go.AddComponent<AISimpleWalk>();
        go.AddComponent<tk2dSpriteAnimator>();
        return e;
    }

    /// <summary>
    /// Builds an E07B at x. Its 0.8 box is lifted 0.35, so its bottom sits at 0.05 + 0.35 - 0.4 =
    /// 0, on the ground top. It also wires the controller, walker, stompable and every prefab the
    /// enemy spawns.
    /// </summary>
    static EnemyE07B E07B(float x)
    {
        var e = Body<EnemyE07B>("E07B", x, 0.05f, 0.8f, 0.8f, 0.35f);
        var go = e.gameObject;
        e._controller = go.GetComponent<ControllerEnemy>();
        e.aiSimpleWalk = go.GetComponent<AISimpleWalk>();
        e.stompable = go.AddComponent<Stompable2>();
        // ground is made first, so it is child 0 and the freeze test can read the spawned cube as
        // child 1. The tests expect ground active while frozen and inactive after a second of
        // being carried.
        e.ground = new GameObject("ground");
        e.ground.transform.SetParent(go.transform);
        // FireE07 is given a FireE10 spawner, so each throw adds one object tagged FireE10.
        e.FireE07 = FireE10Prefab();
        e.CubeIce = Host.Prefab("CubeIce");
        e.textPoint = Popup();
        e.Hiteffect = Host.Prefab("Hiteffect");
        e.FireBurn = Host.Prefab("FireBurn");
        e.HightDie = 2;
        e.EndValueDie = new Vector3(2, -4, 0);
        e.ThrowForce = new Vector2(0.3f, 5);
        e.LayerMask = 1;
        e.RayLength = 0.5f;
        go.SetActive(true);
        return e;
    }

    /// <summary>
    /// Timeline with the player at x 4: idle until about 7 s, ThrowReady by 7.1 s, Throw by 7.7 s,
    /// ThrowCancel by 8.4 s, then Idle again by 9 s.
    /// </summary>
    [Fact]
    public void E07BFacesThePlayerIdlesSevenSecondsThenThrowsOneFireE10AndIdlesAgain()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(4, 0.5f);
        var e = E07B(0);
        Host.Run(6.9f);
        // Facing the player on its right shows as scale.x -1. During idle the test also expects
        // layer 10 and the full 0.8 box height.
        Assert.Equal(-1, e.transform.localScale.x);
        Assert.True(e.EnemyState.Idle);
        Assert.Equal((10, 0.8f), (e.gameObject.layer, e.GetComponent<BoxCollider2D>().size.y));
        Host.Run(0.2f);
        Assert.True(e.EnemyState.ThrowReady);
        Host.Run(0.6f);
        Assert.True(e.EnemyState.Throw);
        var fire = GameObject.FindGameObjectWithTag("FireE10");
        Assert.Equal(1, Count("FireE10"));
        // The FireE10 spawns 1.55 above the enemy's pivot, checked to three decimals.
        Assert.Equal(e.transform.position.y + 1.55f, fire.transform.position.y, 3);
        Assert.Equal(2, Object.FindObjectOfType<FireBoom>().Speed.x);
        Host.Run(0.7f);
        Assert.True(e.EnemyState.ThrowCancel);
        Host.Run(0.6f);
        Assert.True(e.EnemyState.Idle);
        // Still one FireE10 after a full cycle, so each throw spawns only once.
        Assert.Equal(1, Count("FireE10"));
        player.transform.position = new Vector3(-4, 0.5f, 0);
        // Moving the player to the left flips scale.x to 1 within a single step.
        Host.Step();
        Assert.Equal(1, e.transform.localScale.x);
    }

    [Fact]
    public void E07BIceFreezesItSixSecondsInACubeThenCarriedAndThrownItFliesThePlayersWayAndDiesOnLanding()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(-3, 0.5f);
        var e = E07B(0);
        // An Ice hit in the first seven seconds leaves it unfrozen; the same hit at 7.1 s freezes
        // it.
        Hit("Ice", 0, 0.5f);
        Host.Step();
        Assert.False(e.EnemyState.Frozen);
        Host.Run(7.1f);
        Hit("Ice", 0, 0.5f);
        Host.Step();
        Assert.True(e.EnemyState.Frozen);
        var cube = e.transform.GetChild(1);
        // The cube sits 0.75 above the enemy's pivot.
        Assert.Equal(("CubeIce(Clone)", e.transform.position.y + 0.75f), (cube.name, cube.position.y));
        Assert.True(e.ground.activeSelf);
        // Frozen lasts past 5.8 s and ends by 6 s, when the enemy is back to Idle and the cube
        // object is destroyed.
        Host.Run(5.8f);
        Assert.True(e.EnemyState.Frozen);
        Host.Run(0.2f);
        Assert.True(e.EnemyState.Idle && !e.EnemyState.Frozen);
        Assert.True(cube == null);

        Host.Run(7.1f);
        Hit("Ice", 0, 0.5f);
        Host.Run(0.1f);
        // Placing it over the player at -3 and parenting it stands in for the player picking it
        // up.
        e.transform.position = new Vector3(-3, 1.6f, 0);
        e.transform.SetParent(player.transform);
        Host.Run(1);
        Assert.False(e.ground.activeSelf);
        // SetHold(true) releases it: within 0.5 s it is unparented, above y 2 and to the right of
        // x -2.5, still Frozen.
        e.SetHold(true);
        Host.Run(0.5f);
        Assert.True(e.transform.parent == null && e.transform.position.y > 2 && e.transform.position.x > -2.5f);
        Assert.True(e.EnemyState.Frozen && !e.EnemyState.Die1);
        // Landing turns Frozen into Die1 and scores 50, the single kill.
        Host.Run(0.5f);
        Assert.True(e.EnemyState.Die1 && !e.EnemyState.Frozen);
        Assert.Equal(50, Game.Points);
    }

    /// <summary>
    /// One case per killer: a player Fire shot, the Kill, BrickUp and Boom tags, a running Enemy1
    /// and a frozen, held E16 bullet.
    /// </summary>
    [Theory]
    [InlineData("Fire")]
    [InlineData("Kill")]
    [InlineData("BrickUp")]
    [InlineData("Boom")]
    [InlineData("Enemy1")]
    [InlineData("EnemyE16IdleBullet")]
    public void E07BKilledByAShotATagOrAKillingEnemyGivesPointsOncePopsTheScoreAndIsGoneAfterTwoSeconds(string what)
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(4, 0.5f);
        var e = E07B(0);
        // The Fire shot is sent at 7.1 s, after the first idle; the other hits are sent at 0.1 s.
        Host.Run(what == "Fire" ? 7.1f : 0.1f);
        Hit(what, 0, 0.5f);
        Host.Step();
        Assert.True(e.EnemyState.Die1);
        // One step after the hit there is one popup reading 50, and the enemy is untagged, which
        // goes with the single award checked at 184.
        Assert.Equal((1, "50", "Untagged"), (Count("Popup"), GameObject.FindGameObjectWithTag("Popup").GetComponent<MoveText>().Text, e.tag));
        float y = e.transform.position.y;
        Host.Run(0.5f);
        // Die1 sends it up: more than 0.3 above its height at death after 0.5 s.
        Assert.True(e.transform.position.y > y + 0.3f);
        Host.Run(1.4f);
        Assert.Equal(50, Game.Points);
        // Still present 1.9 s after the hit and gone by 2 s.
        Assert.True(e != null);
        Host.Run(0.1f);
        Assert.True(e == null);
    }

    [Fact]
    public void E07BStompedOrHitByThungIsSquashedForTwicePointDemEnemyWhichDoublesAndIsGoneAfterOneSecond()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(3, 0.5f);
        var stomped = E07B(0);
        var thung = E07B(6);
        stomped.EnemyStomp = new AudioClip();
        Host.Run(7.1f);
        // A Thung box at x 6 squashes that enemy with Die2 for 200 points, and PointDemEnemy
        // becomes 200.
        Hit("Thung", 6, 0.5f);
        Host.Step();
        Assert.True(thung.EnemyState.Die2);
        Assert.Equal((200, 200), (Game.Points, Game.PointDemEnemy));
        // Dropping the player from y 3 onto the enemy at x 0 is the stomp. It plays EnemyStomp as
        // the only sound and bounces the player above y 1.5.
        player.transform.position = new Vector3(0, 3, 0);
        Host.Run(0.6f);
        Assert.True(stomped.EnemyState.Die2);
        Assert.Equal(stomped.EnemyStomp, Assert.Single(Host.SoundsPlayed));
        Assert.True(player.transform.position.y > 1.5f);
        // The chain doubles: the second squash is worth 400, so 200 + 400 = 600 points, with
        // demEnemy counting 2.
        Assert.Equal((600, 400, 2), (Game.Points, Game.PointDemEnemy, Game.demEnemy));
        // The squash flattens scale.y to 0.3.
        Assert.Equal(0.3f, stomped.transform.localScale.y);
        Assert.True(thung != null);
        // thung is gone 1.1 s after its hit; stomped is gone by 1.1 s after the stomp.
        Host.Run(0.5f);
        Assert.True(thung == null);
        Host.Run(0.6f);
        Assert.True(stomped == null);
    }

    [Fact]
    public void E07BOnLavaBurnsForHalfASecondAndOnDisableOrBelowMinusTenIsRemoved()
    {
        Box("Ground", 0, -0.5f, 20, 1);
        Player(0, 0.5f);
        var lava = E07B(-6);
        var disable = E07B(6);
        // At x 30 it stands past the 20-wide ground, so it falls; the test expects it removed by
        // 1.5 s.
        var falling = E07B(30);
        Host.Step();
        Hit("Lava", -6, 0.5f);
        Hit("Disable", 6, 0.5f);
        Host.Step();
        // Lava starts DieBurn and adds a FireBurn clone as child 1. A Disable tag removes the
        // enemy within one step.
        Assert.True(lava.EnemyState.DieBurn && disable == null);
        Assert.Equal("FireBurn(Clone)", lava.transform.GetChild(1).name);
        // The burn lasts half a second before the enemy is removed.
        Host.Run(0.5f);
        Assert.True(lava == null && falling != null);
        Host.Run(1);
        Assert.True(falling == null);
    }

    /// <summary>
    /// Builds an E18 at x, y with a centred 0.6 box and a ground child at index 0. The fields are
    /// wired like E07B's but with no throw prefabs.
    /// </summary>
    static EnemyE18 E18(float x, float y)
    {
        var e = Body<EnemyE18>("E18", x, y, 0.6f, 0.6f, 0);
        var go = e.gameObject;
        e._controller = go.GetComponent<ControllerEnemy>();
        e.aiSimpleWalk = go.GetComponent<AISimpleWalk>();
        e.stompable = go.AddComponent<Stompable2>();
        e.ground = new GameObject("ground");
        e.ground.transform.SetParent(go.transform);
        e.CubeIce = Host.Prefab("CubeIce");
        e.textPoint = Popup();
        e.LayerMask = 1;
        e.SpeedDie = new Vector2(1, 3);
        go.SetActive(true);
        return e;
    }

    /// <summary>
    /// Uses GetComponentInChildren, so it finds the animator on the object itself or on a child
    /// sprite, as the pickers have.
    /// </summary>
    static string Clip(Component c) => c.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClipName;

    [Fact]
    public void E18IdlesFourTenthsThenChargesTurned270AndIsRemovedWhenItsRayMeetsAWall()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Box("Wall", 6, 2, 1, 4);
        Player(-5, 0.5f);
        var e = E18(0, 2);
        // At 0.38 s it is still Idle and has not moved from x 0.
        Host.Run(0.38f);
        Assert.Equal(("Idle", 0f), (Clip(e), e.transform.position.x));
        Host.Run(1.04f);
        // By 1.42 s it charges with the Attack clip, rotated to 270 degrees, and is near x 2.
        Assert.Equal(("Attack", 270f), (Clip(e), e.transform.rotation.eulerAngles.z));
        Assert.Equal(2, e.transform.position.x, 1);
        // The wall's face is at x 5.5. The enemy is removed once its ray meets the wall, before
        // 3.02 s.
        Host.Run(1.6f);
        Assert.True(e == null);
    }

    [Fact]
    public void E18FrozenByIceSurvivesAWallRaySixSecondsInACubeThenIsRemoved()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        // The wall's face at x 0.4 is right beside the enemy. Frozen, it survives until the cube
        // ends at about 6 s.
        Box("Wall", 0.9f, 2, 1, 4);
        Player(-5, 0.5f);
        var e = E18(0, 2);
        Hit("Ice", 0, 2);
        Host.Run(5.9f);
        Assert.Equal(("Frozen", "CubeIce(Clone)"), (Clip(e), e.transform.GetChild(1).name));
        Host.Run(0.2f);
        Assert.True(e == null);
    }

    [Fact]
    public void E18FrozenAgainJustAfterThawingStaysFrozenInItsNewCube()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(-5, 0.5f);
        var e = E18(0, 2);
        Hit("Ice", 0, 2);
        // By 6.1 s it has thawed. A second Ice hit refreezes it with a fresh cube as child 1.
        Host.Run(6.1f);
        Assert.False(e.EnemyState.Frozen);
        Hit("Ice", 0, 2);
        Host.Run(1);
        Assert.True(e.EnemyState.Frozen);
        Assert.Equal(("Frozen", "CubeIce(Clone)"), (Clip(e), e.transform.GetChild(1).name));
    }

    [Theory]
    [InlineData("Fire")]
    [InlineData("Kill")]
    public void E18ShotOrKilledGivesPointsOnceAndIsRemovedAfterOneSecond(string what)
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(-5, 0.5f);
        var e = E18(0, 2);
        Hit(what, 0, 2);
        Host.Step();
        // One step after the hit: Die clip, 50 points and one popup. Points stay 50 after another
        // 0.5 s, and it is removed 1 s after the hit.
        Assert.Equal(("Die", 50, 1), (Clip(e), Game.Points, Count("Popup")));
        Host.Run(0.5f);
        Assert.Equal(50, Game.Points);
        Assert.True(e != null);
        Host.Run(0.5f);
        Assert.True(e == null);
    }

    [Fact]
    public void E18StompedGivesChainPointsOrThrownIsRemovedOnLanding()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(-5, 0.5f);
        var stomped = E18(0, 2);
        var thrown = E18(-5, 2);
        // With Speed 0 the stomped E18 is expected to stay at x 0 under the drop.
        stomped.Speed = 0;
        // The E18 at x -5 is frozen so it can be carried. It is then parented to the player.
        Hit("Ice", -5, 2);
        Host.Step();
        thrown.transform.SetParent(player.transform);
        // The player moved to 2.85 over the E18 at y 2 is the stomp, worth 200 and setting
        // PointDemEnemy to 200.
        player.transform.position = new Vector3(0, 2.85f, 0);
        Host.Run(0.1f);
        Assert.True(stomped.EnemyState.Die2);
        Assert.Equal((200, 200), (Game.Points, Game.PointDemEnemy));
        // Thrown frozen, it is removed on landing within 0.5 s, while the stomped one lasts until
        // about a second after its squash.
        thrown.SetHold(true);
        Host.Run(0.5f);
        Assert.True(thrown == null && stomped != null);
        Host.Run(0.5f);
        Assert.True(stomped == null);
    }

    static FireBodyB01 FireBody(float x)
    {
        // A 1-unit box at y 0.55 puts its bottom 0.05 above the ground top at 0.
        var e = Body<FireBodyB01>("FireBody", x, 0.55f, 1, 1, 0);
        e._controller = e.GetComponent<ControllerEnemy>();
        e._controller.PlatformMask = 0; // it walks on air (gravity 0) and falls through when dead
        e.aiSimpleWalk = e.GetComponent<AISimpleWalk>();
        e.stompable = e.gameObject.AddComponent<StompableBig>();
        e.IceCube = Host.Prefab("CubeIce");
        e.textPoint = Popup();
        // speed 2 gives the walk checked below: from x 0 to -2 in one second.
        e.speed = 2;
        e.gameObject.SetActive(true);
        return e;
    }

    [Fact]
    public void FireBodyWalksAtItsSpeedAndIsRemovedMoreThanFifteenFromThePlayer()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(5, 0.5f);
        var e = FireBody(0);
        Host.Run(1);
        Assert.Equal(-2, e.transform.position.x, 1);
        Assert.Equal(0.55f, e.transform.position.y, 2);
        // At x 13.5 the player is about 15.5 from the enemy near -2, past the distance of 15, so
        // one step removes it.
        player.transform.position = new Vector3(13.5f, 0.5f, 0);
        Host.Step();
        Assert.True(e == null);
    }

    [Fact]
    public void FireBodyFrozenByIceStopsSixSecondsInACubeThenFallsForPointsOnce()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        Player(5, 0.5f);
        var e = FireBody(0);
        Hit("Ice", 0, 0.5f);
        Host.Step();
        float x = e.transform.position.x;
        Host.Run(5.9f);
        // While frozen, x stays put and no points are scored. The cube is child 0 because FireBody
        // has no ground child.
        Assert.Equal((x, 0, "CubeIce(Clone)"), (e.transform.position.x, Game.Points, e.transform.GetChild(0).name));
        Host.Run(0.2f);
        // After thawing at about 6 s it scores 50 once, shows one popup and drops below y 0.5.
        Assert.Equal((50, 1), (Game.Points, Count("Popup")));
        Assert.True(e.transform.position.y < 0.5f);
    }

    [Theory]
    [InlineData("Fire")]
    [InlineData("Kill")]
    [InlineData("stomp")]
    public void FireBodyShotKilledOrStompedFallsForPointsOnceAndIsRemovedEightBelowThePlayer(string what)
    {
        Box("Ground", 0, -0.5f, 40, 1);
        var player = Player(5, 0.5f);
        var e = FireBody(0);
        // The player at y 1.6 over the body at 0.55 is the stomp. Otherwise a Fire or Kill box is
        // placed on it.
        if (what == "stomp") player.transform.position = new Vector3(0, 1.6f, 0);
        else Hit(what, 0, 0.5f);
        Host.Run(0.1f);
        // Scored and untagged within 0.1 s. Still 50 after 0.3 s more, while it falls through the
        // ground because its PlatformMask is 0.
        Assert.Equal((50, 1, "Untagged"), (Game.Points, Count("Popup"), e.tag));
        Host.Run(0.3f);
        Assert.Equal(50, Game.Points);
        Assert.True(e.transform.position.y < 0.5f);
        Host.Run(1);
        Assert.True(e == null);
    }

    [Fact]
    public void LavaBoyJumpsUpsideDownAtTheTopBackOnItsFrameTimerAndDiesFallingOnAShot()
    {
        // Built without Body: only a trigger box and a kinematic body, with no controller or
        // walker.
        var go = Asleep("LavaBoy", 0, 0);
        var e = go.AddComponent<EnemyE17LavaBoy>();
        e.domovey = 3;
        e.duringtime = 1;
        e.timeHold = 1;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<tk2dSpriteAnimator>();
        go.SetActive(true);
        // Still at y 0 after five steps. About 1.1 s later it is at the top, 3 up, with scale.y
        // -1; a second later it is back at 0 and upright.
        Host.Step(5);
        Assert.Equal(0, go.transform.position.y);
        Host.Run(1.1f);
        Assert.Equal(3, go.transform.position.y, 1);
        Assert.Equal(-1, go.transform.localScale.y);
        Host.Run(1);
        Assert.Equal((0f, 1f), (go.transform.position.y, go.transform.localScale.y));
        // Waits 25 more steps at 0, then jumps again and is above 1.5 after 0.5 s.
        Host.Step(25);
        Assert.Equal(0, go.transform.position.y);
        Host.Run(0.5f);
        float y = go.transform.position.y;
        Assert.True(y > 1.5f);
        // A Fire shot at its height plays Die and drops it more than 1 in half a second. It is
        // removed between 1.9 s and 2.1 s after the shot.
        Hit("Fire", 0, y);
        Host.Run(0.5f);
        Assert.Equal("Die", Clip(e));
        Assert.True(go.transform.position.y < y - 1);
        Host.Run(1.4f);
        Assert.True(go != null);
        Host.Run(0.2f);
        Assert.True(go == null);
    }

    // The enemy E with its picker P on one object, the animator on a child, as the pickers read it.
    static (E, P) Picked<E, P>() where E : MonoBehaviour where P : MonoBehaviour
    {
        // Made inactive, so the picker's Enemy field is set before either script wakes.
        var go = Asleep(typeof(E).Name, 0, 0);
        var e = go.AddComponent<E>();
        var p = go.AddComponent<P>();
        // Reflection sets the picker's public field named Enemy. If a picker has no such field,
        // GetField returns null and the call throws.
        p.GetType().GetField("Enemy").SetValue(p, e);
        // The animator sits on a child, so Clip finds it with GetComponentInChildren.
        new GameObject("sprite").AddComponent<tk2dSpriteAnimator>().transform.SetParent(go.transform);
        go.SetActive(true);
        return (e, p);
    }

    /// <summary>
    /// Several flags are set on each enemy; the clip that plays shows which one wins. For example,
    /// Attack wins over CoverUp and Idle on B01, and Sleep wins over Spin and Idle on E01.
    /// </summary>
    [Fact]
    public void AnimationPickersPlayTheClipOfTheFirstStateSetInTheirPriorityOrder()
    {
        var (b01, pb01) = Picked<EnemyBossB01, ControllerAnimationB01>();
        b01.EnemyState.CoverUp = b01.EnemyState.Attack = b01.EnemyState.Idle = true;
        var (b03, pb03) = Picked<EnemyBossB03, ControllerAnimationB03>();
        b03.EnemyState.HitOpen = b03.EnemyState.AttackIdle3 = true;
        var (e00, pe00) = Picked<EnemyE00, ControllerAnimationE00>();
        e00.EnemyState.Frozen = e00.EnemyState.RunFast = true;
        var (e01, pe01) = Picked<EnemyE01, ControllerAnimationE01>();
        e01.EnemyState.Spin = e01.EnemyState.Sleep = e01.EnemyState.Idle = true;
        Host.Step();
        Assert.Equal(("Attack", "Attack Idle", "Run Fast", "Sleep"), (Clip(pb01), Clip(pb03), Clip(pe00), Clip(pe01)));
        // Die set later wins over Attack on B01. Clearing Sleep and Spin leaves E01 on Idle.
        b01.EnemyState.Die = true;
        e01.EnemyState.Sleep = e01.EnemyState.Spin = false;
        Host.Step();
        Assert.Equal(("Die", "Idle"), (Clip(pb01), Clip(pe01)));
    }
}
