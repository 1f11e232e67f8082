/*
 * Hides sprite while turnOnOff is set and shows it otherwise. Each entry into a trigger tagged
 * "String" flips the flag, so every second crossing brings the sprite back.
 */
using UnityEngine;

public class WordMapCharactor : MonoBehaviour {
    bool turnOnOff = false;
    public GameObject sprite;

    void Start()
    {

    }
    void Update()
    {
        if (turnOnOff)
        {
            sprite.SetActive(false);
        }
        else
        {
            sprite.SetActive(true);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "String")
        {
            
            SetTurnOnOff(!turnOnOff);
        }
    }
    void SetTurnOnOff (bool x)
    {
        turnOnOff = x;
    }
}
