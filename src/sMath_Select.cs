/*
 * Runs the scene-selection screen: a press on a raycast object shrinks it and gives click
 * feedback, and the release acts on that same object, loading a level scene or making the dog
 * react. Clicks are handled only while the shared b_input flag is set, and isplaying keeps dog
 * reactions from overlapping.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class sMath_Select : MonoBehaviour {
    public GameObject BottomHalf;
    public GameObject dog;
    private UnityArmatureComponent dogarmature;
    private GameObject cur_obj;
    public GameObject clickparticle;
    public sMath_UIHome UIHome;
    /// <summary>
    /// Cleared while DogPlayAnimation runs, so further taps on the dog or the locked half are
    /// ignored until the dog is back to stand.
    /// </summary>
    private bool isplaying = true;
	// Use this for initialization
	void Start () {
        dogarmature = dog.GetComponent<UnityArmatureComponent>();
        // sMath_UIHome clears this shared flag when heading home, so it is set again on entering
        // this screen.
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk1", 0.3f));
    }
    void Update()
    {
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {

            if (Input.GetMouseButtonDown(0))
            {
               // The release acts on the object hit at press time, even if the pointer has moved
               // off it; a press that hits nothing makes the release do nothing.
               cur_obj = sMath_GameManager.getInstance().RayCast_obj();
                if(cur_obj != null)
                {
                    if(!cur_obj.name.Equals("dog4fen3")) {
                        // Pressed look: 0.8 scale, or 0.9 for the dog; the release restores 1.
                        cur_obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    }
                    else
                    {
                        cur_obj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                    }
                    sMath_AudioManager.playSoundMusic("click5",1f);
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                }
                
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if(cur_obj!=null)
                {
                    if (cur_obj.name.Equals("UpperHalf"))
                    {
                        // Clearing UIHome.b_click stops the home button or Escape from starting a
                        // second scene load.
                        UIHome.b_click = false;
                        sMath_GameManager.getInstance().LoadScene("sMath_Scene1.1.1");
                    }
                    else if (cur_obj.name.Equals("BottomHalf"))
                    {
                        // The lower half opens only when the persisted flag is set; otherwise the
                        // dog answers with an unhappy talk.
                        if(sMath_GameManager.getInstance().ephemeralData.permanentData.b_BottomHalf)
                        {
                            UIHome.b_click = false;
                            sMath_GameManager.getInstance().LoadScene("sMath_Scene1.2.1");
                        }
                        else
                        {
                            if (isplaying)
                            {
                                StartCoroutine(DogPlayAnimation("talk_unhappy", "dogVoice37"));
                            }
                        }
                    }
                    else if (cur_obj.name.Equals("dog4fen3"))
                    {
                        if (isplaying)
                        {
                            StartCoroutine(DogPlayAnimation("smile", "dogSmile"));
                        }
                    }
                    cur_obj.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                cur_obj = null;
            }
        }

    }

    /// <summary>
    /// Plays an animation, waits for the voice clip (or the animation's total time when no clip is
    /// given), then returns the dog to stand and re-enables reactions.
    /// </summary>
    IEnumerator DogPlayAnimation(string anima_name,string audio_name=null )
    {
        isplaying = false;
        dogarmature.animation.Play(anima_name);
        yield return 0;
        if (audio_name == null)
        {
            yield return new WaitForSeconds(dogarmature.animation.lastAnimationState.totalTime);
        }
        else
        {
            sMath_AudioManager.playVoiceMusic(audio_name);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips[audio_name].length);

            // The int overload excludes the maximum, so this picks 0, 1 or 2 and the extra talk
            // with dogVoice36 follows about one time in three.
            if(UnityEngine.Random.Range(0,3) == 0)
            {
                dogarmature.animation.Play("talk");
                sMath_AudioManager.playVoiceMusic("dogVoice36");
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice36"].length);
            }
        }
        dogarmature.animation.Play("stand");
        isplaying = true;
    }
}
