/*
 * Turns the object 180 degrees about local Y on a repeating timer and faces it forward when it
 * reaches local (5,0,0). resetHeliAnimation restarts the tween and the timer from (18,2,0).
 */
using UnityEngine;

public class RotateHeli : MonoBehaviour {

	public float firstDelay = 7f;
	public float repeatAfterThis = 5f;
	
	public void Start() {
		InvokeRepeating ("rotateHeli", firstDelay, repeatAfterThis);
	}

	void  Update () {
		if (gameObject.transform.localPosition == new Vector3(5f, 0f, 0f)) {
			gameObject.transform.localRotation = Quaternion.identity;
		}
	}
	
	
	public void rotateHeli(){
		gameObject.transform.localRotation = Quaternion.Euler (0, gameObject.transform.localEulerAngles.y + 180, 0);
	}

	
	public void resetHeliAnimation(){
		// Cancelling first stops repeat timers from stacking, and firstDelay is counted again from
		// the reset.
		CancelInvoke ("rotateHeli");
		InvokeRepeating ("rotateHeli", firstDelay, repeatAfterThis);
	
		gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		gameObject.GetComponent<TweenPosition>().PlayForward();
		
		gameObject.transform.localPosition = new Vector3(18f, 2f, 0f);
		gameObject.transform.localRotation = Quaternion.identity;
	}

}
