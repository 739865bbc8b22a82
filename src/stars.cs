/*
 * Serializable holders: three star images with a rating label, and per-level flags with best-time
 * text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class starsClass
{
    public Image first, second, third;
    public Text rating;
}

[System.Serializable]
public class GameLevelData
{
    public bool isExtraTime;
    public bool isTaskAchieved;
    public string bestTime;
}
