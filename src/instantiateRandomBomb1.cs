/*
 * Mirrors the other launcher leftward. The first bomb comes after one second, then one every 5 to
 * 7 seconds, until cancelInstantiating stops the chain. Each bomb is made a sibling of
 * TankAnimation1 and turned 45 degrees about z.
 */
using UnityEngine;

public class instantiateRandomBomb1 : MonoBehaviour {
	
	Vector3  startPosition;
	Vector3  endPosition;
	Vector3 bombPos;
	public GameObject bomb;
	public Transform bombPosObj;
	public GameObject bombPrefeb;

	public void Start() {
		Invoke("BombAgainNAgain", 1f);
	}


	void BombAgainNAgain(){
		Vector2  PlayerPosition = new Vector2(startPosition.x, startPosition.y); 
		// With the unassigned zero vectors the target is (-2 or -3, 5). For (-3, 5) the length is
		// √34 ≈ 5.83, dist ≈ 2.92 and the force is about 73.
		Vector2  point = new Vector2(endPosition.x - Random.Range(2,4), endPosition.y+5); 
		float  dist = Vector2.Distance(PlayerPosition, point) / 2;
		Vector2  direction = point - PlayerPosition;

		bombPos = bombPosObj.position;


		bomb = (GameObject)Instantiate(bombPrefeb, bombPos, Quaternion.identity);

		bomb.transform.parent = GameObject.Find ("TankAnimation1").transform.parent;

		bomb.rigidbody2D.AddForce(direction.normalized * dist * 25);
		bomb.transform.localRotation = Quaternion.Euler (0,0,45);
		Invoke("BombAgainNAgain", Random.Range(5, 8));
	}



	public void cancelInstantiating(){
		CancelInvoke ("BombAgainNAgain");
		
	}
	
	
}
