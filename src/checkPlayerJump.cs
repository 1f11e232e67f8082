using UnityEngine;

/// <summary>
/// Trigger box on the boss's top: the player coming into it sets isAttacked while CheckBoxCollider
/// is set. BO2Attack counts the hit in i and turns the box off; the box is turned on again when the
/// next attack sets CheckBoxCollider.
/// </summary>
public class checkPlayerJump : MonoBehaviour
{
    public bool isAttacked;
    public int i;
    public bool CheckBoxCollider;
    private bool checkBoxColliderLastFrame;

    void Update()
    {
        if (CheckBoxCollider && !checkBoxColliderLastFrame)
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
        checkBoxColliderLastFrame = CheckBoxCollider;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (CheckBoxCollider && collider.tag == "Player")
        {
            isAttacked = true;
        }
    }
}
