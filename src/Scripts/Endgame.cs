/*
 * Logs a message each time another collider enters this object's trigger.
 */
using UnityEngine;

public class Endgame : MonoBehaviour
{
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("End Game");
    }
}
