/*
 * Quits on a double press of Escape. The first press shows a tip that fades out over timeDelay
 * seconds, and a second press before the fade ends quits. When the fade ends, the count is reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class sMath_GameQuit : MonoBehaviour
{
    public Image imageTip;
    int clickTime = 0;
    float timer = 0;
    public float timeDelay = 1;
    IEnumerator StartTimer()
    {
        Color color = imageTip.color;
        color.a = 1;
        imageTip.color = color;
        while (timer < timeDelay)
        {
            timer += Time.deltaTime;
            // Alpha falls linearly; with timeDelay 1 it is 0.5 after half a second.
            color.a = (1 - (timer / timeDelay));
            imageTip.color = color;
            yield return null;
        }
        color.a = 0;
        imageTip.color = color;
        clickTime = 0;
        timer = 0;
    }

    void FocusOnEscape()
    {
        if (clickTime < 2)
        {
            StartCoroutine(StartTimer());
        }
        else
        {
            Debug.Log("Application Quit");
            Application.Quit();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            clickTime++;
            FocusOnEscape();
        }
    }
}
