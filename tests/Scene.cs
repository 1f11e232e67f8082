using UnityEngine;
using Xunit;

// The engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the pieces a level holds, as a loaded scene would: each test starts on an empty scene.
/// </summary>
public abstract class SceneTest
{
    /// <summary>The player's layer, outside every PlatformMask, so its rays don't hit its own box.</summary>
    public const int PlayerLayer = 9;

    protected SceneTest()
    {
        Host.Reset();
    }

    /// <summary>A solid box (a ground, wall or platform) centred at x, y.</summary>
    protected static GameObject Box(string name, float x, float y, float width, float height, int layer = 0)
    {
        var box = new GameObject(name) { layer = layer };
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    /// <summary>An inactive object at x, y: add components, set fields, then SetActive(true) wakes it.</summary>
    protected static GameObject Asleep(string name, float x, float y)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>The player (tag "Player", 1 x 1 box, kinematic body, Controller on Default or the mask given, MainCharacter, animator), awake.</summary>
    protected static MainCharacter Player(float x, float y, int mask = 1)
    {
        var go = Asleep("Player", x, y);
        go.tag = "Player";
        go.layer = PlayerLayer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<Controller>().PlatformMask = mask;
        go.AddComponent<tk2dSpriteAnimator>();
        var player = go.AddComponent<MainCharacter>();
        go.SetActive(true);
        return player;
    }
}
