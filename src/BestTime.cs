/*
 * Serializable hours, minutes and seconds that GameManager turns into total seconds.
 */
using UnityEngine;
[System.Serializable]
public class BestTime  {

    public float second;
    public float mints;
    public float hours;

}
