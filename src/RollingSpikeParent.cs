/*
 * Spawns a single RollingSpike child once the player reaches a set horizontal distance, and gives
 * it this spawner's speeds. Update runs only while the spawner is visible, and End blocks any
 * second spawn.
 */
using UnityEngine;

public class RollingSpikeParent : MonoBehaviour
{
    public GameObject RollingSpike; public float SpeedRun, SpeedDown, Distance;
    public GameObject Mainchar;
    bool End,RollRight;
    void Start()
    {
        Mainchar = GameObject.FindGameObjectWithTag("Player");
    }
    void Update()
    {
        // A SpeedRun of zero counts as rolling right.
        if (SpeedRun >= 0)
        {
            RollRight = true;
        }
        else RollRight = false;
        if (RollRight)
        {
            // Example: spawner x 10, Distance 5 and player x 15 give 5 >= 5, so it spawns.
            if (Mainchar.transform.position.x - transform.position.x >= Distance && !End)
            {
                InstantiateRoll();
                End = true;
            }
        }
        if (!RollRight)
        {
            // Example: player x 7 against spawner x 10 gives 3 <= 5, so it spawns. A player to the
            // right gives a negative gap, so it also spawns.
            if (transform.position.x - Mainchar.transform.position.x <= Distance && !End)
            {
                InstantiateRoll();
                End = true;
            }
        }
    }
 
    void InstantiateRoll()
    {
        GameObject rollingspike = Instantiate(this.RollingSpike);
        rollingspike.transform.parent = this.gameObject.transform;
        rollingspike.transform.position = new Vector2(transform.position.x, transform.position.y);
        // Only the x parts are set, so the y parts keep the prefab's values.
        rollingspike.GetComponent<RollingSpike>().speedRun.x = SpeedRun;
        rollingspike.GetComponent<RollingSpike>().speedDown.x = SpeedDown;
    }
    public void OnBecameVisible()
    {
        enabled = true;
    }
    public void OnBecameInvisible()
    {
        enabled = false;
    }
}
