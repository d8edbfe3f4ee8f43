/*
 * Runs the game's screen flow by switching whole screen objects on and off: main menu,
 * instructions, level selection, gameplay, and the complete and fail screens. Button handlers and
 * the Escape key move between them, calling LevelSelection to load or destroy the current level
 * instance, Shooter to reset its state, and SoundManager for music and clicks. The highest level
 * reached is stored under the PlayerPrefs key LEVEL_PLAYED, which LevelSelection reads to unlock
 * tiles. The main-menu bomb spawners are stopped when play begins and restarted on returning home.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Start, so other scripts that read GameManager.instance before this Start runs get
	/// null.
	/// </summary>
	public static GameManager instance = null;
	public GameObject LSPrevButton,LSNextButton, LSPartOne, LSPartTwo;
	public tk2dUIToggleButton soundButton;
    public tk2dTextMesh txtTotalScore,txtBombBonus, txtKilled, txtFailKilled;
    public  GameObject mainScreen, levelSelectionScene, completeScene, failScene, gamePlayData, instructionScene;
	public GameObject conformationPanel;





    public GameObject canonToHide;

    GameObject tank1Background, tank2Background;
    GameObject heli1, heli2;

    public tk2dUIItem nextButton, menuButton;
    /// <summary>
    /// Captured in Start so displayLevelComplete can undo the centred level-24 layout on later
    /// levels.
    /// </summary>
    Vector3 menuButtonPosition, menuButtonScale;


    /// <summary>
    /// Stays null until Play is clicked, and onHomeButtonClicked checks it before restarting both
    /// spawners.
    /// </summary>
    instantiateRandomBomb toCancelInstantiationgRandomBombs;

    instantiateRandomBomb1 toCancelInstantiationgRandomBombs1;


	// Use this for initialization
	void Start () {

        // Loads an interstitial up front so the first showAD call has one ready.
        AdmobAd.Instance().LoadInterstitialAd();

        instance = this;
        mainScreen.SetActive(true);
        SoundManager.instance.playmainMenuBGSound();
        tank1Background = GameObject.Find("MainMenuAnimations/TankAnimation1");
        tank2Background = GameObject.Find("MainMenuAnimations/TankAnimation2");
        heli1 = GameObject.Find("MainMenuAnimations/ChopperAnimation1");
        heli2 = GameObject.Find("MainMenuAnimations/ChopperAnimation2");

        tank1Background.SetActive(true);
        tank2Background.SetActive(true);
        menuButtonPosition = menuButton.transform.localPosition;
        menuButtonScale = menuButton.transform.localScale;
    }

    public void facebookLink()
    {
        Application.OpenURL("https://www.facebook.com/northwindplay?fref=ts");
    }

    void showAD()
    {
        // After one is shown, the next interstitial is loaded right away for the following level
        // failure.
        AdmobAd.Instance().ShowInterstitialAd();
        AdmobAd.Instance().LoadInterstitialAd();
    }

    /// <summary>
    /// Hides the background tanks during gameplay.
    /// </summary>
    public void hideBackgroundTanks()
    {
        tank1Background.SetActive(false);
        tank2Background.SetActive(false);
    }




    // Update is called once per frame
    void Update()
    {

        // Escape acts on the first active screen in this order: the main menu asks to quit, level
        // selection or instructions go home, gameplay goes back to level selection, and the
        // complete or fail screen goes to the level menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mainScreen.activeSelf)
            {
                showConformationwindow();

            }
            else if (levelSelectionScene.activeSelf || instructionScene.activeSelf)
            {

                onHomeButtonClicked();
            }
            else if (gamePlayData.activeSelf)
            {
                onBackButtonClicked();
            }
            else if (completeScene.activeSelf || failScene.activeSelf)
            {
                OnLevelMenuButtonClicked();
            }
        }
    }


    public void showConformationwindow()
    {
        conformationPanel.SetActive(true);
    }

    public void hideConformationWindow()
    {
        conformationPanel.SetActive(false);
    }

    public void OnOkButtonClicked()
    {
        Application.Quit();
    }

    //button click functions


    public void onPlayButtonClicked()
    {

        SoundManager.instance.playButtonClickedSound();
        mainScreen.SetActive(false);
        levelSelectionScene.SetActive(true);
        toCancelInstantiationgRandomBombs = FindObjectOfType(typeof(instantiateRandomBomb)) as instantiateRandomBomb;
        // Stops the main-menu random bombs so none fall during level selection or play.
        toCancelInstantiationgRandomBombs.cancelInstantiating();

        toCancelInstantiationgRandomBombs1 = FindObjectOfType(typeof(instantiateRandomBomb1)) as instantiateRandomBomb1;
        toCancelInstantiationgRandomBombs1.cancelInstantiating();

        // GameObject.Find returns one match, so only a single leftover bomb clone is removed per
        // call.
        if (GameObject.Find("bomb(Clone)"))
        {
            Destroy(GameObject.Find("bomb(Clone)"));
        }
        canonToHide.SetActive(false);
    }

    public void onInstructionsButtonClicked()
    {

        SoundManager.instance.playButtonClickedSound();
        mainScreen.SetActive(false);
        instructionScene.SetActive(true);


    }
    public void onHomeButtonClicked()
    {

        canonToHide.SetActive(true);
        SoundManager.instance.playButtonClickedSound();
        mainScreen.SetActive(true);
        levelSelectionScene.SetActive(false);
        instructionScene.SetActive(false);
        if (toCancelInstantiationgRandomBombs != null)
        {
            // Restarts the menu spawners by calling their Start methods directly.
            toCancelInstantiationgRandomBombs.Start();
            toCancelInstantiationgRandomBombs1.Start();
        }

    }

    public void onBackButtonClicked()
    {
        tank1Background.SetActive(true);
        tank2Background.SetActive(true);
        SoundManager.instance.playButtonClickedSound();
        SoundManager.instance.playmainMenuBGSound();
        gamePlayData.SetActive(false);
        // The shooter is reset and the loaded level instance destroyed before level selection is
        // shown again.
        Shooter.instance.RestartLevel();
        LevelSelection.instance.destrotLevel(LevelSelection.instance.selectedLevel);
        levelSelectionScene.SetActive(true);
    }

    public void OnGamePlayRestartButtonClicked()
    {

        SoundManager.instance.playButtonClickedSound();
        SoundManager.instance.playGameBGSound();
        gamePlayData.SetActive(false);
        // Turning gameplay off and back on makes Unity run OnDisable and OnEnable on its active
        // components; then the current level is destroyed and instantiated afresh.
        gamePlayData.SetActive(true);
        completeScene.SetActive(false);
        if (failScene != null)
        {
            failScene.SetActive(false);
        }
        if (GameObject.Find("bomb(Clone)"))
        {
            Destroy(GameObject.Find("bomb(Clone)"));
        }
        Shooter.instance.RestartLevel();
        LevelSelection.instance.destrotLevel(LevelSelection.instance.selectedLevel);
        LevelSelection.instance.loadLevel(LevelSelection.instance.selectedLevel);
    }

    public void displayLevelComplete()
    {

        SoundManager.instance.playCompleteSound();

        // Every remaining bomb is worth 1000: with score 300 and 2 bombs left this shows 2 X 1000,
        // a total of 2300, and 300 / 100 = 3 kills.
        txtBombBonus.text = string.Empty + ScoreManager.instance.totalBombs + " X 1000";

        txtTotalScore.text = string.Empty + (ScoreManager.instance.score + ScoreManager.instance.totalBombs * 1000);

        txtKilled.text = string.Empty + ScoreManager.instance.score / 100;

        // The level instance is removed here, so OnLevelNextButtonClicked and
        // OnLevelRestartButtonClicked can load a level without destroying one first.
        LevelSelection.instance.destrotLevel(LevelSelection.instance.selectedLevel);
        gamePlayData.SetActive(false);
        completeScene.SetActive(true);

        // Level 24 is the last, so there is no next button and the menu button is centred and
        // enlarged; any other level puts them back as they were.
        if (LevelSelection.instance.selectedLevel == 24)
        {
            nextButton.gameObject.SetActive(false);
            menuButton.transform.localPosition = new Vector3(-0.23f, -3.5f, 0);
            menuButton.transform.localScale = new Vector3(1.2f, 1.2f, 0);
        }
        else
        {
            nextButton.gameObject.SetActive(true);
            menuButton.transform.localPosition = menuButtonPosition;
            menuButton.transform.localScale = menuButtonScale;
        }

    }

    public void displayLevelFail()
    {

        txtFailKilled.text = string.Empty + ScoreManager.instance.score / 100;
        SoundManager.instance.playLevelFailBGSound();
        LevelSelection.instance.destrotLevel(LevelSelection.instance.selectedLevel);
        gamePlayData.SetActive(false);
        failScene.SetActive(true);
        if (LevelSelection.instance.selectedLevel == 24)
        {
            nextButton.gameObject.SetActive(false);
            menuButton.transform.localPosition = new Vector3(-0.23f, -3.5f, 0);
            menuButton.transform.localScale = new Vector3(1.2f, 1.2f, 0);
        }
        // Each level failure shows an interstitial through showAD.
        Invoke("showAD", 0);
    }

    //level selection

    public void onLevelSelectionNextButtonClicked()
    {
        // Level tiles are split over two pages; the next and previous buttons swap which page and
        // which button is shown.
        SoundManager.instance.playButtonClickedSound();
        LSNextButton.SetActive(false);
        LSPrevButton.SetActive(true);

        LSPartOne.SetActive(false);
        LSPartTwo.SetActive(true);

    }

    public void onLevelSelectionPreviousButtonClicked()
    {
        SoundManager.instance.playButtonClickedSound();
        LSNextButton.SetActive(true);
        LSPrevButton.SetActive(false);

        LSPartOne.SetActive(true);
        LSPartTwo.SetActive(false);

    }

    //complete and fail screen functions functions
    public void OnLevelNextButtonClicked()
    {
        SoundManager.instance.playButtonClickedSound();
        // On level 24 only the click sound plays; otherwise selectedLevel advances and is recorded
        // as unlocked before loading, so finishing level 5 loads level 6 and stores 6 unless the
        // saved value is higher.
        if (LevelSelection.instance.selectedLevel != 24)
        {


            SoundManager.instance.playGameBGSound();
            LevelSelection.instance.selectedLevel++;

            completeScene.SetActive(false);
            failScene.SetActive(false);
            gamePlayData.SetActive(true);
            setLevelUnlocked();
            LevelSelection.instance.loadLevel(LevelSelection.instance.selectedLevel);
        }

    }

    public void OnLevelMenuButtonClicked()
    {

        tank1Background.SetActive(true);
        tank2Background.SetActive(true);
        SoundManager.instance.isRestart = true;
        SoundManager.instance.playButtonClickedSound();
        SoundManager.instance.playmainMenuBGSound();

        // Runs from both the complete and fail screens, since Escape routes both here, and each
        // time advances selectedLevel and records it through setLevelUnlocked.
        LevelSelection.instance.selectedLevel++;
        setLevelUnlocked();
        completeScene.SetActive(false);
        failScene.SetActive(false);
        levelSelectionScene.SetActive(true);
    }

    public void OnLevelRestartButtonClicked()
    {

        SoundManager.instance.isRestart = true;
        SoundManager.instance.playButtonClickedSound();
        SoundManager.instance.playGameBGSound();


        completeScene.SetActive(false);
        failScene.SetActive(false);
        gamePlayData.SetActive(true);
        LevelSelection.instance.loadLevel(LevelSelection.instance.selectedLevel);

    }

    void setLevelUnlocked()
    {
        // Only raises the stored value and never past 24: with 7 saved, selecting 6 leaves 7, and
        // selecting 25 stores nothing. PlayerPrefs.GetInt gives 0 for a missing key, so a first
        // call stores any level up to 24.
        if (PlayerPrefs.GetInt("LEVEL_PLAYED") <= LevelSelection.instance.selectedLevel && LevelSelection.instance.selectedLevel <= 24)
        {

            PlayerPrefs.SetInt("LEVEL_PLAYED", LevelSelection.instance.selectedLevel);

        }
    }

    public void OnSoundButtonClicked()
    {

        // Passes the toggle's on state straight to SoundManager.
        SoundManager.instance.SetSound(soundButton.IsOn);
    }

}
