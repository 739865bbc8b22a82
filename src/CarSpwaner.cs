using System.Collections.Generic;
using UnityEngine;

public class CarSpwaner : MonoBehaviour
{
    public List<RCC_CarControllerV3> carsList = new List<RCC_CarControllerV3>();
    public int selectedIndex;
    public Transform spwanPosition;
    // Start is called before the first frame update
    void Start()
    {
        // selectedIndex must be loaded before spawning. An index outside carsList throws here.
        loadVechicle();
        RCC.SpawnRCC(carsList[selectedIndex], spwanPosition.position, spwanPosition.rotation, true, true, true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void loadVechicle()
    {
        // Returns 0 when no car was ever selected, so the first list entry is the default.
        selectedIndex = PlayerPrefs.GetInt("selectedCar");
    }
   
}
