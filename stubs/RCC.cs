// Stand-in for Realistic Car Controller (RCC), a vehicle physics package: spawning a car and who
// controls it. No physics.
using UnityEngine;

public static class RCC
{
    public static RCC_CarControllerV3 SpawnRCC(RCC_CarControllerV3 vehiclePrefab, Vector3 position, Quaternion rotation, bool registerAsPlayerVehicle, bool isControllable, bool isEngineRunning)
    {
        RCC_CarControllerV3 car = Object.Instantiate(vehiclePrefab);
        car.transform.position = position;
        car.transform.rotation = rotation;
        car.canControl = isControllable;
        car.engineRunning = isEngineRunning;
        return car;
    }

    public static void SetMobileController(RCC_Settings.MobileController mobileController)
    {
        RCC_Settings.mobileController = mobileController;
    }
}

public class RCC_Settings
{
    public enum MobileController
    {
        TouchScreen,
        SteeringWheel
    }

    public static MobileController mobileController;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool engineRunning;

    // Sent by the driver's door animation once the driver is seated.
    public void setCanControl()
    {
        canControl = true;
    }
}
