/*
 * Holds static progress shared across scenes: level index, cash, control mode and stars for 20
 * levels. Awake loads currentLevel and cash from PlayerPrefs, writing 0 and 499 when the keys are
 * missing. It reads stars from the CarParkingPref.txt file that GameManager writes.
 */
using System.IO;
using UnityEngine;
public class LevelManager : MonoBehaviour
{
    public static int currentLevel = 0;
    public static int cash = 499;
    public static bool isSteeringControls = true;
    [SerializeField]
    public static int[] perLevelStarsList = new int[20];

    private void Awake()
    {
       
        LevelPrefLoad();      
        CashPrefLoad();
        perLevelsStarsPrefLoad();
    }

    void LevelPrefLoad()
    {
        if (!PlayerPrefs.HasKey("currentLevel"))
        {
            currentLevel = 0;
            PlayerPrefs.SetInt("currentLevel", currentLevel);
        }
        else
        {
            currentLevel = PlayerPrefs.GetInt("currentLevel");
        }
    }

    void CashPrefLoad()
    {
        if (!PlayerPrefs.HasKey("cashParking"))
        {
            cash = 499;
            PlayerPrefs.SetInt("cashParking", cash);
        }
        else
        {
            cash = PlayerPrefs.GetInt("cashParking");
        }
    }

    void LevelPrefSave()
    {
        PlayerPrefs.SetInt("currentLevel", currentLevel);
    }

    private void perLevelsStarsPrefLoad()
    {
        if (File.Exists(Application.persistentDataPath + "/CarParkingPref.txt"))
        {
            string[] values = File.ReadAllText(Application.persistentDataPath + "/CarParkingPref.txt").Split(',');
            // A shorter file leaves the remaining slots unchanged, and extra values are ignored.
            // An unparsable entry is skipped: "3,,2" leaves index 1 as it was.
            for (int i = 0; i < values.Length && i < perLevelStarsList.Length; i++)
            {
                int stars;
                if (int.TryParse(values[i], out stars))
                {
                    perLevelStarsList[i] = stars;
                }
            }

        }
        else
        {
            print("there was no file");
        }
    }
}
