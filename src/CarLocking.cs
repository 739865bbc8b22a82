using UnityEngine;


/// <summary>
/// isLocked is 1 for locked and 0 for unlocked. It is saved in PlayerPrefs under carName, so each
/// car needs a distinct carName.
/// </summary>
public class CarLocking : MonoBehaviour
{
    public int price;
    public int achievements;
    public int isLocked;
    public string carName;
    public UIManager uIManager;
    // Start is called before the first frame update
    void Awake()
    {
        uIManager = FindObjectOfType<UIManager>();
        carLockedPrefLoad();

        

    }

    void OnEnable()
    {
        
        // Runs on every activation, so the UI's lock state follows whichever car is shown.
        // uIManager is null when Awake found no UIManager.
        if (uIManager != null)
        {
            if (isLocked == 1)
            {
                print("car is locked" + gameObject.name);
                uIManager.SendMessage("carLocked_");
            }
            else
            {
                uIManager.SendMessage("carUnlocked");
                print("car is unlocked");
            }
        }
    }

    public void CarUnlcok()
    {
        isLocked = 0;
        PlayerPrefs.SetInt(carName,isLocked);
        uIManager.SendMessage("carUnlocked");
    }

    public void carLockedPrefLoad()
    {
        // On first run the inspector value is saved as the default; after that the saved value
        // replaces it.
        if(PlayerPrefs.HasKey(carName))
        {
            isLocked = PlayerPrefs.GetInt(carName, isLocked);
        }
        else
        {
            PlayerPrefs.SetInt(carName, isLocked);
        }
    }
    private void OnDisable()
    {
        // uIManager is null when Awake found no UIManager.
        if (uIManager != null)
        {
            uIManager.SendMessage("disable");
        }
    }
}
