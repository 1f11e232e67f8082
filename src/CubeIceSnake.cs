/*
 * Runs an ice cube's timed life. Start schedules CubeCrack after timeCubeCrack seconds, and
 * CubeCrack only raises a flag. The next Update plays the crack animation chosen by status and
 * schedules CubeDestroy after timeCubeDie. CubeDestroy plays "SmallCubeDie" and removes the object
 * 0.75 seconds later.
 */
using UnityEngine;

public class CubeIceSnake : MonoBehaviour
{
    public int status;//0: nho 1: to
    public bool startCubeCrack;
    public float timeCubeCrack;
    public GameObject EffectCubeDestroy;
    GameObject EffecCube;
    public float timeCubeDie;

    // Use this for initialization
    void Start()
    {
        Invoke("CubeCrack", timeCubeCrack);
    }

    // Update is called once per frame
    void Update()
    {
        if (startCubeCrack)
        {
            
            // Clearing the flag first stops later frames from replaying the crack animation or
            // scheduling more destroy calls.
            startCubeCrack = false;
            if (status == 0)
            {
                GetComponentInChildren<tk2dSpriteAnimator>().Play("Cube Crack");
            }
            else
            {
                GetComponentInChildren<tk2dSpriteAnimator>().Play("Big Cube Crack");
            }
            Invoke("CubeDestroy", timeCubeDie);
        }   
    }

    public void CubeCrack()
    {
        startCubeCrack = true;
    }

    public void CubeDestroy()
    {
        if (GetComponentInChildren<tk2dSpriteAnimator>() != null)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("SmallCubeDie");
        }
        Destroy(gameObject, 0.75f);
    }
}
