/*
 * Waits for the ad configuration to load, then enables the panel's animator when ads are opened
 * and cfg1_info.sh is above zero. The other methods play a close sound and toggle the Show flag,
 * or pass calls on to the dog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Extend : MonoBehaviour
{
    public Animator animator;
    public Extend_FlyDog dog;
    public AudioClip audioBtnClose;

    /// <summary>
    /// The hashes are computed once, so SetBool does not hash the parameter name again on every
    /// call.
    /// </summary>
    int showHash = Animator.StringToHash("Show");
    int enableHash = Animator.StringToHash("Enable");

    IEnumerator Start()
    {
        AdManager adManager = AdManager.Instance;
        while (!adManager.isConfigReady)
        {
            yield return null;
        }
        if (adManager.isAdOpened && adManager.cfg1_info.sh > 0)
        {
            animator.SetBool(enableHash, true);
        }
    }

    public void HideExtend()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioBtnClose);
        animator.SetBool(showHash, false);
    }
    public void ShowExtend()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioBtnClose);
        animator.SetBool(showHash, true);
    }

    public void SetDogInteractable()
    {
        dog.setInteractable = true;
    }
    public void DogTalk(AudioClip audioTalk)
    {
        dog.Talk(audioTalk);
    }
    public void DogStand()
    {
        dog.Stand();
    }
    public void DogRun()
    {
        dog.Run();
    }
}
