/*
 * Spawns an enemy or an item at a fixed offset from the pipe on a repeating timer, but only while
 * the pipe is on screen. Start caches the player's transform and the spawn point. OnBecameVisible
 * and OnBecameInvisible toggle check. InstantiateEnemy spawns Item when checkItem is set and Enemy
 * otherwise.
 */
using UnityEngine;

public class Pipe: MonoBehaviour
{
    public GameObject Enemy;
    public GameObject Item;
    GameObject enemy;
    GameObject item;
    public Transform MainCharactor;
    public float timeDelay;
    public bool check;
    public float distanceX;
    public float distanceY;
    public float timeRepeatRate;
    public bool checkItem;
    Vector3 Position;
	// Use this for initialization
	void Start ()
    {
        GameObject target = GameObject.FindGameObjectWithTag("Player");
        MainCharactor = target.transform;
        InvokeRepeating("InstantiateEnemy", timeDelay, timeRepeatRate);
        // The spawn point is computed once here, so moving the pipe afterwards does not change
        // where spawns appear.
        Position = new Vector3(transform.position.x + distanceX, transform.position.y + distanceY, transform.position.z);
    }

    void InstantiateEnemy()
    {
        
        if (check && !checkItem)
        {
            Enemy.GetComponent<EnableE00>().checkenable = true;
            enemy = Instantiate(Enemy, Position, Quaternion.identity);
            Check(enemy, true);
        }
        if (check && checkItem)
        {
            item = Instantiate(Item, Position, Quaternion.identity);


        }
    }

    public void OnBecameVisible()
    {
        check = true;
    }
    public void OnBecameInvisible()
    {
        check = false;
    }

    /// <summary>
    /// Enables every child object and every Behaviour on the new enemy, then switches EnableE00
    /// back off. EnableE00 is therefore the one component left disabled.
    /// </summary>
    void Check(GameObject enemy, bool active )
    {
        for (int i = 0; i < enemy.transform.childCount; i++)
        {
            enemy.transform.GetChild(i).gameObject.SetActive(active);
        }
        foreach (Behaviour behaviour in enemy.GetComponents<Behaviour>())
        {
            behaviour.enabled = active;
        }
        enemy.GetComponent<EnableE00>().enabled = false;
    }
}
