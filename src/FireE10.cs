/*
 * Spawns a volley of projectiles from the item prefabs at this object's position as soon as it
 * starts, then destroys itself after TimeDestroy seconds. The length of item picks the pattern:
 * one, three or four prefabs each get their own speed vector, and any other length spawns nothing.
 * SetDirection and SetTimeDestroy only take effect when called before Start runs, because both
 * values are read there.
 */
using UnityEngine;
public class FireE10 : MonoBehaviour {
	public Vector2 speed1;
	public Vector2 speed2;
	public Vector2 speed3;
	public Vector2 speed4;
	GameObject Fire;
	int i;
	public float TimeDestroy;
	public GameObject[] item;
	/// <summary>
	/// Defaults to 0, so without a SetDirection call the single-projectile pattern fires mirrored.
	/// </summary>
	float _direction;
	// Use this for initialization
	void Start () 
	{
		FireBarJump();
		// The delay is read once here, so a later SetTimeDestroy call does not move the scheduled
		// destruction.
		Destroy(gameObject, TimeDestroy);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	public void FireBarJump()
	{
		Vector3 pos = transform.position;
		if (item.Length == 1)
		{
			
			GameObject Fire1 = Instantiate(item[0], pos, Quaternion.identity);
			// Only the one-prefab pattern uses _direction: a positive value keeps speed1, and zero
			// or negative flips its x, so speed1 (3, 5) becomes (-3, 5).
			if (_direction > 0) {
				Fire1.GetComponent<FireBoom>().Speed = new Vector2 (speed1.x, speed1.y);
			} else {
				Fire1.GetComponent<FireBoom> ().Speed = new Vector2 (-speed1.x, speed1.y);
			}
		}
		// The three-prefab pattern looks for FireBoom and the four-prefab pattern for
		// FireEnemyE10, so each prefab must carry the component its pattern expects, or
		// GetComponent returns null.
		if (item.Length == 3)
		{
			GameObject Fire1 = Instantiate(item[0], pos, Quaternion.identity);
			Fire1.GetComponent<FireBoom>().Speed = new Vector2(speed1.x, speed1.y);

			GameObject Fire2 = Instantiate(item[1], pos, Quaternion.identity);
			Fire2.GetComponent<FireBoom>().Speed = new Vector2(speed2.x, speed2.y);

			GameObject Fire3 = Instantiate(item[2], pos, Quaternion.identity);
			Fire3.GetComponent<FireBoom>().Speed = new Vector2(speed3.x, speed3.y);
		}
		else if (item.Length == 4)
		{
			GameObject Fire1 = Instantiate(item[0], pos, Quaternion.identity);
			Fire1.GetComponent<FireEnemyE10>().Speed = new Vector2(speed1.x, speed1.y);

			GameObject Fire2 = Instantiate(item[1], pos, Quaternion.identity);
			Fire2.GetComponent<FireEnemyE10>().Speed = new Vector2(speed2.x, speed2.y);

			GameObject Fire3 = Instantiate(item[2], pos, Quaternion.identity);
			Fire3.GetComponent<FireEnemyE10>().Speed = new Vector2(speed3.x, speed3.y);

			GameObject Fire4 = Instantiate(item[3], pos, Quaternion.identity);
			Fire4.GetComponent<FireEnemyE10>().Speed = new Vector2(speed4.x, speed4.y);
		}
	}
	public void SetTimeDestroy(float time)
	{
		TimeDestroy = time;
	}
	public void SetDirection(float x)
	{
		_direction = x;
	}
}
