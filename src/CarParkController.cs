/*
 * Sends "CollisioCount" to GameManager when the car hits an object tagged "hurrdle", at most once
 * per 2.5 seconds; GameManager also reads carName from the car prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarParkController : MonoBehaviour
{
    GameManager gm;
    public bool isDetectCollision = true;

    public string carName;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();


    }

    public void OnCollisionEnter(Collision collision)
    {
        
        if(collision.gameObject.tag == "hurrdle" && isDetectCollision)
        {
            
            // The coroutine clears isDetectCollision right away, so further contacts within 2.5 s
            // add nothing and one crash counts once.
            StartCoroutine(disableCollision());
            gm.SendMessage("CollisioCount");
        }
    }

    IEnumerator disableCollision()
    {
        
        isDetectCollision = false;
        yield return new WaitForSeconds(2.5f);
        isDetectCollision = true;

    }

}
