/*
 * Owns the game's audio sources and a sound on/off switch saved in PlayerPrefs under "Sound" as 1
 * or 0. Background tracks are exclusive: each method that plays one first stops the menu, game,
 * complete and fail sources. Every play method checks isSoundOn, so turning sound off silences
 * later calls. Effects that are already playing are not stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource gameBG;
	public AudioSource bombBlast;
	public AudioSource enemydie;
	public AudioSource shootBomb;
	public AudioSource civillianDie;
	public AudioSource buttonClicked;
	public AudioSource complete;
	public AudioSource fail;
	public AudioSource mainMenuBG;

	public bool isSoundOn;
	public bool isRestart;

	void Awake() {

		instance = this;

		SetSoundStatus ();
	}

	public void SetSound(bool isOn) {

		if (isOn) {
			isSoundOn = true;
			PlayerPrefs.SetInt ("Sound", 1);
			playmainMenuBGSound();
		}
		else {
			isSoundOn = false;
			PlayerPrefs.SetInt ("Sound", 0);
			stopSound();
		}
	}
	
	public void SetSoundStatus() {

		// A missing key defaults to on and is saved; any stored value other than 1 counts as off.
		if (PlayerPrefs.HasKey ("Sound")) {
			if (PlayerPrefs.GetInt("Sound") == 1) {
				isSoundOn = true;
			}
			else {
				isSoundOn = false;
			}
		}
		else {
			isSoundOn = true;
			PlayerPrefs.SetInt ("Sound", 1);
		}
	}
	
	
	public void stopSound() {

		gameBG.Stop();
		mainMenuBG.Stop();

		complete.Stop();
		fail.Stop();
	}

	public void playmainMenuBGSound() {
		stopSound ();
		if (isSoundOn) {
			mainMenuBG.Play();
		}
	}

	public void playGameBGSound() {
		stopSound ();
		if (isSoundOn) {
			gameBG.Play();
		}
	}

	public void playShootBombSound() {
		if (isSoundOn) {
			shootBomb.Play();
		}
	}

	public void playBombBlastSound() {
		if (isSoundOn) {
			bombBlast.Play();
		}
	}

	public void playEnemyBlastSound() {
		if (isSoundOn) {
			enemydie.Play();
		}
	}

	public void playCivillianBlastSound() {
		if (isSoundOn) {
			civillianDie.Play();
		}
	}

	public void playCompleteSound() {
		if (isSoundOn) {
			complete.Play();
		}
	}
	
	public void playLevelFailBGSound() {
		stopSound ();
		if (isSoundOn) {
			fail.Play();
		}
		// Four seconds later the menu music starts, unless isRestart has been set to true in the
		// meantime.
		isRestart = false;
		StartCoroutine ("WaitForPlayMainMenuSound");
	}
	
	public void playButtonClickedSound() {
		if (isSoundOn) {
			buttonClicked.Play();
		}
	}

	IEnumerator WaitForPlayMainMenuSound()
	{
		yield return new WaitForSeconds(4);
		if (!isRestart) {
			playmainMenuBGSound ();
		}
		StopCoroutine ("WaitForPlayMainMenuSound");
	}

}
