/*
 * A colour button passes its Image, and the static OnColorChange event hands that image's colour
 * to every subscriber, such as CarColorChanger.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarColorChangeController : MonoBehaviour
{
    public delegate void ColorChange(Color color);

    public static event ColorChange OnColorChange;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void colorBtnHandler(Image image)
    {
        if (this != null)
        {
            OnColorChange(image.color);
        }
    }

    public static Color color;
}
