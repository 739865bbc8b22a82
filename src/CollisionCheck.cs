/*
 * While the Player stays in this trigger it sets GameManager.colliding, which blocks
 * ParkCollision's progress, and tints parking red; leaving clears the flag and restores white.
 */
using UnityEngine;

public class CollisionCheck : MonoBehaviour
{
    public GameObject parking;
    void OnTriggerStay(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            GameManager.colliding = true;

            parking.GetComponent<Renderer>().material.color = new Color32(236, 16, 16, 125);
        }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            GameManager.colliding = false;

            parking.GetComponent<Renderer>().material.color = new Color32(255, 255, 255, 255);
        }

    }
}
