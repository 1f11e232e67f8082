using UnityEngine;

/// <summary>
/// Contact checks on an enemy's BoxCollider2D: hit when the player (tag "Player") comes down on its
/// top, and the player bounces off; hitLeft / hitRight while a body on LayerMask touches its left /
/// right side. setTeen(false) turns all three off until setTeen(true).
/// </summary>
public class Stompable2 : MonoBehaviour
{
    public bool hit;
    // The Enemy layer: the bodies whose touch on a side counts.
    public LayerMask LayerMask = 1 << 12;
    public float RayLength = 0.1f;
    public float BounceForce = 7f;

    private BoxCollider2D _boxCollider;
    private BoxCollider2D playerBox;
    private Controller playerController;
    private bool teen = true;

    // Read live, so a trigger message sees the contact that raised it.
    public bool hitLeft { get { return teen && CheckSide(-1); } }
    public bool hitRight { get { return teen && CheckSide(1); } }

    protected void Awake()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    protected void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerBox = player.GetComponent<BoxCollider2D>();
        playerController = player.GetComponent<Controller>();
    }

    protected void Update()
    {
        Bounds b = _boxCollider.bounds;
        Bounds p = playerBox.bounds;
        float top = b.min.y + b.size.y;
        // Not rising, the boxes overlapping in x, and the feet between the box's middle and just
        // above its top: the player has come down on it.
        hit = teen && playerController.Speed.y <= 0
            && p.min.x < b.min.x + b.size.x && b.min.x < p.min.x + p.size.x
            && p.min.y <= top + RayLength && p.min.y > top - b.size.y / 2;
        if (hit)
        {
            playerController.SetVerticalForce(BounceForce);
        }
    }

    public void setTeen(bool on)
    {
        teen = on;
    }

    /// <summary>
    /// Three short rays out of one side, at a quarter, half and three quarters of the height,
    /// started just outside the box so they miss the enemy's own collider.
    /// </summary>
    bool CheckSide(float side)
    {
        Bounds b = _boxCollider.bounds;
        float x = side < 0 ? b.min.x - 0.01f : b.min.x + b.size.x + 0.01f;
        for (int i = 1; i < 4; i++)
        {
            if (Physics2D.Raycast(new Vector2(x, b.min.y + b.size.y * i / 4), new Vector2(side, 0), RayLength, LayerMask))
                return true;
        }
        return false;
    }
}
