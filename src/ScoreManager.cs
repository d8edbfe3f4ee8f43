/*
 * When enabled, publishes itself as the shared instance, resets to 5 bombs and a score of 0, and
 * writes the bombs, score and selected level into three text meshes.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

public static ScoreManager instance;
	public tk2dTextMesh txtBomb;
	public tk2dTextMesh txtScore;
	public tk2dTextMesh txtLevel;
	public int score;
	public int totalBombs;
	
	void OnEnable () {

		instance = this;
		totalBombs = 5;
		score = 0;
		DisplayScore();

	}

	public void DisplayScore(){
	
		txtBomb.text = "" + totalBombs;
		txtLevel.text = "" + LevelSelection.instance.selectedLevel;
		txtScore.text = "" + score;

	}

	
	void Update () {
	

	}
	
}
