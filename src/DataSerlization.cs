/*
 * Holds three per-level target-time lists set in the Inspector, which GameManager indexes by level
 * to award 3, 2 or 1 stars. It can also write one BestTime as JSON to GameData.txt under
 * persistentDataPath and read it back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DataSerlization : MonoBehaviour
{

    [SerializeField]
    public List<BestTime> GameBestTime = new List<BestTime>();
    public List<BestTime> SeconBestTime = new List<BestTime>();
    public List<BestTime> thirdBestTime = new List<BestTime>();

    void Start()
    {
        
    }

    public void saveGameData(BestTime gameData)
    {
        

        // The file is written only when it does not yet exist, so later saves leave the first one
        // in place.
        if (!File.Exists(Application.persistentDataPath + "/GameData.txt"))
        {
            print("created");
            File.WriteAllText(Application.persistentDataPath + "/GameData.txt", JsonUtility.ToJson(gameData));
        }
    }

    public void loadGameData()
    {
        BestTime data = new BestTime();

        if (File.Exists(Application.persistentDataPath + "/GameData.txt"))
        {
            data = JsonUtility.FromJson<BestTime>(File.ReadAllText(Application.persistentDataPath + "/GameData.txt"));
        }


    }
    // Update is called once per frame
    void Update()
    {
    }

    public void copyData()
    {
      
    }
}
