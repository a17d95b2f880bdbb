/*
 * Runs one scene step: after an intro where the hero walks in and talks, the player taps the
 * pyramid to open a door and move on to the next scene, while taps on the tree or grass only play
 * a reaction. Start launches Init, which turns input on and then runs HeroAnimation. HeroAnimation
 * sets b_click, and Update checks that flag before it reacts to pyramid taps. OpentheDoor clears
 * b_next, waits on the door and hero animations, loads a pop-up ad and changes scene. A tap means
 * the object hit on mouse down, which is acted on at mouse up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class sMath_level122 : MonoBehaviour
{
    public UnityArmatureComponent grass;
    public UnityArmatureComponent tree;

    public GameObject Hero;
    public GameObject OpenDoor;

    public GameObject HandPoint;

    private GameObject cur_obj;

    /// <summary>
    /// b_click blocks pyramid taps until the hero finishes talking, and b_next is cleared by
    /// OpentheDoor so a second tap cannot start it again.
    /// </summary>
    bool b_click = false,b_next = true;

    public GameObject clickparticle;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Init());
    }

    // Update is called once per frame
    void Update()
    {
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The object under the pointer at press is kept until release, and cur_obj is
                // reset to null after every release.
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
				{
                    Debug.Log(cur_obj.name);
                    if (cur_obj.name == "tree")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1f);
                        StartCoroutine(ClickGrassAndTree("tree"));
                    }
                    else if (cur_obj.name == "grass")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1f);
                        StartCoroutine(ClickGrassAndTree("grass"));
                    }
                   
                    // Only objects whose parent is named "pyramid" count. Every such tap after
                    // b_click hides HandPoint and plays the feedback, but the door opens only
                    // once.
                    if (b_click &&cur_obj.transform.parent.name == "pyramid")
                    {
                        HandPoint.SetActive(false);
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        sMath_AudioManager.playSoundMusic("click1", 1f);
                        if (b_next)
                            StartCoroutine(OpentheDoor());
                    }
                    
                }
                cur_obj = null;
            }
        }
    }


    IEnumerator Init()
    {
        yield return new WaitForSeconds(1f);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk", -1);
        Hero.GetComponent<Animator>().enabled = true;
        // Waits for the length of the hero's current Animator state, so input stays off until the
        // walk-in ends.
        yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

        sMath_GameManager.getInstance().ephemeralData.b_input = true;
        StartCoroutine(HeroAnimation());
    }

    IEnumerator HeroAnimation()
    {
        var heroArmature = Hero.GetComponent<UnityArmatureComponent>();
        heroArmature.animation.Play("stand1", -1);
        // The totalTime of the last played state sets how long stand1 runs before talk2 starts.
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime);
        heroArmature.animation.Play("talk2", -1);
        sMath_AudioManager.playVoiceMusic("dogVoice23", 1f);
        // The talk lasts as long as the voice clip, and after it the hand hint appears.
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice23"].length);
        HandPoint.SetActive(true);
        heroArmature.animation.Play("stand2", -1);

        b_click = true;

    }

    IEnumerator OpentheDoor()
    {
        b_next = false;
        // Clears the shared back-button flag as soon as the door sequence begins.
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState =  false;

        OpenDoor.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(OpenDoor.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk", -1);
        Hero.GetComponent<Animator>().SetTrigger("playing");
        // Waits one frame after setting the trigger before logging the state length. The fixed
        // 4-second wait, not that length, decides when the scene changes.
        yield return 0;
        Debug.Log(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        yield return new WaitForSeconds(4f);
        AdManager.Instance.LoadPopAd();

        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.3",0.5f));
    }

    IEnumerator ClickGrassAndTree(string cur_name)
    {
        // Each branch plays the click animation, waits for its length, then plays the idle
        // animation and waits again. A new tap can start another run while one is still going.
        if (cur_name == "tree")
        {
            tree.animation.Play("tree_click", -1);
            yield return new WaitForSeconds(tree.animation.lastAnimationState.totalTime);
            tree.animation.Play("tree", -1);
            yield return new WaitForSeconds(tree.animation.lastAnimationState.totalTime);
        }
        else if (cur_name == "grass")
        {
            grass.animation.Play("grass_click", -1);
            yield return new WaitForSeconds(grass.animation.lastAnimationState.totalTime);
            grass.animation.Play("grass", -1);
            yield return new WaitForSeconds(grass.animation.lastAnimationState.totalTime);
        }
    }

}
