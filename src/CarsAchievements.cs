/*
 * Serializable per-car achievement counter, matched by carName in GameManager.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class CarsAchievements
{
    public string carName;
    public int achievements;
}
