/*
 * Drives the world-map scripts through the test host. Each fact builds a small map with Map or
 * OldMap and seeds PlayerPrefs first, because the checks right after Map already see the restored
 * progress. It then taps screen points, steps the host and checks where the hero stands, which
 * level loaded and what PlayerPrefs now hold. Map wires a WordMap to a hero, six path nodes, one
 * bonus and a UIManager notice, while OldMap wires a GameManagerInWorldMap to four nodes and a
 * branch. Host.Reset separates the several setups inside one fact.
 */
using UnityEngine;
using Xunit;

public class WorldMapTests : SceneTest
{
    /// <summary>
    /// State shared by the helpers and the facts; OldMap also sets hero, so At and WalkTo serve
    /// both maps.
    /// </summary>
    GameObject hero, cam, boss, notice, bonus;
    GameObject[] p;
    WordMap map;

    /// <summary>
    /// Nodes are tagged "Test" unless test is false, and the facts show that a tap on an untagged
    /// node moves nobody. A level name adds a MapLevel carrying it.
    /// </summary>
    static GameObject Node(string name, float x, float y, string level = null, bool test = true)
    {
        var n = new GameObject(name);
        n.transform.position = new Vector3(x, y, 0);
        if (test) n.tag = "Test";
        if (level != null) n.AddComponent<MapLevel>().NameLevel = level;
        return n;
    }

    /// <summary>
    /// Tap reads this camera's x and y to turn a world point into a screen point, so every map
    /// needs it.
    /// </summary>
    GameObject Camera()
    {
        cam = Asleep("Main Camera", 0, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    // Point: 0 start (0,0), 1 Level1 (2,0), 2 Bonus1's path node (4,0), 3 an untagged bend (6,1),
    // 4 Level2 (8,0), 5 Level3 (10,0); Bonus1 at (4,-2) hangs off node 2.
    void Map(int unlock, int playing = 0, int levelUpdate = 22)
    {
        // These keys are written before any component exists, so whatever the map reads on its
        // first step already sees them.
        PlayerPrefs.SetInt("NumberUnlock", unlock);
        PlayerPrefs.SetInt("PointPlaying", playing);
        hero = Asleep("MainChar", 0, 0);
        hero.tag = "Player";
        p = new[] { Node("Start", 0, 0), Node("P1", 2, 0, "Level1"), Node("P2", 4, 0), Node("Bend", 6, 1, null, false),
            Node("P4", 8, 0, "Level2"), Node("P5", 10, 0, "Level3") };
        bonus = Node("Bonus1", 4, -2, "Bonus1");
        // NodeInfo links the bonus to p[2], so walks to and from the bonus must pass through that
        // node.
        bonus.AddComponent<NodeInfo>().Node = new[] { p[2] };
        boss = new GameObject("Boss1");
        var ui = Asleep("UI", 0, 0);
        notice = new GameObject("UpdateLevel");
        // The notice starts inactive, which lets PastNumberLevelUpdateShowsTheUpdateNotice see
        // that PlayGame switched it on.
        notice.SetActive(false);
        ui.AddComponent<UIManager>().UIUpdateLevel = notice;
        var go = Asleep("WorldMap", 0, 0);
        map = go.AddComponent<WordMap>();
        map.MainChar = hero;
        map.Point = p;
        map.Bonus = new[] { bonus };
        map.Boss1 = boss;
        map._camera = Camera();
        map.speed = 5;
        map.NumberLevelUpdate = levelUpdate;
        // Activated only after every reference is assigned, then stepped once so the start-up
        // restore has run.
        foreach (var g in new[] { hero, cam, ui, go }) g.SetActive(true);
        Host.Step();
    }

    // A tap on the screen over a world point, through the camera.
    void Tap(Vector3 world) => Host.Click(new Vector3(world.x - cam.transform.position.x, world.y - cam.transform.position.y, 0));

    /// <summary>
    /// Checks x and y separately against near and ignores z.
    /// </summary>
    bool At(GameObject node, float near = 0.05f) =>
        Mathf.Abs(hero.transform.position.x - node.transform.position.x) < near && Mathf.Abs(hero.transform.position.y - node.transform.position.y) < near;

    // Runs until the hero stands on node (at most 10 s); returns how close it came to via.
    float WalkTo(GameObject node, GameObject via, float near = 0.05f)
    {
        // 99 is larger than any distance on these maps, so a return below the threshold proves the
        // hero passed via. For example, walking from p[1] to p[4] straight along y=0 would keep at
        // least 1 from the bend at (6,1).
        float best = 99;
        for (int f = 0; f < 500 && !At(node, near); f++)
        {
            Host.Step();
            var d = hero.transform.position - via.transform.position;
            // Uses the larger of the x and y offsets rather than the true distance.
            best = System.Math.Min(best, System.Math.Max(Mathf.Abs(d.x), Mathf.Abs(d.y)));
        }
        Assert.True(At(node, near), $"hero at {hero.transform.position}, not at {node.name}");
        return best;
    }

    [Fact]
    public void TapOnALevelWalksNodeByNodeAndPlayGameLoadsIt()
    {
        Map(unlock: 2, playing: 1);
        Assert.True(At(p[1]));
        // After start the camera sits on the hero's node, and p[1] is at x=2.
        Assert.Equal(2, cam.transform.position.x);
        Tap(p[4].transform.position);
        Assert.True(WalkTo(p[4], p[3]) < 0.05f);
        map.PlayGame();
        Assert.Equal("Level2", Host.LevelLoaded);
        // PointPlaying stores the node index 4, not the level number 2.
        Assert.Equal(4, PlayerPrefs.GetInt("PointPlaying"));
        Assert.Equal("Level2", PlayerPrefs.GetString("NameLeverPlaying"));
    }

    [Fact]
    public void StartRestoresProgressFromPlayerPrefs()
    {
        // Nothing unlocked: on the start node, whatever PointPlaying says.
        Map(unlock: 0, playing: 4);
        Assert.True(At(p[0]));
        Assert.False(p[1].GetComponent<MapLevel>().Yellow);

        // One unlocked: the first level opens and the diamond counts are zeroed.
        Host.Reset();
        // Key "5" holds 7 here; after Map with one level unlocked it reads 0, which shows the
        // diamond counts were cleared.
        PlayerPrefs.SetInt("5", 7);
        Map(unlock: 1);
        Assert.True(p[1].GetComponent<MapLevel>().Yellow);
        Assert.Equal(0, PlayerPrefs.GetInt("5", -1));

        // Three unlocked: the two played levels are blue with their diamonds, the hero on PointPlaying.
        Host.Reset();
        // Keys "1" and "2" become the diamond counts of the first and second levels, which sit on
        // p[1] and p[4].
        PlayerPrefs.SetInt("1", 4);
        PlayerPrefs.SetInt("2", 5);
        Map(unlock: 3, playing: 4);
        Assert.True(At(p[4]));
        Assert.Equal((true, 4), (p[1].GetComponent<MapLevel>().Blue, p[1].GetComponent<MapLevel>().numberDiamond));
        Assert.Equal((true, 5), (p[4].GetComponent<MapLevel>().Blue, p[4].GetComponent<MapLevel>().numberDiamond));
        Assert.False(p[5].GetComponent<MapLevel>().Blue);
        // The boss is checked after one more step; with three unlocked it survives, unlike
        // TenUnlockedRemovesTheBoss.
        Host.Step();
        Assert.True(boss != null);
    }

    [Fact]
    public void APendingResetTurnsLaterLevelsRedOnce()
    {
        // A pending reset, with key "4" holding 3, leaves p[1] yellow and turns p[4] and p[5] red.
        // Both keys then read 0, so a later start does not repeat the reset.
        PlayerPrefs.SetInt("ResetPoint", 1);
        PlayerPrefs.SetInt("4", 3);
        Map(unlock: 1);
        Assert.Equal((true, false), (p[1].GetComponent<MapLevel>().Yellow, p[1].GetComponent<MapLevel>().Red));
        Assert.True(p[4].GetComponent<MapLevel>().Red && p[5].GetComponent<MapLevel>().Red);
        Assert.Equal(0, PlayerPrefs.GetInt("4", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("ResetPoint", -1));
    }

    [Fact]
    public void TenUnlockedRemovesTheBoss()
    {
        Map(unlock: 10, playing: 5);
        Host.Step();
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(boss == null);
    }

    [Fact]
    public void AWinWalksTheHeroToTheNextLevelWithTheCamera()
    {
        // NextLevel is consumed at start (read back as 0), and the hero walks on its own from p[1]
        // to p[4] around the bend.
        PlayerPrefs.SetInt("NextLevel", 1);
        Map(unlock: 3, playing: 1);
        Assert.Equal(0, PlayerPrefs.GetInt("NextLevel", -1));
        WalkTo(p[4], p[3]);
        Host.Step();
        // x is compared to one decimal place; z stays at -10.
        Assert.Equal(8, cam.transform.position.x, 1);
        Assert.Equal(-10, cam.transform.position.z);
    }

    [Fact]
    public void TapOnlyOnATestNodeMoves()
    {
        Map(unlock: 2, playing: 1);
        Tap(p[3].transform.position);
        Host.Run(1);
        Assert.True(At(p[1]));
    }

    [Fact]
    public void TapOnABonusWalksViaItsPathNodeAndBack()
    {
        Map(unlock: 2, playing: 1);
        Tap(bonus.transform.position);
        // Going to the bonus at (4,-2) must pass p[2], and the walk back out to p[5] must pass it
        // again.
        Assert.True(WalkTo(bonus, p[2]) < 0.05f);
        Host.Step();
        Tap(p[5].transform.position);
        Assert.True(WalkTo(p[5], p[2]) < 0.05f);
    }

    [Fact]
    public void BonusLevelOpensOnlyBySpendingAKey()
    {
        // With 2 keys the bonus loads and 1 is left. The second run sets no key, so nothing loads
        // and "Key" stays unset (default -1).
        PlayerPrefs.SetInt("Key", 2);
        Map(unlock: 2, playing: 1);
        hero.transform.position = bonus.transform.position;
        map.PlayGame();
        Assert.Equal("Bonus1", Host.LevelLoaded);
        Assert.Equal(1, PlayerPrefs.GetInt("Key"));
        Assert.Equal("Bonus1", PlayerPrefs.GetString("NameLeverPlaying"));

        Host.Reset();
        Map(unlock: 2, playing: 1);
        hero.transform.position = bonus.transform.position;
        map.PlayGame();
        Assert.Null(Host.LevelLoaded);
        Assert.Equal(-1, PlayerPrefs.GetInt("Key", -1));
    }

    [Fact]
    public void PastNumberLevelUpdateShowsTheUpdateNotice()
    {
        // With NumberLevelUpdate 3 and the hero on p[4], PlayGame shows the notice instead of
        // loading.
        Map(unlock: 3, playing: 4, levelUpdate: 3);
        map.PlayGame();
        Assert.True(notice.activeSelf);
        Assert.Null(Host.LevelLoaded);
        Tap(p[5].transform.position); // the map still takes taps
        // Passing p[5] as via only waits for arrival; the distance returned is not checked.
        WalkTo(p[5], p[5]);
    }

    [Fact]
    public void PlayGameOnTheStartWalksToTheFirstLevelThenPlaysIt()
    {
        // With nothing unlocked the hero is on the start node, so PlayGame first walks to p[1] and
        // loads Level1 within 3 s.
        Map(unlock: 0);
        map.PlayGame();
        Assert.Null(Host.LevelLoaded);
        Host.Run(3);
        Assert.True(At(p[1]));
        Assert.Equal("Level1", Host.LevelLoaded);
        Assert.Equal(1, PlayerPrefs.GetInt("PointPlaying"));
    }

    [Fact]
    public void CharactorHidesAfterAnOddNumberOfStringsAndShowsAfterAnEven()
    {
        Map(unlock: 2, playing: 1);
        hero.SetActive(false);
        var sprite = new GameObject("Sprite");
        sprite.transform.SetParent(hero.transform);
        hero.AddComponent<WordMapCharactor>().sprite = sprite;
        hero.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        hero.AddComponent<Rigidbody2D>().isKinematic = true;
        hero.SetActive(true);
        // Triggers at x=3 and x=5 are tagged String and the one at x=9 is not. Crossing 3 hides
        // the sprite, crossing 5 shows it again, and crossing 9 changes nothing.
        foreach (var (tag, x) in new[] { ("String", 3f), ("String", 5f), ("Untagged", 9f) })
        {
            var s = Node(tag, x, 0, null, false);
            // Node names the object by its tag and leaves it untagged, so the tag is set here.
            s.tag = tag;
            var box = s.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.2f, 3);
            box.isTrigger = true;
        }
        Tap(p[5].transform.position);
        // Steps until the hero is past the first String at x=3 but short of the second at x=5.
        for (int f = 0; f < 500 && hero.transform.position.x < 3.5f; f++) Host.Step();
        Assert.False(sprite.activeSelf);
        WalkTo(p[5], p[5]);
        Assert.True(sprite.activeSelf);
    }

    // The older map: PointMove (0,0), (1,0), an untagged (1,1), (2,1); a bonus at (1,-1) off node 1.
    GameObject OldMap(out GameObject[] nodes, out GameObject branch)
    {
        var h = Asleep("MainChar", 0, 0);
        h.tag = "Player";
        // M2 is untagged, so tapping it does nothing, but walks still pass through it.
        nodes = new[] { Node("M0", 0, 0), Node("M1", 1, 0), Node("M2", 1, 1, null, false), Node("M3", 2, 1) };
        branch = Node("B", 1, -1);
        branch.AddComponent<NodeInfo>().Node = new[] { nodes[1] };
        var go = Asleep("GameManagerInWorldMap", 0, 0);
        var gm = go.AddComponent<GameManagerInWorldMap>();
        gm.MainChar = h;
        gm.PointMove = nodes;
        gm.PointBonus = new[] { branch };
        foreach (var g in new[] { h, Camera(), go }) g.SetActive(true);
        Host.Step();
        // Stored in hero so At and WalkTo follow this character.
        return hero = h;
    }

    [Fact]
    public void OldMapTapMovesMainCharAlongThePathOneNodeASecond()
    {
        OldMap(out var n, out _);
        Tap(n[2].transform.position);
        Host.Run(1);
        Assert.True(At(n[0]));
        Tap(n[3].transform.position);
        // The hero advances one node per simulated second, checked with a 0.1 tolerance.
        for (int i = 1; i < 4; i++)
        {
            Host.Run(1);
            Assert.True(At(n[i], 0.1f), $"{i}: {hero.transform.position}");
        }
    }

    [Fact]
    public void OldMapTapsDuringAWalkLeaveItToItsEnd()
    {
        OldMap(out var n, out var branch);
        Tap(n[3].transform.position);
        Host.Run(1);
        Tap(n[0].transform.position); // on node 1
        Host.Run(0.5f);
        Tap(n[1].transform.position); // between nodes 1 and 2
        Host.Run(2);
        Assert.True(At(n[3], 0.1f), $"{hero.transform.position}");
        // From n[3] the branch is reached by going back through n[1]; the later tap on n[0] does
        // not stop that walk.
        Tap(branch.transform.position);
        Host.Run(2.5f);
        Tap(n[0].transform.position); // on the branch
        WalkTo(branch, branch, 0.1f);
    }

    [Fact]
    public void OldMapTapOnABonusWalksTheBranchThroughNodeInfoAndBack()
    {
        OldMap(out var n, out var branch);
        Tap(branch.transform.position);
        // The branch hangs off n[1] through NodeInfo, so the walks both out and back pass that
        // node.
        Assert.True(WalkTo(branch, n[1], 0.1f) < 0.1f);
        Tap(n[3].transform.position);
        Assert.True(WalkTo(n[3], n[1], 0.1f) < 0.1f);
    }
}
