/*
 * Runs one Unity level scene. After a one-second delay the hero's Animator intro plays, then input
 * is enabled and the hero's DragonBones armature plays standing and talking clips with a voice
 * line before a hand pointer appears. Each click is judged on mouse release against the object
 * picked on press: tree and grass play a click animation. Once the intro has ended, clicking any
 * child of an object named "pyramid" plays feedback and starts the door sequence, which ends by
 * loading the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class sMath_level112 : MonoBehaviour
{
    public UnityArmatureComponent grass, tree;
    public GameObject Hero, OpenDoor;
    public GameObject HandPoint;
    private GameObject cur_obj;
    /// <summary>
    /// b_click turns true only when HeroAnimation finishes, and b_next is cleared as soon as the
    /// door sequence starts, so that sequence runs at most once.
    /// </summary>
    private bool b_click = false, b_next = true;
    public GameObject clickparticle;
    // Start is called before the first frame update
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
                // The object under the pointer at press time is kept until release, when it is
                // acted on and cleared.
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();

            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    Debug.Log(cur_obj.name);
                    if (cur_obj.name == "tree")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1);
                        StartCoroutine(ClickGrassAndTree("tree"));
                    }
                    else if (cur_obj.name == "grass")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1);
                        StartCoroutine(ClickGrassAndTree("grass"));
                    }
                    // After the intro, feedback plays on every pyramid click, but only the first
                    // one opens the door.
                    if (b_click && cur_obj.transform.parent.name == "pyramid")
                    {
                        HandPoint.SetActive(false);
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        sMath_AudioManager.playSoundMusic("click1", 1);
                        if (b_next)
                        {
                            StartCoroutine(OpentheDoor());
                        }
                    }
                }
                cur_obj = null;

            }

        }
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(1);
        Hero.GetComponent<Animator>().enabled = true;
        // Waits the length of whichever state the Animator reports on this frame before accepting
        // input.
        yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
        StartCoroutine(HeroAnimation());
    }
    IEnumerator HeroAnimation()
    {
        UnityArmatureComponent heroArmature = Hero.GetComponent<UnityArmatureComponent>();
        heroArmature.animation.Play("stand1", -1);
        // totalTime of the clip just started is the wait, so each clip plays fully before the next
        // begins.
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime);
        heroArmature.animation.Play("talk3", -1);
        sMath_AudioManager.playVoiceMusic("dogVoice7", 1f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice7"].length);
        HandPoint.SetActive(true);
        heroArmature.animation.Play("talk4", -1);
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime);
        // Pyramid clicks are accepted only from here on, after talk4 has played through.
        b_click = true;
    }
    IEnumerator OpentheDoor()
    {
        b_next = false;
        // Turns off the back-button state flag for the rest of the scene transition.
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        OpenDoor.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(OpenDoor.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk", -1);
        Hero.GetComponent<Animator>().SetTrigger("playing");
        // Yields one frame so the trigger is processed before the state length is read. The fixed
        // four-second wait, not that length, sets the timing.
        yield return 0;
        Debug.Log(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        yield return new WaitForSeconds(4f);
        AdManager.Instance.LoadPopAd();
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.3", 0.5f));
    }
    
    /// <summary>
    /// Plays the clicked object's click clip, then its idle clip, each for its full totalTime. Any
    /// other name does nothing.
    /// </summary>
    IEnumerator ClickGrassAndTree(string cur_name)
    {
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
