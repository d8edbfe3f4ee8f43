/*
 * On a repeating timer that starts after firstDelay, turns the object 180 degrees about local Y
 * and zeroes pitch and roll.
 */
using UnityEngine;

public class RotateCloud : MonoBehaviour {

	public float firstDelay = 5f;
	public float repeatAfterThis = 5f;

	public void Start() {
		InvokeRepeating ("rotateHeli", firstDelay, repeatAfterThis);
	}


	public void rotateHeli(){
		gameObject.transform.localRotation = Quaternion.Euler (0, gameObject.transform.localEulerAngles.y + 180, 0);
	}
}
