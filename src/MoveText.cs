using UnityEngine;

/// <summary>
/// Score popup: holds the points as text, rises at Speed and is removed after LifeTime seconds.
/// </summary>
public class MoveText : MonoBehaviour
{
    public string Text;
    public float Speed = 1f;
    public float LifeTime = 1f;

    void Start()
    {
        Destroy(gameObject, LifeTime);
    }

    void Update()
    {
        transform.Translate(new Vector2(0, Speed * Time.deltaTime));
    }

    /// <summary>
    /// Callers set it on the prefab before cloning, so the clone carries the text.
    /// </summary>
    public void SetText(int points)
    {
        Text = points.ToString();
    }
}
