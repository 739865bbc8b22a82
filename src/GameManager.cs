/*
 * Runs one parking level. Start applies the audio and control settings, instantiates the
 * "Levels/Level-N" prefab from Resources and spawns the chosen car at that level's first child.
 * Update advances the timer. Hits reported by CarParkController fail the level at three, and
 * ParkCollision calls LevelCompleted or firsLevelCompleted by SendMessage. Completion stops the
 * timer, rates the time against DataSerlization's three target lists, and saves stars, level data,
 * car achievements, level progress and cash.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using DoozyUI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Static, so it outlives scene reloads; Start resets it.
    /// </summary>
    public static int collisionCount;

    public List<GameObject> starsList = new List<GameObject>();

    int selectedIndex;
    public List<RCC_CarControllerV3> carsList = new List<RCC_CarControllerV3>();
    /// <summary>
    /// Written by CollisionCheck and read by ParkCollision.
    /// </summary>
    public static bool colliding;

    public GameObject Levels;
    GameObject currentLevel;
    public GameObject LevelCompletion;
    GameObject secondLevelActivate;
    public GameObject rateusPopUp;
    Transform spwanPosition;
    public Text CurrentLevel;
    public Text collisionCountText;
    public Text timerText;
    public Text bestTimeLevelCompletion;
    public Text RatingText;
    public Text timer;
    public Slider levelCompletionSlider;

    /// <summary>
    /// Seconds within the current minute, kept fractional; the display truncates it.
    /// </summary>
    private float secondsCount;
    private int minuteCount;
    private int hourCount;
    public static bool isLevelInProgress;
    public string carName;
    public GameObject nextLevelBtn;
    public DataSerlization dataSerlization;
    void Start()
    {
        if(UIManager.isVolumeOn == false)
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }

        if(LevelManager.isSteeringControls)
        {
            RCC.SetMobileController(RCC_Settings.MobileController.SteeringWheel);
        }else
        {
            RCC.SetMobileController(RCC_Settings.MobileController.TouchScreen);
        }
        // The timer runs only while the level is in progress.
        isLevelInProgress = true;
        //current Level setting
        CurrentLevel.text = (LevelManager.currentLevel + 1).ToString();

        // These statics keep their values across restarts and next-level loads, so each run clears
        // them.
        colliding = false;
        collisionCount = 0;

        // Must run first: it sets selectedIndex and spwanPosition, which initVechicleSetting uses.
        initCurrentLevelSettings();
        initVechicleSetting();
    }

    // Update is called once per frame
    void Update()
    {
        if(isLevelInProgress)
        {
            UpdateTimerUI();
        }

        if (Input.GetKeyDown(KeyCode.P))
        {

            SecondsConverter(dataSerlization.GameBestTime[LevelManager.currentLevel]);
            SecondsConverter(dataSerlization.SeconBestTime[LevelManager.currentLevel]);
            SecondsConverter(dataSerlization.thirdBestTime[LevelManager.currentLevel]);
        }


    }

    public void UpdateTimerUI()
    {

        // At 60 or more, seconds reset to 0 and minutes rise. Hours rise only in a frame where the
        // seconds do not roll over. For 3 minutes and 7.4 s, timer shows "time  03:7".
        secondsCount += Time.deltaTime;
        timerText.text = hourCount + "h:" + minuteCount + "m:" + (int)secondsCount + "s";
        timer.text = "time  0" + minuteCount + ":" + (int)secondsCount;

        if (secondsCount >= 60)
        {
            minuteCount++;
            secondsCount = 0;
        }
        else if(minuteCount >= 60)
        {
            hourCount++;
            minuteCount = 0;
        }

    }

    public void mainmenuBtnHanlder()
    {
        // Restores timeScale, which pauseBtnHandler may have set to 0.
        SceneManager.LoadSceneAsync("Car Selection");
        Time.timeScale = 1;
    }

    public void resumeBtnHanlder()
    {
        Time.timeScale = 1;
    }

    public void pauseBtnHandler()
    {
        
       
        AdManager.instance.showad();
        // timeScale 0 freezes deltaTime, so the timer and physics stop until resumeBtnHanlder,
        // restartLevel or mainmenuBtnHanlder sets it back to 1.
        Time.timeScale = 0;
    }

    void onLevelFailed()
    {
        AdManager.instance.showad();
        DoozyUI.UIManager.ShowUiElement("GameOver", "CarParking");
    }
    

    /// <summary>
    /// Clears the park progress and switches the level's stages through the NextLevelActivator on
    /// the level's root object.
    /// </summary>
    public void firsLevelCompleted()
    {
        DoozyUI.UIElement.ShowUIElement("popup", "CarParking");

        colliding = false;
        levelCompletionSlider.value = 0;
        // ParkCollision fills child 1 of the "slider" object, so that is the progress to clear.
        GameObject.FindGameObjectWithTag("slider").transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        currentLevel.gameObject.GetComponent<NextLevelActivator>().setActivateNextLevel();

    }

    public void LevelCompleted()
    {

        // Zero-based indices, so the popup follows displayed levels 5, 10, 15 and 20.
        if(LevelManager.currentLevel ==4 || LevelManager.currentLevel == 9 || LevelManager.currentLevel == 14 ||LevelManager.currentLevel == 19)
        {
            rateusPopUp.SetActive(true);

        }
       
        // Index 19 is the last of the 20 slots in perLevelStarsList.
        if(LevelManager.currentLevel == 19)
        {
            nextLevelBtn.SetActive(false);
        }
        AdManager.instance.showad();
        
        print("level completed");
        bestTimeLevelCompletion.text = hourCount + ":" + minuteCount + ":" + (int)secondsCount + "";
        isLevelInProgress = false;
        DoozyUI.UIManager.ShowUiElement("LevelCompeltion", "CarParking");
        // Rating runs before levelDataSetting, so the isTaskAchieved and isExtraTime flags it sets
        // are in the data that gets written to file.
        ratingCalculation();
        levelDataSetting();
        // Saves the next level index; LevelPrefSave only raises the stored value, so replaying an
        // old level keeps progress.
        LevelPrefSave( LevelManager.currentLevel + 1);
        CashPrefSave();
    }
  
    void CashPrefSave()
    {
        print("comoleted");
        // Adds 100 for every completion, replays included.
        LevelManager.cash += 100;
        PlayerPrefs.SetInt("cashParking",LevelManager.cash);
    }
    private void levelDataSetting()
    {
        UIManager.levelData[LevelManager.currentLevel].bestTime = hourCount + ":" + minuteCount + ":" + (int)secondsCount + "";
        LevelDiscprtionDataSave();
    }

    void LevelDiscprtionDataSave()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any earlier file with the whole levelData array.
        FileStream file = File.Create(Application.persistentDataPath + "/LevelDiscprtionData.txt");
        bf.Serialize(file, UIManager.levelData);

        file.Close();
    }

    void ratingCalculation()
    {

        BestTime completionTime = new BestTime();
        completionTime.second = secondsCount;
        completionTime.mints = minuteCount;
        completionTime.hours = hourCount;

        // Lower is better; a time must be at or under a target to earn its stars.
        float completionSeconds = SecondsConverter(completionTime);
        float t1 = SecondsConverter(dataSerlization.GameBestTime[LevelManager.currentLevel]);
        float t2 = SecondsConverter(dataSerlization.SeconBestTime[LevelManager.currentLevel]);
        float t3 = SecondsConverter(dataSerlization.thirdBestTime[LevelManager.currentLevel]);



        // Example: targets 60, 90 and 120 s with a run of 75 s give 2 stars. Over 120 s no branch
        // runs, so no stars are shown or saved.
        if (completionSeconds <= t1)
        {
            starActivate(3);
            // Overwrites the stored count even when an earlier run earned more.
            LevelManager.perLevelStarsList[LevelManager.currentLevel] = 3;

            // A car achievement counts only while isTaskAchieved is false, so a repeated 3-star
            // run adds nothing.
            if(UIManager.levelData[LevelManager.currentLevel].isTaskAchieved == false)
            {
                UIManager.levelData[LevelManager.currentLevel].isExtraTime = false;
                UIManager.levelData[LevelManager.currentLevel].isTaskAchieved = true;
                carAchievementsSettings();
            }
            else
            {
                print("task was alread achieved of this level");
            }

           
            perLevelsStarsPrefSave();
        }
        else if (completionSeconds <= t2)
        {
            starActivate(2);
            LevelManager.perLevelStarsList[LevelManager.currentLevel] = 2;
            // Resetting isTaskAchieved lets a later 3-star run count an achievement again.
            UIManager.levelData[LevelManager.currentLevel].isExtraTime = true;
            UIManager.levelData[LevelManager.currentLevel].isTaskAchieved = false;
            perLevelsStarsPrefSave();
            print("it was two star completion time");

        }
        else if (completionSeconds <= t3)
        {
            starActivate(1);
            LevelManager.perLevelStarsList[LevelManager.currentLevel] = 1;
            UIManager.levelData[LevelManager.currentLevel].isExtraTime = true;
            UIManager.levelData[LevelManager.currentLevel].isTaskAchieved = false;
            perLevelsStarsPrefSave();
            print("it was one star completion time");
        }
    }

    void carAchievementsSettings()
    {


        // Only the first two entries of carAchievementData are compared with carName.
        if (UIManager.carAchievementData[0].carName == carName)
        {
            print(carName);

            UIManager.carAchievementData[0].achievements++;
        }
        if (UIManager.carAchievementData[1].carName == carName)
        {
            UIManager.carAchievementData[1].achievements++;
            print(carName);
        }
        carAchievementsSave();
       
    }

    void carAchievementsSave()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/CarAchievementData.txt");

        bf.Serialize(file, UIManager.carAchievementData);
        file.Close();
       
    }

    private void perLevelsStarsPrefSave()
    {
        // Comma-separated star counts, read back by LevelManager.perLevelsStarsPrefLoad.
        File.WriteAllText(Application.persistentDataPath + "/CarParkingPref.txt", string.Join(",", LevelManager.perLevelStarsList));
    }


    /// <summary>
    /// Only turns stars on; starsList starts at index 0, so 2 stars light the first two.
    /// </summary>
    void starActivate(int stars)
    {
        if (stars == 3)
        {
            starsList[0].SetActive(true);
            starsList[1].SetActive(true);
            starsList[2].SetActive(true);
            RatingText.text = "Rating c++";
        }
        else if (stars == 2)
        {
            starsList[0].SetActive(true);
            starsList[1].SetActive(true);
            RatingText.text = "Rating c+";
        }
        else if (stars == 1)
        {
            starsList[0].SetActive(true);
            RatingText.text = "Rating c";
        }
    }

    // conver hours, mints into seconds
    float SecondsConverter(BestTime t)
    {
        // Example: 1 h, 2 m and 3.5 s gives 3600 + 120 + 3.5 = 3723.5. The zero checks only skip
        // adding 0.
        float totaltime = 0;

        if (t.hours != 0)
            totaltime = totaltime + (t.hours * 60 * 60);
        if (t.mints != 0)
            totaltime = totaltime + (t.mints * 60);
         if (t.second != 0)
            totaltime = totaltime + t.second;

        return totaltime;

    }

    public void restartLevel()
    {
        // Reloading the scene runs Start again, which resets the counters and restarts the timer.
        SceneManager.LoadSceneAsync("HQ parking_fn");
        Time.timeScale = 1;
    }

    public void CollisioCount()
    {
        collisionCount++;
        collisionCountText.text = collisionCount.ToString();
        // The third counted hit fails the level.
        if(collisionCount >= 3)
        {
            onLevelFailed();
        }
    }

    private void initVechicleSetting()
    {
        RCC.SpawnRCC(carsList[selectedIndex], spwanPosition.transform.position, spwanPosition.transform.rotation, true, true, true);
        // carName comes from the car prefab's CarParkController and is matched in
        // carAchievementsSettings.
        carName = carsList[selectedIndex].GetComponent<CarParkController>().carName;

    }

    void initCurrentLevelSettings()
    {
        loadVechicle();

        // The prefab path uses the zero-based index, e.g. "Levels/Level-0".
        currentLevel = (GameObject)Resources.Load("Levels/Level-" + LevelManager.currentLevel);
        currentLevel = Instantiate(currentLevel);
        currentLevel.transform.parent = Levels.transform;
        // The level prefab's first child marks where the car spawns.
        spwanPosition = currentLevel.transform.GetChild(0);
    }
    public void LevelPrefSave(int value)
    {

        if (value > levelsPrefLoad())
        {
            PlayerPrefs.SetInt("currentLevel", value);

        }
    }

    public int levelsPrefLoad()
    {
        // GetInt returns 0 when the key is missing.
        return PlayerPrefs.GetInt("currentLevel");
    }

    public void loadVechicle()
    {       
        selectedIndex = PlayerPrefs.GetInt("selectedCar");      
    }

    public void nextLevel()
    {
        // The static index is raised before the reload, so the next Start loads the next prefab.
        LevelManager.currentLevel++;
        SceneManager.LoadSceneAsync("HQ parking_fn");


    }

    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.parkinggame");
    }
}
