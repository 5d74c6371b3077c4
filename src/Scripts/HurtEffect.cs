/*
 * Shows a RawImage briefly on request. Flash sets a static flag, and each frame Update checks it
 * and starts a coroutine that waits one second, enables the image, then hides it after 0.05
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HurtEffect : MonoBehaviour
{
    static RawImage image;
    static bool hurt;


    void Start()
    {
        image = GetComponent<RawImage>();
        hurt = false;
    }

    void Update()
    {
        if (hurt)
        {
            StartCoroutine(FlashCoroutine(0.05f));
            hurt = false;
        }
    }

    IEnumerator FlashCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(1);

        image.enabled = true;
        yield return new WaitForSeconds(waitTime);
        image.enabled = false;
    }

    public static void Flash()
    {
        hurt = true;
    }
}
