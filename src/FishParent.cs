/*
 * Spawns a Fish prefab here on a frame-counted timer, aiming it toward the player's side and
 * randomising its jump distance and power within the configured ranges; it runs only while
 * visible.
 */
using System;
using UnityEngine;

public class FishParent : MonoBehaviour {
	public GameObject Fish;
	public GameObject Mainchar;
	public float timeWait;
	private float checkTime; 

	public float DistanceJumpXMin;
	public float DistanceJumpXMax;
	public float JumpPowerMin;
	public float JumpPowerMax;

	public bool checkSide;

	// Use this for initialization
	void Start () {
		// Starting at one full period makes the first Update give a remainder of 1, spawning at
		// once; with timeWait 2 the period is 120 frames, so spawns occur at counts 121, 241 and
		// so on.
		checkTime = 60f * timeWait;
		Mainchar = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x <= Mainchar.transform.position.x){
			checkSide = true;
		}
		if(transform.position.x > Mainchar.transform.position.x){
			checkSide = false;
		}
		checkTime++;
		if (Convert.ToInt64 (checkTime % (60f * timeWait)) == 1L)
		{
			GameObject fish = Instantiate(Fish);
			fish.transform.position = transform.position;
			// Magnitudes are forced positive or negative so the jump always heads toward the
			// player.
			if(checkSide){
				fish.GetComponent<FishFly>().DistanceJumpX = UnityEngine.Random.Range(Mathf.Abs(DistanceJumpXMin),Mathf.Abs(DistanceJumpXMax));
			}else{
				fish.GetComponent<FishFly>().DistanceJumpX = UnityEngine.Random.Range(-Mathf.Abs(DistanceJumpXMin),-Mathf.Abs(DistanceJumpXMax));
			}
			fish.GetComponent<FishFly>().JumpPower = UnityEngine.Random.Range(JumpPowerMin,JumpPowerMax);
		}
	}
	public void OnBecameVisible(){
		enabled = true;
	}
	
	public void OnBecameInvisible(){
		enabled = false;
	}
}
