using UnityEngine;

/// <summary>
/// The line above the arena where the boss's bombs turn back down: a bomb flying into it falls
/// (its check set) and is counted in i. BO2Gear keeps i at 0 during the approach and starts the
/// next approach once i is above 0 and the platforms are level again.
/// </summary>
public class checkBomDown : MonoBehaviour
{
    public int i;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        BomBoss bom = collider.GetComponent<BomBoss>();
        if (bom != null)
        {
            bom.check = true;
            i += 1;
        }
    }
}
