using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The "Car Selection" screen: shows one car at a time with its lock state, buys and picks cars, keeps
/// the settings, and loads the level and achievement data that GameManager saves.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static bool isVolumeOn = true;
    public static GameLevelData[] levelData;
    public static CarsAchievements[] carAchievementData;

    public List<CarLocking> carsList = new List<CarLocking>();
    public GameObject lockPanel;
    public GameObject playBtn;
    public GameObject noVideoPanel;
    public Text priceText;
    public Text cashText;
    public int videoReward = 100;
    int shownCar;

    void Awake()
    {
        // One entry per level and per car, made fresh until GameManager has saved them.
        levelData = (GameLevelData[])loadData("/LevelDiscprtionData.txt");
        if (levelData == null)
        {
            levelData = new GameLevelData[LevelManager.perLevelStarsList.Length];
            for (int i = 0; i < levelData.Length; i++)
            {
                levelData[i] = new GameLevelData();
            }
        }

        carAchievementData = (CarsAchievements[])loadData("/CarAchievementData.txt");
        if (carAchievementData == null)
        {
            carAchievementData = new CarsAchievements[carsList.Count];
            for (int i = 0; i < carAchievementData.Length; i++)
            {
                carAchievementData[i] = new CarsAchievements();
                carAchievementData[i].carName = carsList[i].carName;
            }
        }
    }

    void Start()
    {
        // LevelManager.Awake has loaded the cash by now.
        cashTextUpdate();
    }

    object loadData(string fileName)
    {
        if (!File.Exists(Application.persistentDataPath + fileName))
        {
            return null;
        }
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(Application.persistentDataPath + fileName, FileMode.Open);
        object data = bf.Deserialize(file);
        file.Close();
        return data;
    }

    void cashTextUpdate()
    {
        cashText.text = LevelManager.cash.ToString();
    }

    // Sent by the shown car's CarLocking.
    void carLocked_()
    {
        lockPanel.SetActive(true);
        priceText.text = carsList[shownCar].price.ToString();
        playBtn.SetActive(false);
    }

    void carUnlocked()
    {
        lockPanel.SetActive(false);
        playBtn.SetActive(true);
    }

    void disable()
    {
        lockPanel.SetActive(false);
        playBtn.SetActive(false);
    }

    // Sent by AdManager when a rewarded video was watched to its end.
    void handlerRewardedVideo()
    {
        LevelManager.cash += videoReward;
        PlayerPrefs.SetInt("cashParking", LevelManager.cash);
        cashTextUpdate();
    }

    void adNotAvailable()
    {
        noVideoPanel.SetActive(true);
    }

    public void nextBtnHandler()
    {
        showCar((shownCar + 1) % carsList.Count);
    }

    public void previousBtnHandler()
    {
        showCar((shownCar + carsList.Count - 1) % carsList.Count);
    }

    void showCar(int index)
    {
        // The shown car is hidden first, so the new car's OnEnable has the last word on the panels.
        carsList[shownCar].gameObject.SetActive(false);
        shownCar = index;
        carsList[shownCar].gameObject.SetActive(true);
    }

    public void buyBtnHandler()
    {
        CarLocking car = carsList[shownCar];
        if (LevelManager.cash >= car.price)
        {
            LevelManager.cash -= car.price;
            PlayerPrefs.SetInt("cashParking", LevelManager.cash);
            car.CarUnlcok();
            cashTextUpdate();
        }
    }

    public void playBtnHandler()
    {
        // GameManager spawns carsList[selectedCar] of its own list, kept in the same order.
        PlayerPrefs.SetInt("selectedCar", shownCar);
        SceneManager.LoadSceneAsync("HQ parking_fn");
    }

    public void volumeBtnHandler()
    {
        isVolumeOn = !isVolumeOn;
    }

    public void controlsBtnHandler()
    {
        LevelManager.isSteeringControls = !LevelManager.isSteeringControls;
    }
}
