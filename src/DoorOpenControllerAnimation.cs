/*
 * Rotates Door to open or closed angles with DOTween over 1.5 seconds. DeActivate hands control
 * back to the car, shows settingGirl and hides this object.
 */
using DG.Tweening;
using RayFire;
using UnityEngine;

public partial class DoorOpenControllerAnimation : MonoBehaviour
{
    public Transform Door;
    public GameObject settingGirl;
    public Vector3 doorOpenEndValue;
    public Vector3 doorCloseEndValue;
    public void enableAnimator()
    {
        GetComponent<Animator>().enabled = true;
    }

    public void CarOpen()
    {
        Door.transform.DOLocalRotate(doorOpenEndValue, 1.5f);
        print("door open");
    }
    public void CarClose()
    {
        Door.transform.DOLocalRotate(doorCloseEndValue, 1.5f);
        print("open close");
    }


    public void DeActivate()
    {
        // GetComponentInParent also checks this object itself, so the car controller must sit on
        // it or on an ancestor.
        gameObject.GetComponentInParent<RCC_CarControllerV3>().SendMessage("setCanControl");
        settingGirl.SetActive(true);
        this.gameObject.SetActive(false);
    }

}
