/*
 * Spawns copies of Enemy[0] when the player is within startInstantiate units of the pipe
 * horizontally. It spawns one per frame until the count equals the length of Enemy. check sets the
 * offset axis: true puts spawns distancePosition above the pipe, and false shifts them
 * distancePosition along x.
 */
using UnityEngine;

public class PipeSnake : MonoBehaviour
{
    public GameObject[] Enemy;
    public Transform MainCharactor;
    public float startInstantiate;
    int spawnCount;
    public float distancePosition;
    public bool check;
	// Use this for initialization
	void Start () {
        spawnCount = 0;
        GameObject target = GameObject.FindGameObjectWithTag("Player");
        MainCharactor = target.transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (check)
        {
            // With three entries in Enemy, spawnCount goes 0, 1, 2 and stops at 3. That gives
            // three spawns on three consecutive in-range frames.
            if (Mathf.Abs(transform.position.x - MainCharactor.transform.position.x) <= startInstantiate && spawnCount <= Enemy.Length - 1)
            {
                Instantiate(Enemy[0], new Vector3(transform.position.x, transform.position.y + distancePosition, transform.position.z), Quaternion.identity);
                spawnCount++;
            }
        }
        else
        {
            if (Mathf.Abs(transform.position.x - MainCharactor.transform.position.x) <= startInstantiate && spawnCount <= Enemy.Length - 1)
            {
                Instantiate(Enemy[0], new Vector3(transform.position.x + distancePosition, transform.position.y, transform.position.z), Quaternion.identity);
                spawnCount++;
            }
        }
        
	}
}
