/*
 * Builds a bar from the fireBar prefabs, one per frame, spaced sizeX apart along x and parented
 * here; once all exist it spins by speedRotate degrees every frame and applies the Rotate offset
 * once.
 */
using UnityEngine;

public class FireBar : MonoBehaviour {
	public GameObject[] fireBar;

	private int x;
	public float sizeX;
	public float speedRotate;
	public bool checkRotate;
	public float Rotate;
	// Use this for initialization
	void Start () {
		x = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(x <= fireBar.Length-1 ){
			GameObject element = Instantiate(fireBar[x]);
			element.transform.parent = this.gameObject.transform;
			element.transform.position = new Vector2(GetComponent<Transform>().position.x + (x * sizeX), GetComponent<Transform>().position.y);
			x++;
		}
		if(x > fireBar.Length-1 ){
			transform.Rotate(Vector3.forward * speedRotate);
		}
		if(x > fireBar.Length-1 && !checkRotate){
			transform.Rotate(0f, 0f, Rotate);
			checkRotate = true ;
		}
	}
}
