/*
 * Hides FirstLevel when one is assigned and shows SecondLevel.
 */
using UnityEngine;

public class NextLevelActivator : MonoBehaviour
{
    public GameObject SecondLevel;
    public GameObject FirstLevel;

    public void setActivateNextLevel()
    {
        if(FirstLevel)
        FirstLevel.SetActive(false);
        SecondLevel.SetActive(true);
    }
}
