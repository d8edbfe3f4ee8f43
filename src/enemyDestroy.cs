/*
 * Holds a public gngToDestroy flag; its Update and changeName bodies are empty.
 */
using UnityEngine;

public class enemyDestroy : MonoBehaviour {
	
	int count ;	
	
	void Update () {
	
					
	}
	public bool gngToDestroy;

	public void changeName() {
	

}

}
