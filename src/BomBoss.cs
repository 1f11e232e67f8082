using UnityEngine;

/// <summary>
/// Bomb lasts 5 s. With check false, localScale.y is -1, so the velocity is +speedY: it moves up at
/// speedY and the sprite is drawn flipped.
/// </summary>
public class BomBoss : MonoBehaviour
{
    public bool check;
    public float speedY;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (check)
        {
            GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
        }
        else
        {
            GetComponent<Transform>().localScale = new Vector3(1, -1, 1);
        }
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, -speedY * GetComponent<Transform>().localScale.y);
    }
}
