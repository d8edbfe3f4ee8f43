/*
 * Switches the level-complete screen between its normal buttons and a review prompt.
 * ActiveReviewPanel shows the send-review button and hides the retry, next, star effect and
 * level-complete objects, and DeactivatateReviewButtonsFromDialogueBox shows them again. Each of
 * the two also rewrites the click message of googleReviewMainButton to name the other method.
 * References are gathered in Awake, Start and DeactivatateReviewButtons so the opposite method
 * still holds them after the objects are hidden.
 */
using UnityEngine;

public class ReviewPanelScript : MonoBehaviour {

	GameObject BackButton;
	GameObject RetryButton;

	GameObject NextLevelButton;
	GameObject stars;

	GameObject reviewStar1;
	GameObject reviewStar2;
	GameObject reviewStar3;
	GameObject reviewStar4;
	GameObject reviewStar5;

	GameObject SendReviewButton;

	GameObject dialogueBG;
	GameObject toggleReview;
	float yOfScore_Box;
	float yOfGoogleRiviewMainButton;

	GameObject level_complete;
	GameObject menu;
	GameObject next;
	GameObject replay;
	GameObject googleReviewMainButton;

	private void mainReviewButtonToggle() {

	}

	void Start () {

		level_complete = GameObject.Find("GameManager/LevelComplete/level_complete");
		menu = GameObject.Find("GameManager/LevelComplete/menu");
		next = GameObject.Find("GameManager/LevelComplete/next");
		replay = GameObject.Find("GameManager/LevelComplete/replay");
		googleReviewMainButton = GameObject.Find("GameManager/LevelComplete/googleReviewMainButton");
	}
	void Awake () {

		// GameObject.Find only returns active objects, so the button is looked up before it is
		// hidden; this kept reference is what lets ActiveReviewPanel and reactiveReviewDialogue
		// show it again later.
		SendReviewButton = GameObject.Find("SendReview");
		
		if (SendReviewButton != null) {
			SendReviewButton.SetActive(false);
		}
	}

	public void DeactivatateReviewButtons() {
		// Only caches the particle object under the second filled star and hides nothing; both
		// panel methods skip it while it is still null.
		if(GameObject.Find("UIParent/LevelCompletePanel/Stars/LevelCompleteStarFilled2/CFX4 Secret Place Loop 1") != null){
			stars = GameObject.Find("UIParent/LevelCompletePanel/Stars/LevelCompleteStarFilled2/CFX4 Secret Place Loop 1");
		}
	}

	public void DeactivatateReviewButtonsFromDialogueBox() {

		if (SendReviewButton != null) {
			SendReviewButton.SetActive(false);
		}
		if (RetryButton != null) {
			RetryButton.SetActive(true);
		}
		if (NextLevelButton != null) {
			NextLevelButton.SetActive(true);
		}

		if (stars != null) {
			stars.SetActive(true);
		}

		if (googleReviewMainButton != null) {
			googleReviewMainButton.GetComponent<tk2dUIItem> ().SendMessageOnClickMethodName = "ActiveReviewPanel";
		}


		level_complete.SetActive(true);
		menu.SetActive(true);
		next.SetActive(true);
		replay.SetActive(true);
		googleReviewMainButton.SetActive(true);
		
	}

	public void ActiveReviewPanel() {
		SendReviewButton.SetActive (true);
		// Found here while still visible and kept in fields, so the closing method can show them
		// again after they are hidden.
		RetryButton = GameObject.Find ("ReplayBtn");
		NextLevelButton = GameObject.Find ("NextBtn");
		if (RetryButton != null) {
			RetryButton.SetActive (false);
		}
		if (NextLevelButton != null) {
			NextLevelButton.SetActive (false);
		}

		if (stars != null) {
			stars.SetActive (false);
		}

		if (googleReviewMainButton != null) {
			googleReviewMainButton.GetComponent<tk2dUIItem> ().SendMessageOnClickMethodName = "DeactivatateReviewButtonsFromDialogueBox";
		}


		level_complete.SetActive (false);
		menu.SetActive (false);
		next.SetActive (false);
		replay.SetActive (false);
		googleReviewMainButton.SetActive (false);

	}
	public void reactiveReviewDialogue(){
		if (SendReviewButton != null) {
						SendReviewButton.SetActive (true);

				}
	}
	
}
