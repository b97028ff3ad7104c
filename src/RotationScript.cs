/*
 * Spins the object about one axis at speed degrees per second; if several flags are set, x wins
 * over y, and y over z.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour
{
	public bool x, y, z;
	public float speed = 20;

	void Start(){
		Time.timeScale = 1;
	}
	// Update is called once per frame
	void Update ()
	{
		if (x) {
			transform.Rotate (speed * Time.deltaTime, 0, 0);
		} else if (y) {
			transform.Rotate (0, speed * Time.deltaTime, 0);
		} else if (z) {
			transform.Rotate (0, 0, speed * Time.deltaTime);
		}
	}
}
