/*
 * Repaints the car: Start subscribes to CarColorChangeController.OnColorChange, and OnDestroy
 * unsubscribes so the static event keeps no handler of a destroyed object.
 */
using UnityEngine;

public class CarColorChanger : MonoBehaviour
{
    public Material[] mainBody;
    // Start is called before the first frame update
    void Start()
    {

        CarColorChangeController.OnColorChange += CarColorChangeController_OnColorChange;
    }

    private void CarColorChangeController_OnColorChange(Color color)
    {
        for (int i = 0; i < mainBody.Length; i++)
        {
            // Every object that uses one of these material assets changes colour with it.
            mainBody[i].SetColor("_Color", color);
        }
    }

    private void OnDestroy()
    {
        CarColorChangeController.OnColorChange -= CarColorChangeController_OnColorChange;
    }
}
