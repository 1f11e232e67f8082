/*
 * Walks MainChar across a world map of path nodes (PointMove) and bonus nodes (PointBonus) in
 * response to taps. A tap finds the path node under the Player-tagged object and a tapped
 * Test-tagged node. MovePlayer then steps the walk index by one node per second through Invoke,
 * while Update translates MainChar along the current segment each frame. Bonus nodes link to a
 * path node through NodeInfo.Node[0]. Moves between a bonus node and its linked node run as a
 * separate leg, chained before or after the path walk through the check flags.
 */
using UnityEngine;

public class GameManagerInWorldMap : MonoBehaviour {
	Transform player;
	int endPoint;
	/// <summary>
	/// startPoint and endPoint are the PointMove indices found for a tap; startPos and endPos are
	/// the walk's current and target indices.
	/// </summary>
	int startPoint;
	public GameObject MainChar;
	public GameObject[] PointMove;
	public float speed;
	int i;
	public GameObject[] PointBonus;
	/// <summary>
	/// True while walking a path, which blocks new taps.
	/// </summary>
	bool checkMove;
	Vector3 velocity;
	int startPos;
	int endPos;
	bool checkPointStart;
	bool checkPointEnd;
	bool checkStartBonus;
	bool checkEndBonus;
	Vector3 StartBonus;
	Vector3 EndBonus;
	bool checkStartPointEndBonus;
	bool checkMoveBonus;
	// Use this for initialization
	void Start () 
	{
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }
        player = playerObject.transform;
	}
	void SetStart(int start)
	{
		startPos = start;
	}
	void SetEnd(int end)
	{
		endPos = end;
	}
	/// <summary>
	/// Advances one node and, through MovePlayer, schedules itself again. Going from 1 to 4, it
	/// sets startPos to 2 at 1 s, 3 at 2 s and 4 at 3 s; at 4, MovePlayer sees start equal to end
	/// and stops the chain.
	/// </summary>
	void Delay()
	{
		MovePlayer (startPos + 1, endPos);
	}
	/// <summary>
	/// Same chain as Delay, stepping toward lower indices.
	/// </summary>
	void Delay2()
	{
		MovePlayer (startPos - 1, endPos);
	}
	void SetEndBonus(Vector3 position)
	{
		EndBonus = position;
	}
	void SetStartBonus(Vector3 position)
	{
		StartBonus = position;
	}
	// Update is called once per frame
	void Update () 
	{
		// A tap during a walk along the path is ignored; each tap finds the start node anew.
		if (Input.GetMouseButtonDown(0) && !checkMove) 
		{
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// checkPointEnd is not reset here; it stays set until a walk reaches its end node or a
			// bonus tap clears it.
			checkPointStart = false;
			StartEndPointMove (touchPos);
			// The bonus scan runs second, so a player standing on a bonus node clears the
			// checkPointStart that the path scan set.
			StartEndPointBonus (touchPos);
			if (checkPointStart && checkPointEnd) 
			{
				Debug.Log ("1");
				MovePlayer(startPoint, endPoint);
			}

			if (checkPointStart && checkEndBonus) 
			{
				
				StartEndPointMove (StartBonus);
			}
		}
		// The player started on a bonus node and tapped a path node. MainChar first moves from the
		// bonus node to its linked node, then walks the path from there.
		if (checkPointEnd && checkStartBonus) {
			if (Mathf.Abs (MainChar.transform.position.x - EndBonus.x) < 0.1f) {
				if (Mathf.Abs (MainChar.transform.position.y - EndBonus.y) < 0.1f) {
					checkStartBonus = false;
					// The target node's own position stands in for the tap, so endPoint is found
					// again while startPoint becomes the node now under the player.
					StartEndPointMove (PointMove [endPoint].transform.position);
					MovePlayer (startPoint, endPoint);
					Debug.Log ("???????????????????");
				} else {
					MoveStartPointEndBonus (StartBonus, EndBonus);
				}
			} else {
				MoveStartPointEndBonus (StartBonus, EndBonus);
			}
		}

		// A bonus node was tapped. Once the path walk brings MainChar within 0.1 of the linked
		// node, the bonus leg takes over.
		if (checkPointStart && checkEndBonus) {
			if (Mathf.Abs (MainChar.transform.position.x - StartBonus.x) < 0.1f) {
				if (Mathf.Abs (MainChar.transform.position.y - StartBonus.y) < 0.1f) {
					checkPointEnd = false;
					checkMoveBonus = true;
				}
			}
		}

		if (checkMoveBonus) {
			MoveStartPointEndBonus (StartBonus, EndBonus);
		}
		if (checkMove) 
		{
			MovePlayerPointToPoint (startPos, endPos);
		}
	}
	void StartEndPointMove(Vector3 touchPos)
	{
		for (i = 0; i < PointMove.Length; i++) 
		{
			// A node counts as under the player or under the tap within 0.1 units on both x and y.
			// Because the loop runs on, the last matching node wins. A node under the player is
			// never taken as the destination.
			if (Mathf.Abs (PointMove [i].transform.position.x - player.position.x) < 0.1f
				&& Mathf.Abs (PointMove [i].transform.position.y - player.position.y) < 0.1f) {
				startPoint = i;
				checkPointStart = true;
			} else if (Mathf.Abs (PointMove [i].transform.position.x - touchPos.x) < 0.1f) {
				if (Mathf.Abs (PointMove [i].transform.position.y - touchPos.y) < 0.1f && PointMove[i].gameObject.tag == "Test") {
					endPoint = i;
					checkPointEnd = true;
					Debug.Log ("end point  " + endPoint);
				}
			}
		}
	}
	void StartEndPointBonus(Vector3 touchPos)
	{
		for (int i = 0; i < PointBonus.Length; i++) 
		{
			if (Mathf.Abs (PointBonus [i].transform.position.x - player.position.x) < 0.1f
				&& Mathf.Abs (PointBonus [i].transform.position.y - player.position.y) < 0.1f) {
				checkPointStart = false;
				Debug.Log ("start bonus  " + i);
				SetStartBonus (PointBonus [i].transform.position);
				// NodeInfo.Node[0] is the path node this bonus node links to.
				SetEndBonus (PointBonus [i].GetComponent<NodeInfo> ().Node [0].transform.position);
				checkStartBonus = true;
			} else if (Mathf.Abs (PointBonus [i].transform.position.x - touchPos.x) < 0.1f) {
				if (Mathf.Abs (PointBonus [i].transform.position.y - touchPos.y) < 0.1f) {
					Debug.Log ("end Bonus  " + i);
					checkPointEnd = false;
					// The linked node's position stands in for the tap, so the path walk targets
					// the linked node.
					StartEndPointMove(PointBonus [i].GetComponent<NodeInfo>().Node [0].transform.position);
					checkEndBonus = true;
					SetEndBonus (PointBonus [i].transform.position);
					SetStartBonus (PointBonus [i].GetComponent<NodeInfo>().Node [0].transform.position);

				}
			}	
		}
	}
	void MovePlayer(int start, int end)
	{
		// Sets the walk's current index at once and the next index one second later; equal indices
		// do nothing and leave checkMove as it was.
		if (start < end) 
		{
			SetStart (start);
			SetEnd (end);
			checkMove = true;
			Invoke ("Delay", 1f);

		} else if (start > end) {
			SetStart (start);
			SetEnd (end);
			checkMove = true;
			Invoke ("Delay2", 1f);
		} else if (start == end) {
			return;
		}
	}
	void MovePlayerPointToPoint(int startPos, int endPos)
	{	
		// The walk ends within 0.1 of the end node.
		if (Mathf.Abs (MainChar.transform.position.x - PointMove [endPos].transform.position.x) < 0.1f
			&& Mathf.Abs (MainChar.transform.position.y - PointMove [endPos].transform.position.y) < 0.1f) {
			MainChar.transform.Translate (Vector3.zero);
			checkMove = false;
			checkPointEnd = false;
		} else {
			if (startPos < endPos) {
				// MainChar holds still within 0.05 of the next node until Delay advances startPos.
				if (Mathf.Abs (MainChar.transform.position.x - PointMove [startPos + 1].transform.position.x) < 0.05f
					&& Mathf.Abs (MainChar.transform.position.y - PointMove [startPos + 1].transform.position.y) < 0.05f) {
					velocity = Vector3.zero;
				} else {
					// velocity is the whole segment vector, so the segment takes about one second,
					// matching the Invoke delay. For nodes (0,0) and (2,1), MainChar moves (2,1)
					// per second, about (0.033, 0.017) per frame at 60 fps.
					velocity = new Vector3 (PointMove [startPos + 1].transform.position.x - PointMove [startPos].transform.position.x,
						PointMove [startPos + 1].transform.position.y - PointMove [startPos].transform.position.y,
						PointMove [startPos + 1].transform.position.z - PointMove [startPos].transform.position.z);
				}
			} else if (startPos > endPos) {
				if (Mathf.Abs (MainChar.transform.position.x - PointMove [startPos - 1].transform.position.x) < 0.05f
					&& Mathf.Abs (MainChar.transform.position.y - PointMove [startPos - 1].transform.position.y) < 0.05f) {
					velocity = Vector3.zero;
				} else {
					velocity = new Vector3 (PointMove [startPos - 1].transform.position.x - PointMove [startPos].transform.position.x,
						PointMove [startPos - 1].transform.position.y - PointMove [startPos].transform.position.y,
						PointMove [startPos - 1].transform.position.z - PointMove [startPos].transform.position.z);
				}
			}
			MainChar.transform.Translate (velocity * Time.deltaTime);
		}
	}
	/// <summary>
	/// Paced like a path segment: the full start-to-end vector per second, with z ignored, stopping
	/// within 0.1 of end.
	/// </summary>
	void MoveStartPointEndBonus(Vector3 start, Vector3 end)
	{
		if (Mathf.Abs (MainChar.transform.position.x - end.x) < 0.1f)
		{
			if (Mathf.Abs (MainChar.transform.position.y - end.y) < 0.1f) 
			{
				velocity = Vector3.zero;
				checkStartPointEndBonus = false;
				checkEndBonus = false;
				Debug.Log ("bonus -> point end");
				MainChar.transform.Translate (Vector3.zero);
				checkMoveBonus = false;
				return;
			} 
		}
		Debug.Log ("bonus -> point");
		velocity = new Vector3 (end.x - start.x, end.y - start.y, 0);
		MainChar.transform.Translate (velocity * Time.deltaTime);
	}
}
