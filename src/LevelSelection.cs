/*
 * Shows the level-selection grid and starts levels. On enable it reads LEVEL_PLAYED from
 * PlayerPrefs, storing 1 on first run, and hides the lock icon of every level up to that value.
 * Each frame a mouse ray picks a tile tagged Level on button release, its name is parsed as the
 * level number, and that level's prefab is instantiated; destrotLevel removes the instance again.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
    public static LevelSelection instance;

    public GameObject[] lockedLevels;

    public Transform[] levels;
    public GameObject levelSelectionScene;
    public int level;
    public GameObject currentLoadedLevel;
    RaycastHit hit;
    int totalLevelPlayed = 0;

    public int selectedLevel = 0;

    GameManager varOfGameManager;

    RotateHeli resetItsAnimation;
    RotateHeli2 resetItsAnimation2;



    instantiateRandomBomb toCancelInstantiationgRandomBombs;

    instantiateRandomBomb1 toCancelInstantiationgRandomBombs1;


    void OnEnable()
    {
        instance = this;
        totalLevelPlayed = 0;

        setTotalUnlockedLevel();

        varOfGameManager = FindObjectOfType(typeof(GameManager)) as GameManager;




    }

    // Use this for initialization
    void Start()
    {

        resetItsAnimation = FindObjectOfType(typeof(RotateHeli)) as RotateHeli;
        resetItsAnimation2 = FindObjectOfType(typeof(RotateHeli2)) as RotateHeli2;


        toCancelInstantiationgRandomBombs = FindObjectOfType(typeof(instantiateRandomBomb)) as instantiateRandomBomb;
        toCancelInstantiationgRandomBombs1 = FindObjectOfType(typeof(instantiateRandomBomb1)) as instantiateRandomBomb1;

    }

    //set total unlocked levels
    void setTotalUnlockedLevel()
    {
        if (PlayerPrefs.HasKey("LEVEL_PLAYED"))
        {
            totalLevelPlayed = PlayerPrefs.GetInt("LEVEL_PLAYED");
        }
        else
        {

            PlayerPrefs.SetInt("LEVEL_PLAYED", 1);
            totalLevelPlayed = PlayerPrefs.GetInt("LEVEL_PLAYED");
        }

        unLockLevels();
    }

    // Update is called once per frame
    void Update()
    {
        DetectTouch();
    }

    //level selection

    void DetectTouch()
    {
        // This is the 3D physics raycast, so level tiles need 3D colliders.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (hit.transform.CompareTag("Level"))
                {
                    SoundManager.instance.playGameBGSound();


                    // Tile names must be plain numbers: a tile named 7 loads levels[6].
                    selectedLevel = int.Parse(hit.transform.name);
                    loadLevel(selectedLevel);
                    levelSelectionScene.SetActive(false);
                    SoundManager.instance.playButtonClickedSound();

                }
            }
        }
    }

    public void loadLevel(int levelNo)
    {
        if (GameObject.Find("bomb(Clone)"))
        {
            Destroy(GameObject.Find("bomb(Clone)"));
        }
        // level copies selectedLevel, not levelNo, and the level-20 check below reads it.
        level = selectedLevel;
        varOfGameManager.hideBackgroundTanks();
        GameManager.instance.gamePlayData.SetActive(true);

        currentLoadedLevel = (GameObject)Instantiate(levels[levelNo - 1].gameObject, Vector3.zero, Quaternion.identity);
        resetItsAnimation2.resetHeliAnimation();
        resetItsAnimation.resetHeliAnimation();


        // Level 20 overrides the shooter's enemy count to 2 after instantiation.
        if (level == 20)
        {
            Shooter.instance.totalEnemies = 2;
        }

    }

    public void destrotLevel(int levelNo)
    {
        // levelNo is not used; the single stored instance is destroyed.
        Destroy(currentLoadedLevel.gameObject);
    }

    public void unLockLevels()
    {
        // lockedLevels starts at level 2, since level 1 is always open: with 4 levels played,
        // indices 0 to 2 lose their lock child, unlocking levels 2 to 4.
        for (int i = 2; i <= totalLevelPlayed; i++)
        {
            lockedLevels[i - 2].transform.FindChild("lock").gameObject.SetActive(false);
        }
    }
}
