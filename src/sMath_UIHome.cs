/*
 * Goes home on Escape or the home button: plays this object's AudioSource clip, waits its length,
 * then loads sMath_Home.
 */
using UnityEngine;
using System.Collections;

public class sMath_UIHome : MonoBehaviour {
    public bool b_click = true;
    void Update()
    {
        if (b_click&&Input.GetKeyDown(KeyCode.Escape))
        {
            b_click = false;
            // Clearing the shared b_input flag stops sMath_Select from handling clicks during the
            // exit; b_click blocks a second trigger.
            sMath_GameManager.getInstance().ephemeralData.b_input = false;
            StartCoroutine(ToNextScene());
        }
    }
    public void ButtonHome()
    {
        if(b_click)
        {
            b_click = false;
            sMath_GameManager.getInstance().ephemeralData.b_input = false;
            StartCoroutine(ToNextScene());
        }
    }
    IEnumerator ToNextScene()
    {
        AudioSource cur_audio = GetComponent<AudioSource>();
        cur_audio.Play();
        yield return new WaitForSeconds(cur_audio.clip.length);
        sMath_GameManager.getInstance().LoadScene("sMath_Home");
    }
}
