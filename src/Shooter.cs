/*
 * Runs one round of the bomb-throwing level. It aims at the pointer, fills a clipped power bar by
 * the pointer's distance, and on release spawns a bomb pushed toward the release point. Each frame
 * it judges the round from the enemy and civilian child counts and ScoreManager's bombs, then
 * reports to GameManager after two seconds. A shot is only possible while no object named
 * bomb(Clone) exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class Shooter : MonoBehaviour {

public static Shooter instance;
	public tk2dClippedSprite pbSprite;
	public GameObject bombPrefeb;
	public Transform bombPosObj;
	public GameObject enemies;
	public GameObject civilians;
	public int totalCivilians;
	RaycastHit hit;
	Vector3  startPosition;
	Vector3  endPosition;
	Vector3 bombPos;
	public GameObject bomb;
	bool isComplete;
	bool isFail = false;
	bool isGameOver ;
	public int totalEnemies;
	bool setTutOnlyOnce = true;
	GameObject tutorial2;
	public GameObject GUITouch;
	private LevelSelection levelSelection;

		void  Start (){

		// Looked up before hiding, since GameObject.Find skips inactive objects; changeTut needs
		// this reference.
		tutorial2 = GameObject.Find("tutorial2");
		if (tutorial2 != null) {
			tutorial2.SetActive(false);
		}
	}

	void OnEnable ()
	{
		instance = this;
		isFail = false;
		isGameOver = false ;
		isComplete = false;
		// These counts taken at enable time are the baseline: losing any civilian child afterwards
		// fails the round.
		totalEnemies =enemies.transform.childCount;
		totalCivilians = civilians.transform.childCount;
		startPosition = pbSprite.transform.position;
		bomb = null;
	
		GUITouch = GameObject.FindWithTag("GUITouch");


		transform.GetChild (0).gameObject.SetActive(true);
	}

	void Update (){
		if (bomb != null){
		}
		if (isComplete || isFail) {
			if (! isGameOver ){
				isGameOver = true ;
				StartCoroutine("displayCompleteScene");		
			}
		}

		if (isComplete || isFail) {
			return;
		}
		checkForLevelComplete ();

		transform.GetChild (0).gameObject.SetActive(true);

		Vector3 mousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		mousePosition.z = transform.position.z;
		
		if (mousePosition.y >= -3.1f) {
			transform.LookAt (mousePosition);
		}




		if(GameObject.Find ("bomb(Clone)") == null){DetectTouch();}
	}
	
	public void RestartLevel(){
		if (bomb != null) {
			Destroy (bomb);
		}
	}

	IEnumerator displayCompleteScene() {
		yield return new WaitForSeconds(2f);
		if (isFail == true) {
			GameManager.instance.displayLevelFail();
		}
		if (isComplete == true) {
			GameManager.instance.displayLevelComplete();
		}
	}

/// <summary>
/// Order matters: a lost civilian fails the round even if no enemies remain. Running out of bombs
/// fails only once no bomb is in flight, so the last bomb can still win.
/// </summary>
void checkForLevelComplete(){
		if (civilians.transform.childCount != totalCivilians) {
			isFail = true;

		}
		else if (totalEnemies == 0 && civilians.transform.childCount == totalCivilians) {
			isComplete = true;
		}	
		else if(ScoreManager.instance.totalBombs == 0 && GameObject.Find ("bomb(Clone)") == null){
			isFail = true;
		}
	}

	void changeTut(){
		if (tutorial2 != null) {
			tutorial2.SetActive (true);
		}
		setTutOnlyOnce = false;
		
	}

	void changeTut2(){
		if (GameObject.Find ("tutorial") != null) {
						GameObject.Find ("tutorial").SetActive (false);
				}

		
	}
	void DetectTouch(){

		// On the first detection tutorial2 is shown at once and tutorial is hidden two seconds
		// later; the flag stops both from repeating.
		if (setTutOnlyOnce) {
			Invoke("changeTut2", 2f);
			changeTut ();
		}



		Vector3  pos = GetTouchPosition();
		// For a pointer 12 units away, (12 - 9) * 2 = 6 and 6 / 7 ≈ 0.86 of the bar shows; 13.5
		// units gives 9 / 7, capped to 1; 9 units or less gives 0.
		float  distance = (Vector3.Distance(pbSprite.transform.parent.parent.position, Camera.main.ScreenToWorldPoint(pos)) -9) * 2.0f;




		// A positive distance is divided by 7, then the fill is capped at 1.
		if(distance > 0f)
			distance/=7;
		else if(distance < 0f)
			distance=0f;
		if(distance > 1f)
			distance = 1f;

		pbSprite.ClipRect = new Rect(0,0,1,distance);



			if(Input.GetMouseButtonUp(0))
			{
				endPosition = new Vector2(Camera.main.ScreenToWorldPoint (pos).x, Camera.main.ScreenToWorldPoint (pos).y); 
				shootBomb();
			}
	}
	
	
	public  Vector3  GetTouchPosition(){
		Vector3  result = Input.mousePosition;
		// A finger that is down wins over the mouse.
		if(Input.touchCount > 0)
			result = Input.GetTouch(0).position;
		
		return result;
	}
	public void shootBomb(){
		if (tutorial2 != null) {
						tutorial2.SetActive (false);
				}
		SoundManager.instance.playShootBombSound();
		// The bomb is counted as spent before it spawns; reaching 0 lets checkForLevelComplete
		// fail the round once this bomb is gone.
		ScoreManager.instance.totalBombs--;
		ScoreManager.instance.DisplayScore();
		Vector2  PlayerPosition = new Vector2(startPosition.x, startPosition.y); 
		Vector2  point = new Vector2(endPosition.x, endPosition.y); 
		// Strength is half the distance from the bar's enable-time position to the release point,
		// capped at 5, so the force peaks at 125. A release 6 units away gives 3 * 25 = 75.
		float  dist = Vector2.Distance(PlayerPosition, point) / 2;

		if (dist >5) {
			dist=5;
		}

		Vector2  direction = point - PlayerPosition;

		bombPos = bombPosObj.position;

	
		bomb = (GameObject)Instantiate(bombPrefeb, bombPos, Quaternion.identity);
		bomb.rigidbody2D.AddForce(direction.normalized * dist * 25);
	}


}
