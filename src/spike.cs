/*
 * Turns its object about z by Rotate degrees once at start; Update does nothing.
 */
using UnityEngine;

public class spike : MonoBehaviour {
	public float Rotate;
	private void Start ()
	{
		GetComponent <Transform> ().Rotate (0.0f, 0.0f, Rotate);
	}
	private void Update ()
	{
	}
}
