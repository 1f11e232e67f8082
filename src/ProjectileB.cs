using UnityEngine;

/// <summary>
/// The player's shot ("Fire" or "Ice"): flies along x at Speed in Direction (1 right, -1 left, set
/// by MainCharacter.Shotting) and is removed after LifeTime seconds.
/// </summary>
public class ProjectileB : MonoBehaviour
{
    public string NameProjectile;
    public float Speed = 8f;
    public float Direction = 1f;
    public float LifeTime = 1f;

    void Start()
    {
        Destroy(gameObject, LifeTime);
    }

    void Update()
    {
        transform.Translate(new Vector2(Direction * Speed * Time.deltaTime, 0));
    }
}
