/*
 * When any collider enters its trigger and the inventory holds this object's tag, the object rises
 * 2 units every 0.05 seconds for 100 steps and is then destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unlock : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {

        string key = gameObject.tag;
        Debug.Log(key);
        if (PlayerState.inventory.Contains(key))
        {
            StartCoroutine(fly());
        }
    }

    IEnumerator fly()
    {
        for(int i=0;i<100;i++)
        {
            transform.position += new Vector3(0,2,0);
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(gameObject);
    }
}
