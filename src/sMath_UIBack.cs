/*
 * Returns to the selection scene on Escape or a BackScene call, playing click5 and loading
 * sMath_Select once it ends.
 */
using UnityEngine;
using System.Collections;

public class sMath_UIBack : MonoBehaviour {
    /// <summary>
    /// One-shot guard; with the shared b_buttonBackState flag it stops a second trigger from
    /// starting another Back coroutine.
    /// </summary>
    bool bj = true;
	void Update () {
        if(bj&&sMath_GameManager.getInstance().ephemeralData.b_buttonBackState&&Input.GetKeyDown(KeyCode.Escape))
        {
            bj = false;
            sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
            StartCoroutine(Back());
        }
	}

    public void BackScene()
    {
        if (bj && sMath_GameManager.getInstance().ephemeralData.b_buttonBackState)
        {
            bj = false;
            sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
            StartCoroutine(Back());
        }
    }

    IEnumerator Back()
    {
        sMath_AudioManager.playSoundMusic("click5");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["click5"].length);
        sMath_GameManager.getInstance().LoadScene("sMath_Select");
    }
}
