/*
 * Drives the world-map screen. A tap records the node under the character and the tapped node, and
 * FixedUpdate then eases the character along the Point array one neighbouring index at a time.
 * Routes to or from a Bonus node pass through that bonus's first NodeInfo node. Start restores
 * progress from PlayerPrefs, colours the level markers and places the character, then MoveNext may
 * queue an automatic walk to the next level. PlayGame loads the scene for the node the character
 * stands on. The check flags are shared state that decide which walk runs each step.
 */
using System;
using UnityEngine;

public class WordMap : MonoBehaviour
{
    private Transform player;

    /// <summary>
    /// Indices into Point. A walk always moves toward the neighbouring index of startPoint in the
    /// direction of endPoint.
    /// </summary>
    private int startPoint;
    private int endPoint;

    public GameObject MainChar;
    public GameObject[] Point;

    public float speed;
    public GameObject[] Bonus;
    private Vector3 posHit;
    private bool hitBonus;

    /// <summary>
    /// Set by the tap handlers and cleared by the move routines. Their combination selects which
    /// movement branch FixedUpdate runs.
    /// </summary>
    private bool checkStartPoint;
    private bool checkEndPoint;

    private bool checkStartBonus;
    private bool checkEndBonus;

    private bool checkMove;
    private int startBonus;
    private int endBonus;
    /// <summary>
    /// Ensures the Point node under a bonus target's entry node is looked up only once per bonus
    /// walk.
    /// </summary>
    private bool checkOne;

    private int numberUnlock;
    /// <summary>
    /// Level nodes with an index above this show the update notice instead of loading.
    /// </summary>
    public int NumberLevelUpdate = 22;
    public GameObject Boss1;
    public GameObject _camera;
    private int keyUnlock;
    /// <summary>
    /// While set, new taps are ignored. It clears once the character is within 0.3 units of the
    /// tapped spot.
    /// </summary>
    private bool moving;
    private bool playStart;
    private bool nextLevel;
    /// <summary>
    /// Index of the level node chosen by MoveNext as the target of the automatic walk.
    /// </summary>
    private int next;
    private bool check;
    /// <summary>
    /// Set while PlayGame's walk from Point[0] is in progress. It also blocks taps.
    /// </summary>
    private bool checkPlay;
    /// <summary>
    /// Running PlayerPrefs key numbers ("1", "2", ...) for per-level diamond counts. Calculator
    /// advances diamondKey, and Start's reset loop advances resetDiamondKey.
    /// </summary>
    private int diamondKey = 1;
    private int resetDiamondKey = 1;

    void Start()
    {
        GameObject target = GameObject.FindGameObjectWithTag("Player");
        // Without a Player-tagged object nothing below runs, so no progress is read and the
        // character is not placed.
        if (target == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }
        keyUnlock = PlayerPrefs.GetInt("Key");
        numberUnlock = PlayerPrefs.GetInt("NumberUnlock");

        // A pending reset request is served once and then cleared, so later visits to the map keep
        // progress.
        if (PlayerPrefs.GetInt("ResetPoint") == 1)
        {
            ResetPoint();
            PlayerPrefs.SetInt("ResetPoint", 0);
        }
        // With exactly one level unlocked, the loop zeroes diamond counts under keys "1" to
        // Point.Length - 1. For example, 5 points clear keys "1" through "4".
        if (numberUnlock == 1)
        {
            Point[1].GetComponent<MapLevel>().Yellow = true;
            for (int t = 1; t < Point.Length; t++)
            {
                PlayerPrefs.SetInt(Convert.ToString(resetDiamondKey), 0);
                resetDiamondKey++;
            }
        }
        if (numberUnlock > 1)
        {
            Calculator();//Tim diem cao nhat da dat 
        }
        // With nothing unlocked the character starts on Point[0]. Otherwise it goes to the
        // PointPlaying index saved by PlayGame.
        if (numberUnlock == 0)
        {
            MainChar.transform.position = Point[0].transform.position;
        }
        else
        {
            MainChar.transform.position = Point[PlayerPrefs.GetInt("PointPlaying")].transform.position;
        }

        if (numberUnlock >= 10 && Boss1 != null)//Neu boss toc thi destroy
        {
            Destroy(Boss1);
        }
        if (_camera != null)
        {
            // The camera centres on the player at z -10, the usual depth for a 2D view.
            _camera.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, -10);
        }
        // Runs last because MoveNext searches forward from PointPlaying, where the character has
        // just been placed.
        MoveNext();
        
    }

    /// <summary>
    /// Marks levels blue and loads their diamond counts until diamondKey reaches numberUnlock;
    /// diamondKey is a field, so calling this twice would continue counting. Example: numberUnlock 3
    /// marks two levels, reading keys "1" and "2".
    /// </summary>
    void Calculator()
    {
        for (int t = 1; t < Point.Length; t++)
        {
            if (Point[t].GetComponent<MapLevel>() != null)
            {
                Point[t].GetComponent<MapLevel>().Blue = true;
                //Nhan dk so luong kim cuong
                Point[t].GetComponent<MapLevel>().numberDiamond = PlayerPrefs.GetInt(Convert.ToString(diamondKey));
                diamondKey++;
                if (diamondKey >= numberUnlock)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Each step first takes a new tap, then advances whichever walk the flags select. After that
    /// it handles the automatic next-level walk and the walk begun by PlayGame.
    /// </summary>
    void FixedUpdate()
    {
        if (Input.GetMouseButtonDown(0) && !checkPlay && !moving)
        {
            posHit = Camera.main.ScreenToWorldPoint(Input.mousePosition);//Luu vi tri cham vao
            // A tap within 0.5 units of the character on both axes is ignored, so tapping the
            // current node starts nothing.
            if (Mathf.Abs(MainChar.transform.position.x - posHit.x) < 0.5f && Mathf.Abs(MainChar.transform.position.y - posHit.y) < 0.5f)
            {
                return;
            }
            PointToPoint(posHit);//Phat hien vi tri diem ban dau va diem dich 
            BonusToBonus(posHit);//Phat hien vi tri bonus1 toi bonus2
        }
        if (moving)//Neu di chuyen
        {
            // Taps reopen at 0.3 units from the target, before the character has settled inside
            // the 0.05 arrival margin.
            if (Mathf.Abs(MainChar.transform.position.x - posHit.x) < 0.3f && Mathf.Abs(MainChar.transform.position.y - posHit.y) < 0.3f)
            {
                moving = false;
            }
        }
        if (checkStartPoint && checkEndPoint)//Neu da tim thay diem dich& diem ban dau
        {
            MovePlayerPointToPoint(startPoint, endPoint);//Di chuyen tu diem ban dau toi diem dich
        }
        // For a bonus target, the Point node under the bonus's first NodeInfo node is found once.
        // If the lookup sets checkEndPoint, the character first walks the points to that node.
        // When that walk ends, checkEndPoint is clear again, so the next step eases the character
        // onto the bonus.
        if (checkStartPoint && checkEndBonus && !checkEndPoint)//Neu da tim thay diem ban dau & diem cuoi bonus
        {
            if (!checkOne)
            {
                checkOne = true;

                PointToPoint(Bonus[endBonus].GetComponent<NodeInfo>().Node[0].transform.position);
            }
            if (!checkEndPoint)
            {
                MovePlayerPointToBonus(endBonus);//Di chuyen tu diem ban dau toi bonus cuoi
            }
        }

        // A walk that starts on a bonus first eases back to the bonus's entry node. On arrival,
        // MovePlayerBonusToPoint reruns PointToPoint with the saved tap so the walk continues
        // along the points.
        if (checkStartBonus && checkEndPoint)//Neu da tim thay bonus dau & diem cuoi
        {
            MovePlayerBonusToPoint(startBonus);//Di chuyen tu bonus ban dau toi diem cuoi
        }
        if (checkStartBonus && checkEndBonus)//Neu da tim thay bonus ban dau & bonus cuoi
        {
            MovePlayerBonusToPoint(startBonus);
        }

        // After a finished level the camera follows the character. On the first step only, guarded
        // by check, a walk from the saved PointPlaying to next is set up. Arrival clears nextLevel
        // and check in MovePlayerPointToPoint.
        if (nextLevel)
        {
            _camera.transform.position = new Vector3(MainChar.transform.position.x, MainChar.transform.position.y, -10);
            if (!check)
            {
                check = true;
                startPoint = PlayerPrefs.GetInt("PointPlaying");
                endPoint = next;
                checkStartPoint = true;
                checkEndPoint = true;
            }
        }


        // PlayGame arms checkPlay when the character stands on Point[0]. Within 0.3 of Point[0],
        // playStart begins a walk to Point[1], and on arriving within 0.05 PlayGame runs again,
        // this time loading that level.
        if (checkPlay)
        {
            if (Mathf.Abs(Point[0].transform.position.x - MainChar.transform.position.x) < 0.3f && Mathf.Abs(Point[0].transform.position.y - MainChar.transform.position.y) < 0.3f)
            {
                playStart = true;
            }
        }
        if (playStart)
        {
            if (Mathf.Abs(Point[1].transform.position.x - MainChar.transform.position.x) < 0.05f && Mathf.Abs(Point[1].transform.position.y - MainChar.transform.position.y) < 0.05f)
            {
                playStart = false;
                PlayGame();
            }
            else
            {
                MovePlayerPointToPoint(0, 1);

            }
        }
    }

    void MoveNext()
    {
        // The flag is consumed, then MapLevel nodes are counted from PointPlaying onward. When
        // PointPlaying holds a level it counts as the first, so the second match is the next
        // level. Example: PointPlaying 3, level nodes at 3 and 6, plain nodes at 4 and 5, gives
        // next 6.
        if (PlayerPrefs.GetInt("NextLevel") == 1)
        {
            int levelsFound = 0;
            PlayerPrefs.SetInt("NextLevel", 0);
            for (int i = PlayerPrefs.GetInt("PointPlaying"); i < Point.Length; i++)
            {
                if (Point[i].GetComponent<MapLevel>() != null)
                {
                    levelsFound = levelsFound + 1;
                    if (levelsFound >= 2)
                    {
                        nextLevel = true;
                        next = i;
                        return ;
                    }
                }
            }
        }
       
    }

    void PointToPoint(Vector3 posHit)// Lay Vi tri diem ban dau va diem cuoi di chuyen
    {
        // One pass finds both the node within 0.3 of the character and the tapped node. Only nodes
        // tagged "Test" can become endPoint, and when several match, the highest index wins.
        for (int i = 0; i < Point.Length; i++)
        {
            if (Mathf.Abs(Point[i].transform.position.x - MainChar.transform.position.x) < 0.3f && Mathf.Abs(Point[i].transform.position.y - MainChar.transform.position.y) < 0.3f)
            {
                startPoint = i;
                checkStartPoint = true;
            }
            if (Mathf.Abs(Point[i].transform.position.x - posHit.x) < 0.3f)//Lay vi tri diem khi cham vao
            {
                if (Mathf.Abs(Point[i].transform.position.y - posHit.y) < 0.3f)
                {
                    if (Point[i].gameObject.tag == "Test")
                    {
                        endPoint = i;
                        checkEndPoint = true;
                        moving = true;
                    }
                }
            }
        }
    }

    void BonusToBonus(Vector3 posHit)
    {
        for (int i = 0; i < Bonus.Length; i++)
        {
            // Standing on a bonus overrides any start point found by PointToPoint. continue keeps
            // that same bonus from also being taken as the target.
            if (Mathf.Abs(Bonus[i].transform.position.x - MainChar.transform.position.x) < 0.3f && Mathf.Abs(Bonus[i].transform.position.y - MainChar.transform.position.y) < 0.3f)
            {
                startBonus = i;
                checkStartBonus = true;
                checkStartPoint = false;
                continue;
            }
            if (Mathf.Abs(Bonus[i].transform.position.x - posHit.x) < 0.3f)
            {
                if (Mathf.Abs(Bonus[i].transform.position.y - posHit.y) < 0.3f)
                {
                    // A tapped bonus clears checkEndPoint, so FixedUpdate's bonus branches run
                    // instead of the plain point walk.
                    if (Bonus[i].gameObject.tag == "Test")
                    {
                        endBonus = i;
                        checkEndBonus = true;
                        checkEndPoint = false;
                        moving = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// di chuyen nhan vat
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    void MovePlayerPointToPoint(int startPoint, int endPoint)
    {
        // Reaching endPoint within 0.05 ends the walk and also ends any automatic next-level walk.
        if (Mathf.Abs(MainChar.transform.position.x - Point[endPoint].transform.position.x) < 0.05f && Mathf.Abs(MainChar.transform.position.y - Point[endPoint].transform.position.y) < 0.05f)//Neu du 1 vi tri
        {
            checkEndPoint = false;
            startPoint = endPoint;
            nextLevel = false;
            check = false;
            return;
        }

        // A walk from 2 to 5 passes 3 and 4. Reaching a neighbour only advances the startPoint
        // field, which FixedUpdate passes back in on the next step.
        if (startPoint < endPoint)//Neu vi tri ban dau< vi tri thi endPoint +1 cho den khi = endpoint
        {
            if (Mathf.Abs(MainChar.transform.position.x - Point[startPoint + 1].transform.position.x) < 0.05f && Mathf.Abs(MainChar.transform.position.y - Point[startPoint + 1].transform.position.y) < 0.05f)//Neu du 1 vi tri
            {
                SetStartPoint(startPoint + 1);
                return;
            }

            // Lerp by speed * Time.deltaTime closes a fixed fraction of the remaining gap each
            // step, so the character slows near the node. For example, speed 5 with a 0.02 second
            // step closes 10% of the gap.
            MainChar.transform.position = Vector3.Lerp(MainChar.transform.position, Point[startPoint + 1].transform.position, speed * Time.deltaTime);//Di chuyen nhan vat 
        }
        else if (startPoint > endPoint)
        {
            if (Mathf.Abs(MainChar.transform.position.x - Point[startPoint - 1].transform.position.x) < 0.05f && Mathf.Abs(MainChar.transform.position.y - Point[startPoint - 1].transform.position.y) < 0.05f)//Neu du 1 vi tri
            {
                SetStartPoint(startPoint - 1);
                return;
            }

            MainChar.transform.position = Vector3.Lerp(MainChar.transform.position, Point[startPoint - 1].transform.position, speed * Time.deltaTime);//Di chuyen nhan vat 
        }
    }

    /// <summary>
    /// On reaching the bonus, every point and bonus-target flag is reset. From there, only a new
    /// tap starts another walk, and BonusToBonus then finds the character on the bonus.
    /// </summary>
    void MovePlayerPointToBonus(int i)
    {
        if (Mathf.Abs(MainChar.transform.position.x - Bonus[i].transform.position.x) < 0.05f && Mathf.Abs(MainChar.transform.position.y - Bonus[i].transform.position.y) < 0.05f)//Neu du 1 vi tri
        {
            checkEndBonus = false;
            checkStartPoint = false;
            checkEndPoint = false;
            checkOne = false;
            return;
        }
        MainChar.transform.position = Vector3.Lerp(MainChar.transform.position, Bonus[i].transform.position, speed * Time.deltaTime);//Di chuyen nhan vat 
    }

    void MovePlayerBonusToPoint(int i)
    {
        // Arrival is measured against the bonus's first NodeInfo node, not the bonus's own
        // position.
        if (Mathf.Abs(MainChar.transform.position.x - Bonus[i].GetComponent<NodeInfo>().Node[0].transform.position.x) < 0.05f && Mathf.Abs(MainChar.transform.position.y - Bonus[i].GetComponent<NodeInfo>().Node[0].transform.position.y) < 0.05f)//Neu du 1 vi tri
        {
            checkStartBonus = false;
            checkEndPoint = false;
            PointToPoint(posHit);
            return;
        }
        MainChar.transform.position = Vector3.Lerp(MainChar.transform.position, Bonus[i].GetComponent<NodeInfo>().Node[0].transform.position, speed * Time.deltaTime);//Di chuyen nhan vat 
    }

    void SetStartPoint(int x)
    {
        startPoint = x;
    }

    public void PlayGame()
    {
        checkPlay = true;
        // On Point[0] this only arms checkPlay. FixedUpdate then walks to Point[1] and calls back
        // in.
        if (Mathf.Abs(Point[0].transform.position.x - MainChar.transform.position.x) < 0.3f && Mathf.Abs(Point[0].transform.position.y - MainChar.transform.position.y) < 0.3f)
        {
            return;
        }
        for (int i = 1; i < Point.Length; i++)
        {
            if (Mathf.Abs(Point[i].transform.position.x - MainChar.transform.position.x) < 0.3f && Mathf.Abs(Point[i].transform.position.y - MainChar.transform.position.y) < 0.3f)
            {
                // Saving the index and name lets Start place the character on this node when the
                // map is entered again.
                if (Point[i].GetComponent<MapLevel>() != null && i<=NumberLevelUpdate )
                {
                    checkPlay = false;
                    Application.LoadLevel(Point[i].GetComponent<MapLevel>().NameLevel);
                    PlayerPrefs.SetInt("PointPlaying", i);
                    PlayerPrefs.SetString("NameLeverPlaying", Point[i].GetComponent<MapLevel>().NameLevel);
                    return;
                }
                else if (Point[i].GetComponent<MapLevel>() != null && i > NumberLevelUpdate) //Chan load level dc update (bi destroy)
                {
                    UIManager.Instance.SetActiveUIUpdateLevel(true);
                }
            }
        }
        for (int i = 0; i < Bonus.Length; i++)
        {
            if (Mathf.Abs(Bonus[i].transform.position.x - MainChar.transform.position.x) < 0.3f && Mathf.Abs(Bonus[i].transform.position.y - MainChar.transform.position.y) < 0.3f)
            {
                // A bonus needs a key: one is spent, the new count goes to GameManager, and the
                // bonus scene loads. PointPlaying is left unchanged.
                if (keyUnlock > 0)
                {
                    keyUnlock--;
                    PersistentSingleton<GameManager>.Instance.SetKeyItem(keyUnlock);
                    Application.LoadLevel(Bonus[i].GetComponent<MapLevel>().NameLevel);
                    PlayerPrefs.SetString("NameLeverPlaying", Bonus[i].GetComponent<MapLevel>().NameLevel);
                    return;
                }
            }
        }
        // Nothing was loaded (an update notice, a bonus without a key, or no node here): taps are
        // taken again.
        checkPlay = false;
    }

    /// <summary>
    /// Marks the first level yellow and every later level node red. It zeroes the stored diamond
    /// count under each index from "2" to Point.Length - 1, whether or not that node is a level.
    /// </summary>
    public void ResetPoint()//Clear point
    {
        Point[1].GetComponent<MapLevel>().Yellow = true;
        for (int i = 2; i < Point.Length; i++)
        {
            if (Point[i].GetComponent<MapLevel>() != null)
            {
                Point[i].GetComponent<MapLevel>().Red = true;
            }
            PlayerPrefs.SetInt(Convert.ToString(i), 0);
        }
    }
}
