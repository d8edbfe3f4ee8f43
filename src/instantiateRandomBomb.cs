/*
 * Lobs a bomb from bombPosObj two seconds after Start, then again every 5 to 7 seconds. Each call
 * schedules the next, so cancelInstantiating ends the chain.
 */
using UnityEngine;

public class instantiateRandomBomb : MonoBehaviour {
	 	
	Vector3  startPosition;
	Vector3  endPosition;
	Vector3 bombPos;
	public GameObject bomb;
	public Transform bombPosObj;
	public GameObject bombPrefeb;

	public void Start() {
		Invoke("BombAgainNAgain", 2f);
	}


	void BombAgainNAgain(){
		Vector2  PlayerPosition = new Vector2(startPosition.x, startPosition.y); 
		// startPosition and endPosition are never assigned, so both are zero and the target is (2
		// or 3, 5). For (2, 5) the length is √29 ≈ 5.39, dist ≈ 2.69 and the force is about 67.
		Vector2  point = new Vector2(endPosition.x + Random.Range(2,4), endPosition.y+5); 
		float  dist = Vector2.Distance(PlayerPosition, point) / 2;
		Vector2  direction = point - PlayerPosition;
		bombPos = bombPosObj.position;
		bomb = (GameObject)Instantiate(bombPrefeb, bombPos, Quaternion.identity);

		bomb.transform.parent = GameObject.Find ("TankAnimation2").transform.parent;

		bomb.rigidbody2D.AddForce(direction.normalized * dist * 25);

		Invoke("BombAgainNAgain", Random.Range(5, 8));
	}
	


	public void cancelInstantiating(){
		CancelInvoke ("BombAgainNAgain");

	}
 
	
}
