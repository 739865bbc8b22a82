/*
 * Parking-spot trigger that fills a progress image while the Player stays inside and
 * GameManager.colliding is false. When full it sends LevelCompletion to GameManager and shuts
 * itself off. The image is the second child of the object tagged "slider". Both children are
 * hidden and the fill is reset to 0 on exit or when the condition fails.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkCollision : MonoBehaviour
{
    public Image ParkSlider;
    /// <summary>
    /// Fill gained per second, so a full bar takes about 1 / 0.3 ≈ 3.3 seconds of uninterrupted
    /// parking.
    /// </summary>
    private float parktime = 0.3f;
    public GameObject Slider;

    public string LevelCompletion = "LevelCompleted";
    public GameManager gm;
    bool onetime = false;
    bool isMessageSent = false;
    public GameObject parkingPlace;
    // Start is called before the first frame update
    void Start()
    {

        gm = FindObjectOfType<GameManager>();

        Slider = GameObject.FindGameObjectWithTag("slider");
        ParkSlider = Slider.transform.GetChild(1).gameObject.GetComponent<Image>();

    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag.Equals("Player") && !GameManager.colliding)
        {
            Slider.SetActive(true);
            sliderChildActivate();
            ParkSlider.fillAmount += parktime * Time.deltaTime;
            // onetime keeps completion to the first frame the bar reaches full.
            if (ParkSlider.fillAmount >= 1 && !onetime)
            {
                onetime = true;

                if (!isMessageSent)
                {
                    // Turning the collider off stops further trigger callbacks from this spot.
                    GetComponent<Collider>().enabled = false;

                    if(parkingPlace)
                    {
                        parkingPlace.SetActive(false);
                    }
                  

                    sliderChildDeactivate();
                    isMessageSent = false;
                    // The message names a GameManager method; "firsLevelCompleted" moves to the
                    // next stage instead of finishing the level.
                    gm.SendMessage(LevelCompletion);
                    enabled = false;

                }
            }

        }
        else
        {
            // Any other collider staying inside, or a set colliding flag, also empties the bar.
            sliderChildDeactivate();
            ParkSlider.fillAmount = 0;
        }


    }

    void OnTriggerExit(Collider other)
    {
            sliderChildDeactivate();
            ParkSlider.fillAmount = 0;



    }

    void sliderChildActivate()
    {
        Slider.transform.GetChild(0).gameObject.SetActive(true);
        Slider.transform.GetChild(1).gameObject.SetActive(true);
    }

    // for deactivating child of slider on outer collison
    public void sliderChildDeactivate()
    {
        Slider.transform.GetChild(0).gameObject.SetActive(false);
        Slider.transform.GetChild(1).gameObject.SetActive(false);
    }
}
