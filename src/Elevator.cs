using UnityEngine;

/// <summary>
/// Builds one segment per frame until sizeElevator segments exist, then grows the collider to span
/// them all; after timeDelay it starts moving, and it is destroyed timeDestroy seconds after Start.
/// </summary>
public class Elevator : MonoBehaviour {
	public Vector2 Speed;

	public float timeDestroy;

	public float timeDelay;

	public float sizeX;

	public bool startRun;

	public GameObject Elevator2;

	private int segmentCount;

	public int sizeElevator;

	public MovingPlatforms movingplatform;

	// Use this for initialization
	private void Start () {
		segmentCount = 0;
		Destroy(this.gameObject, timeDestroy);
		Invoke("StartRun", timeDelay);
	}
	
	// Update is called once per frame
	private void Update () {
		if(startRun){
			transform.Translate(Speed * Time.deltaTime);
			// Passes the velocity to the platform so objects standing on it can follow it.
			movingplatform.SpeedMovingPlatforms = Speed;
		}
		if(segmentCount <= sizeElevator-1 ){
			GameObject segment = Instantiate(Elevator2);
			segment.transform.parent = this.gameObject.transform;
			// Segments are laid out to the right of the root in steps of sizeX; segmentCount = 2 with sizeX
			// 0.8 puts the third at +1.6.
			segment.transform.position = new Vector2(GetComponent<Transform>().position.x + (segmentCount * sizeX), GetComponent<Transform>().position.y);
			segmentCount++;
		}
		if(segmentCount == sizeElevator ){
			// Runs every frame once all segments exist; for 3 segments the size is 2.4 wide,
			// offset 0.8, centring the box over segments at 0, 0.8 and 1.6.
			GetComponent<BoxCollider2D>().size = new Vector2 (sizeX * sizeElevator, 0.5f);
			GetComponent<BoxCollider2D>().offset = new Vector2 (sizeX / 2 * (sizeElevator - 1), -0.4f);
		}
	}
	public void StartRun(){
		startRun = true;
	}
}
