/*
 * Each time the object is enabled, this waits value seconds and then plays its DOTweenAnimation,
 * so each star can start at its own delay.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class animateStars : MonoBehaviour
{
    public float value;
    private void OnEnable()
    {
        StartCoroutine(Delay());
        
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(value);
        GetComponent<DOTweenAnimation>().DOPlay();
    }
}
