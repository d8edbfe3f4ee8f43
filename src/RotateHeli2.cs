/*
 * Mirrors the other helicopter turner: it flips yaw by 180 degrees on a timer started in OnEnable
 * and faces 180 degrees at local (-5,0,0). resetHeliAnimation moves it back to (-18,2,0), facing
 * 180 degrees.
 */
using UnityEngine;

public class RotateHeli2 : MonoBehaviour {

	public float firstDelay = 7f;
	public float repeatAfterThis = 5f;

	public void OnEnable() {
		InvokeRepeating ("rotateHeli", firstDelay, repeatAfterThis);
	}

	void  Update () {
		if (gameObject.transform.localPosition == new Vector3(-5f, 0f, 0f)) {
			gameObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
		}
	}
	
	
	public void rotateHeli(){
		gameObject.transform.localRotation = Quaternion.Euler (0, gameObject.transform.localEulerAngles.y + 180, 0);
	}
	
	
	public void resetHeliAnimation(){
		// Cancelling first stops repeat timers from stacking; each OnEnable call and each reset
		// schedules one.
		CancelInvoke ("rotateHeli");
		InvokeRepeating ("rotateHeli", firstDelay, repeatAfterThis);
		
		gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		gameObject.GetComponent<TweenPosition>().PlayForward();
		
		gameObject.transform.localPosition = new Vector3(-18f, 2f, 0f);
		gameObject.transform.localRotation = Quaternion.Euler (0, 180, 0);
	}
	
}
