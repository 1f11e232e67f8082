using UnityEngine;

/// <summary>
/// Gun cycle: rise 0.6 above the start height, open, fire after 1 s, close 3 s later, sink back.
/// The bomb type swaps every cycle; the gun back down levels its platform again.
/// </summary>
public class BO2Gun : MonoBehaviour
{
    public bool check;
    public float positionY;
    public Vector2 velocityGun;
    tk2dSpriteAnimator animator;
    public bool startCoverUp;
    public bool startAttack;
    public bool startCoverDown;
    public bool startGunMoveDown;
    public float Guns;
    public GameObject Bigbom;
    public GameObject Smallbom;
    Vector3 posStartBom;
    public bool checkGun;
    public BO2Platform bo2Platform;
    public bool checkTypeBom;
    public Vector3 posSmallbom;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<tk2dSpriteAnimator>();
        positionY = GetComponent<Transform>().position.y;
        Guns = velocityGun.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (check)
        {
            velocityGun.y = Guns;
            GunsMoveUp();
        }

        if (startCoverUp)
        {
            CoverUp();
        }
        if (startAttack)
        {
            // Invoke delays are relative to this frame, so the second small bomb at 2 s and the
            // cover down at 3 s after the shot all run on the same clock.
            Invoke("Attack", 1f);
            // Small-bomb rounds fire twice, only on guns with checkGun set; big-bomb rounds fire
            // once.
            if (checkGun && checkTypeBom)
            {
                Invoke("InstantiateSmallBom", 2f);
            }
            startAttack = false;
        }
        if (startCoverDown)
        {
            Invoke("CoverDown", 3f);
            startCoverDown = false;
        }
        if (startGunMoveDown)
        {
            velocityGun.y = -Guns;
            GunsMoveDown();
        }

    }

    public void GunsMoveUp()
    {
        if (transform.position.y - positionY <= 0.6f)
        {
            transform.Translate(velocityGun * Time.deltaTime);
        }
        if (transform.position.y - positionY >= 0.6f)
        {
            startCoverUp = true;
            check = false;
        }
    }

    public void GunsMoveDown()
    {
        if (transform.position.y - positionY >= 0)
        {
            transform.Translate(velocityGun * Time.deltaTime);
        }
        if (transform.position.y - positionY <= 0)
        {
            startGunMoveDown = false;
            bo2Platform.check = false;
        }
    }

    public void CoverUp()
    {
        GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
        GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.8f);
        animator.Play("Cover Up");
        startAttack = true;
        startCoverUp = false;
    }

    public void Attack()
    {
        posStartBom = new Vector3(transform.position.x, transform.position.y + 2f, 0);
        // Sets the prefab's flag, not the new copy, so every bomb spawned later starts with check
        // false and flies up until checkBomDown turns it down.
        Bigbom.GetComponent<BomBoss>().check = false;
        Smallbom.GetComponent<BomBoss>().check = false;
        if (checkTypeBom)
        {
            Instantiate(Smallbom, posStartBom, Quaternion.identity);
        }
        else
        {
            Instantiate(Bigbom, posStartBom, Quaternion.identity);
        }
        animator.Play("Attack");
        startCoverDown = true;
        startAttack = false;

    }
    public void CoverDown()
    {
        // Swapped here, so BO2Gear reads the type of the next round while running back.
        checkTypeBom = !checkTypeBom;
        animator.Play("Cover Down");
        GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.3f);
        startGunMoveDown = true;
    }

    public void InstantiateSmallBom()
    {
        posSmallbom = new Vector3(transform.position.x, transform.position.y + 2f, 0);
        Instantiate(Smallbom, posSmallbom, Quaternion.identity);
        animator.Play("Attack");
    }
}
