/*
 * Drives the DragonBones dog. Every three seconds, while it is interactable and not talking, it
 * plays run or stand at random. A click plays a random talk clip with the talk animation and opens
 * the extend panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Extend_FlyDog : MonoBehaviour
{
    const string standAnimation = "stand";
    const string runAnimation = "run";
    const string talkAnimation = "stand_talk";

    public DragonBones.UnityArmatureComponent dragonbone;

    public Extend extend;

    public AudioClip[] audioTalks;

    bool isTalking = false;
    bool isInteractable = false;
    public bool setInteractable {
        get
        {
            return isInteractable;
        }
        set
        {
            isInteractable = value;
        }
    }

    string[] animations;
    void Start()
    {
        animations = new string[] { runAnimation, standAnimation };
        // The first call comes after three seconds and then repeats every three seconds; the
        // method is found by its name string.
        InvokeRepeating("RandomIdle", 3, 3);
    }

    public void Stand()
    {
        dragonbone.animation.Play(standAnimation);
    }
    public void Run()
    {
        dragonbone.animation.Play(runAnimation);
    }

    public void Talk(AudioClip audioTalk)
    {
        StartCoroutine(_Talk(audioTalk));
    }
    IEnumerator _Talk(AudioClip audioTalk)
    {
        isTalking = true;
        AudioPlayer.GetInstance().PlayAudio(this, audioTalk);
        dragonbone.animation.Play(talkAnimation);
        // Waits for the clip's length so the talk animation ends with the audio, then returns to
        // standing and allows idle changes again.
        yield return new WaitForSeconds(audioTalk.length);
        dragonbone.animation.Play(standAnimation);
        isTalking = false;
    }

    void OnMouseDown()
    {
        if (!isInteractable)
        {
            return;
        }
        if (!isTalking)
        {
            // Random.Range with ints excludes the upper bound, so every clip index can be picked;
            // audioTalks must not be empty.
            Talk(audioTalks[Random.Range(0, audioTalks.Length)]);
        }
        extend.ShowExtend();
    }

    void RandomIdle()
    {
        if (!isTalking && isInteractable)
        {
            dragonbone.animation.Play(animations[Random.Range(0, animations.Length)]);
        }
    }
}
