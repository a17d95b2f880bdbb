/*
 * Runs a scripted encounter in which the hero and a mummy trade fires, with the player picking the
 * answer box that holds more fires than the mummy made. Start launches Init, which leads into
 * HeroAnimation: an optional dialogue sequence, then the first round. Each round, MummyCreatFire
 * sets CurMummy_FiresNum and spawns that many fires. HeroCreatFire then shows two option boxes
 * whose active children are counted by GetHeroFireNum. Update turns a release on a box into
 * Attack, which compares the two counts, lowers MummyHp on a win and either starts the next round
 * or plays the mummy's death; the next Update then runs End and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DragonBones;

public class sMath_level113 : MonoBehaviour {
    /// <summary>
    /// Mummy health, starting at 5; only the winning branch of Attack lowers it, so five winning
    /// answers end the fight, and ShowBloodPanel divides it by 5 for the bar.
    /// </summary>
    private int MummyHp = 5;
    public GameObject Hero;
    public GameObject Mummy;
    public GameObject DontFight;
    public GameObject Fighting;
    public GameObject H_fireprefab;
    public GameObject M_fireprefab;
    public GameObject M_fireprefab1;
    public Transform game;
    public GameObject Selectkuang1;
    public GameObject Selectkuang2;
    /// <summary>
    /// Fire slots used by index: slots 0 and 1 receive M_fireprefab copies and slot 2 receives an
    /// M_fireprefab1 copy, so the array needs at least three entries, each holding its fire as
    /// child 0.
    /// </summary>
    public GameObject[] Mummy_FiresPos;
    public GameObject bloodPanle;
    /// <summary>
    /// Object hit by the press raycast, kept until the matching release so the release acts on the
    /// same object.
    /// </summary>
    GameObject cur_obj;
    /// <summary>
    /// Fire count for the current round, 1 to 3, written by MummyCreatFire and read by
    /// HeroCreatFire and Attack to pick slots and branches.
    /// </summary>
    private int CurMummy_FiresNum = 0;
    /// <summary>
    /// Gate for answer clicks: set only after a round's options are shown and cleared as soon as
    /// Attack starts, so a second click cannot start a parallel attack.
    /// </summary>
    private bool b_Fight = false;

    public GameObject clickparticle;
    public GameObject H_bruiseParticle;
    public GameObject FireDeleteparitlce;
    public GameObject airExplodeParticle;
    
    // Use this for initialization
    void Start()
    {
        
        // Background music and the intro sequence start together; Init later switches the music to
        // "PVE" through HeroAnimation.
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.3f));
        StartCoroutine(Init());
    }

    // Update is called once per frame
    void Update()
    {
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            // Attack ends the fight by setting b_input back to true with MummyHp at 0, so this
            // check fires on the next frame. End clears b_input before its first wait, which keeps
            // later frames from starting it again.
            if (MummyHp == 0)
            {
                sMath_GameManager.getInstance().PlayParticle(clickparticle);
                StartCoroutine(End());
            }

            // Pressing shrinks the hit object to 1.8 as feedback, and a miss plays the click
            // particle and sound instead. The answer itself is only handled on release.
            if (Input.GetMouseButtonDown(0))
            {
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
                if (cur_obj != null)
                {
                    cur_obj.transform.localScale = new Vector3(1.8f, 1.8f, 1);
                }
                else
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("click1", 1f);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    // Only objects named "kuang1" or "kuang2" count as answers, and only while
                    // b_Fight is set. Any other object just gets its scale restored.
                    if (b_Fight == true)
                    {
                        if (cur_obj.name == "kuang1" || cur_obj.name == "kuang2")
                        {
                            sMath_AudioManager.playSoundMusic("click3", 1f);
                            // The answer is the number of active children in the clicked box, for
                            // example 3 when three of its four fire icons are shown.
                            StartCoroutine(Attack(GetHeroFireNum(cur_obj)));
                        }
                    }
                    
                    // Restores the resting scale of 2 that the press reduced to 1.8, whether or
                    // not the release triggered an attack.
                    cur_obj.transform.localScale = new Vector3(2, 2, 1);
                }
                cur_obj = null;
            }

        }
    }

    //将Mummy头顶血条设置到合适的相对位置
    private void FixedUpdate()
    {
        // Set each physics step so the bar tracks the Mummy as its Animator moves it, staying 3
        // units above the Mummy with z forced to 0.
        bloodPanle.transform.position = new Vector3(Mummy.transform.position.x, Mummy.transform.position.y + 3.0f, 0);
    }

    IEnumerator Init()
    {
        
        // The mummy's armature sits on its first child, and its animation is stopped until
        // HeroAnimation plays clips on it.
        Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Stop();
        yield return new WaitForSeconds(1f);
        // When b_lastScene is set, the hero's entrance animation and the dialogue in HeroAnimation
        // are skipped and the fight starts sooner.
        if (!sMath_GameManager.getInstance().ephemeralData.b_lastScene)
        {
            Hero.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        }
        StartCoroutine(HeroAnimation());
    }

    IEnumerator End()
    {
        // Clearing b_input first stops Update from restarting End and ignores clicks while the win
        // sequence plays.
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        //按下返回按钮将停止运行大部分的协程。
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        Mummy.SetActive(false);
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk", -1);
        Hero.GetComponent<Animator>().SetTrigger("win");
        // Waits for the length of the hero's current Animator state, read in the same frame the
        // "win" trigger is set.
        yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        AdManager.Instance.LoadPopAd();
        // Waits on the scene change so nothing after it runs before the switch is under way.
        yield return StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.4", 0.5f));
    }

    IEnumerator HeroAnimation()
    {
        // The dialogue runs only on a first visit. Each line waits for its voice clip's length
        // from AudioClips, so every key used here must be present in that dictionary.
        if (!sMath_GameManager.getInstance().ephemeralData.b_lastScene)
        {
            UnityArmatureComponent HeroArmature = Hero.GetComponent<DragonBones.UnityArmatureComponent>();
            UnityArmatureComponent MummyArmature = Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
            HeroArmature.animation.Play("stand1", -1);
            // Waits one full pass of the clip just started, taken from the armature's last
            // animation state.
            yield return new WaitForSeconds(HeroArmature.animation.lastAnimationState.totalTime);
            HeroArmature.animation.Play("talk1", -1);
            sMath_AudioManager.playVoiceMusic("dogVoice9", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice9"].length);
            HeroArmature.animation.Play("stand1", -1);
            sMath_GameManager.getInstance().PlayParticle(airExplodeParticle, Mummy);
            Mummy.transform.localScale = new Vector3(2, 2, 1);
            // The mummy appears by scaling to 2 with a particle burst, then MummyJump moves it
            // into place before the dialogue continues.
            yield return StartCoroutine(MummyJump());
            HeroArmature.animation.Play("scared", 1);
            yield return new WaitForSeconds(HeroArmature.animation.lastAnimationState.totalTime);
            MummyArmature.animation.Play("talk", -1);
            sMath_AudioManager.playVoiceMusic("mummyVoice2", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["mummyVoice2"].length);
            MummyArmature.animation.Play("stand", -1);
            HeroArmature.animation.Play("talk1", -1);
            sMath_AudioManager.playVoiceMusic("dogVoice8", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice8"].length);
            HeroArmature.animation.Play("stand1", -1);
            MummyArmature.animation.Play("talk", -1);
            sMath_AudioManager.playVoiceMusic("mummyVoice1", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["mummyVoice1"].length);
            MummyArmature.animation.Play("stand", -1);
            HeroArmature.animation.Play("talk3", -1);
            sMath_AudioManager.playVoiceMusic("dogVoice10", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice10"].length);
            HeroArmature.animation.Play("stand1", -1);

            MummyArmature.animation.Play("fight", -1);
            sMath_AudioManager.playVoiceMusic("mummyVoice3", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["mummyVoice3"].length);
        }
        StartCoroutine(sMath_AudioManager.PlayBackMusic("PVE", 0.3f));
        // Without the dialogue, the mummy still needs its appearance effect and scale of 2, which
        // the first branch applied otherwise.
        if (sMath_GameManager.getInstance().ephemeralData.b_lastScene)
        {
            sMath_GameManager.getInstance().PlayParticle(airExplodeParticle, Mummy);
            Mummy.transform.localScale = new Vector3(2, 2, 1);
            yield return new WaitForSeconds(0.5f);
        }
        // Enables the Animators of the fight props and the Mummy and shows the health bar, which
        // FixedUpdate keeps above the Mummy.
        Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
        DontFight.GetComponent<Animator>().enabled = true;
        Fighting.GetComponent<Animator>().enabled = true;
        Mummy.GetComponent<Animator>().enabled = true;
        bloodPanle.SetActive(true);

        // Not awaited: the fires appear while the Fighting animation plays. CurMummy_FiresNum is
        // set before MummyCreatFire's first yield, so HeroCreatFire below reads this round's
        // count.
        StartCoroutine(MummyCreatFire());
        yield return new WaitForSeconds(Fighting.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        if (!sMath_GameManager.getInstance().ephemeralData.b_lastScene)
        {
            Hero.GetComponent<Animator>().SetTrigger("Exit");
            yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        }

        // The first round's options are shown only after the hero's exit animation when the
        // dialogue ran, and input and b_Fight are enabled only after the prompt voice ends.
        yield return StartCoroutine(HeroCreatFire());

        sMath_AudioManager.playVoiceMusic("dogVoice11", 1f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice11"].length);
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
        b_Fight = true;
    }

    IEnumerator MummyJump()
    {
        UnityArmatureComponent MummyArmature = Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
        MummyArmature.animation.Play("jump", 1);
        // Target is 0.5 left and 2 below the starting local position. At 10 units per second the
        // distance of about 2.06 takes roughly 0.21 seconds.
        Vector3 destPos = new Vector3(Mummy.transform.localPosition.x - 0.5f, Mummy.transform.localPosition.y - 2f, 0);
        // MoveTowards returns the target exactly once within one step of it, so the exact
        // comparison ends the loop.
        while (Mummy.transform.localPosition != destPos)
        {
            Mummy.transform.localPosition = Vector3.MoveTowards(Mummy.transform.localPosition, destPos, 10 * Time.deltaTime);
            yield return 0;
        }
        MummyArmature.animation.Play("stand", -1);
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator MummyCreatFire()
    {
        // The integer form of Random.Range excludes the upper bound, giving 1, 2 or 3 fires.
        CurMummy_FiresNum = UnityEngine.Random.Range(1, 4);
        if (CurMummy_FiresNum == 1) {
            GameObject cur_go = Instantiate(M_fireprefab1);
            // One fire uses slot 2 with M_fireprefab1. Attack relies on this by removing that
            // fire's Animator before launching it.
            cur_go.transform.SetParent(Mummy_FiresPos[2].transform);
            cur_go.transform.localPosition = Vector3.zero;
            
        }
        else if (CurMummy_FiresNum == 2) 
        {
            // Two fires fill slots 0 and 1 half a second apart. Three fires do the same and then
            // add the slot 2 fire with no delay.
            for(int i = 0; i < 2; i ++)
            {
                GameObject cur_go = Instantiate(M_fireprefab);
                cur_go.transform.SetParent(Mummy_FiresPos[i].transform);
                cur_go.transform.localPosition = Vector3.zero;
                
                yield return new WaitForSeconds(0.5f);
            }
        }
        else if (CurMummy_FiresNum == 3)
        {
            for(int i = 0; i < 2; i ++)
            {
                GameObject cur_go = Instantiate(M_fireprefab);
                cur_go.transform.SetParent(Mummy_FiresPos[i].transform);
                cur_go.transform.localPosition = Vector3.zero;
                
                yield return new WaitForSeconds(0.5f);
            }
            GameObject cur_go1 = Instantiate(M_fireprefab1);
            cur_go1.transform.SetParent(Mummy_FiresPos[2].transform);
            cur_go1.transform.localPosition = Vector3.zero;
        }
    }

    IEnumerator HeroCreatFire()
    {
        Debug.Log("生成选项框");
        // Hides the first four children of both boxes so only this round's answer shows; each box
        // needs at least four children.
        for (int i = 0; i < 4; i++)
        {
            Selectkuang1.transform.GetChild(i).gameObject.SetActive(false);
            Selectkuang2.transform.GetChild(i).gameObject.SetActive(false);
        }

        GameObject curleft1 = Selectkuang1.transform.GetChild(0).gameObject;
        GameObject curleft2 = Selectkuang1.transform.GetChild(1).gameObject;
        GameObject curleft3 = Selectkuang1.transform.GetChild(2).gameObject;
        GameObject curleft4 = Selectkuang1.transform.GetChild(3).gameObject;
        GameObject curright1 = Selectkuang2.transform.GetChild(0).gameObject;
        GameObject curright2 = Selectkuang2.transform.GetChild(1).gameObject;
        GameObject curright3 = Selectkuang2.transform.GetChild(2).gameObject;
        GameObject curright4 = Selectkuang2.transform.GetChild(3).gameObject;
        // Picks 0 or 1 to decide which box gets the larger count.
        int currand = UnityEngine.Random.Range(0, 2);
        // In every case one box holds more fires than the mummy: with 1 fire the boxes show 2 and
        // 1, with 2 fires 3 and 1, and with 3 fires 4 and 2, with sides swapped when currand is 1.
        if (CurMummy_FiresNum == 1)
        {
            if (currand == 0)
            {
                curleft2.SetActive(true);
                curleft3.SetActive(true);
                curright2.SetActive(true);
            }
            else
            {
                curleft2.SetActive(true);
                curright2.SetActive(true);
                curright3.SetActive(true);
            }
        }
        else if (CurMummy_FiresNum == 2)
        {
            if (currand == 0)
            {
                curleft1.SetActive(true);
                curleft2.SetActive(true);
                curleft3.SetActive(true);
                curright2.SetActive(true);
            }
            else
            {
                curleft2.SetActive(true);
                curright1.SetActive(true);
                curright2.SetActive(true);
                curright3.SetActive(true);
            }
        }
        else if (CurMummy_FiresNum == 3)
        {
            if (currand == 0)
            {
                curleft1.SetActive(true);
                curleft2.SetActive(true);
                curleft3.SetActive(true);
                curleft4.SetActive(true);
                curright2.SetActive(true);
                curright3.SetActive(true);
            }
            else
            {
                curright1.SetActive(true);
                curright2.SetActive(true);
                curright3.SetActive(true);
                curright4.SetActive(true);
                curleft2.SetActive(true);
                curleft3.SetActive(true);
            }
        }
        // The first round enables each box Animator, which plays its default state. Later rounds
        // find it already enabled and set the "show" trigger instead.
        if (!Selectkuang1.GetComponent<Animator>().enabled)
        {
            Selectkuang1.GetComponent<Animator>().enabled = true;
        }
        else
        {
            Selectkuang1.GetComponent<Animator>().SetTrigger("show");
        }
        if (!Selectkuang2.GetComponent<Animator>().enabled)
        {
            Selectkuang2.GetComponent<Animator>().enabled = true;
        }
        else
        {
            Selectkuang2.GetComponent<Animator>().SetTrigger("show");
        }

        // The one second wait lets the callers' yield hold until the boxes are shown, before
        // b_Fight lets answers in.
        yield return new WaitForSeconds(1.0f);
    }

    IEnumerator Attack(int H_fireN)
    {
        Debug.Log("Fighting!!!!");
        // Cleared before any wait so further releases are ignored for the rest of the attack.
        b_Fight = false;
        Selectkuang1.GetComponent<Animator>().SetTrigger("Exit");
        Selectkuang2.GetComponent<Animator>().SetTrigger("Exit");
        // Waits for the length of the second box's current state in the same frame its "Exit"
        // trigger is set.
        yield return new WaitForSeconds(Selectkuang2.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        // Three outcomes follow. More fires: each mummy fire is cancelled by a hero fire, one more
        // hero fire hits the mummy and MummyHp drops. Fewer: only H_fireN are cancelled and a
        // remaining mummy fire hits the hero. Equal: all cancel with no damage.
        if (H_fireN > CurMummy_FiresNum)
        {
            GameObject cur_go = null;
            if (CurMummy_FiresNum == 1) {
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                // The slot 2 fire has its Animator removed before ParabolicTo is called on it;
                // fires in slots 0 and 1 are launched without this step.
                DestroyImmediate(Mummy_FiresPos[2].transform.GetChild(0).GetComponent<Animator>(), true);
                Mummy_FiresPos[2].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                cur_go = Instantiate(H_fireprefab);
                yield return new WaitForSeconds(0.5f);
                sMath_GameManager.getInstance().PlayParticle(FireDeleteparitlce, cur_go);
                sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                Destroy(cur_go);
                Destroy(Mummy_FiresPos[2].transform.GetChild(0).gameObject);
                // Waits out the one-shot "fight2" clip before returning to the idle fight clip.
                yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
                

            } else if (CurMummy_FiresNum == 2)
            {
                for (int i = 0; i < CurMummy_FiresNum; i++)
                {
                    Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                    Mummy_FiresPos[i].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                    cur_go = Instantiate(H_fireprefab);
                    yield return new WaitForSeconds(0.5f);
                    sMath_GameManager.getInstance().PlayParticle(FireDeleteparitlce,cur_go);
                    sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                    Destroy(cur_go);
                    Destroy(Mummy_FiresPos[i].transform.GetChild(0).gameObject);
                    yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                    Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
                    
                    yield return new WaitForSeconds(0.5f);
                }
            }
            else if (CurMummy_FiresNum == 3)
            {
                // For three fires, slots 0 and 1 are cancelled as above; at i equal to 2 the slot
                // 2 fire first loses its Animator, as in the single fire case.
                for (int i = 0; i < CurMummy_FiresNum; i++)
                {
                        Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                        if (i == 2)
                        {
                            DestroyImmediate(Mummy_FiresPos[2].transform.GetChild(0).GetComponent<Animator>(), true);
                        }
                        Mummy_FiresPos[i].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                        cur_go = Instantiate(H_fireprefab);
                        yield return new WaitForSeconds(0.5f);
                        sMath_GameManager.getInstance().PlayParticle(FireDeleteparitlce, cur_go);
                        sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                        Destroy(cur_go);
                        Destroy(Mummy_FiresPos[i].transform.GetChild(0).gameObject);
                        yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                        Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
                    
                        yield return new WaitForSeconds(0.5f);
                    
                    
                    
                }
            }
            // After every mummy fire is cancelled, a further hero fire is shown for one second
            // before the mummy's "hit" clip and sounds play.
            cur_go = Instantiate(H_fireprefab);
            sMath_AudioManager.playSoundMusic("firemove", 1f);
            yield return new WaitForSeconds(1.0f);
            Destroy(cur_go);
            Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("hit", -1);
            sMath_AudioManager.playSoundMusic("fireing", 1f);
            sMath_AudioManager.playVoiceMusic("mummyVoice4", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["mummyVoice4"].length);
            Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
            // The bar is updated right after the decrement, for example to 0.8 after the first
            // hit.
            MummyHp--;
            ShowBloodPanel();
        }
        else if (H_fireN < CurMummy_FiresNum)
        {
            GameObject cur_go = null;
            // The smaller option is 1 only against 2 fires, and 2 only against 3, so these two
            // cases cover every losing answer; slot 0, or slots 0 and 1, are cancelled first.
            if (H_fireN == 1)
            {
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                Mummy_FiresPos[0].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                cur_go = Instantiate(H_fireprefab);
                yield return new WaitForSeconds(0.5f);
                sMath_GameManager.getInstance().PlayParticle(FireDeleteparitlce, cur_go);
                sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                Destroy(cur_go);
                Destroy(Mummy_FiresPos[0].transform.GetChild(0).gameObject);
                sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
            }
            else if (H_fireN == 2)
            {
                for (int i = 0; i < H_fireN; i++)
                {
                    {
                            Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                            Mummy_FiresPos[i].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                            cur_go = Instantiate(H_fireprefab);
                            yield return new WaitForSeconds(0.5f);
                            sMath_GameManager.getInstance().PlayParticle(FireDeleteparitlce, cur_go);
                            sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                            Destroy(cur_go);
                            Destroy(Mummy_FiresPos[i].transform.GetChild(0).gameObject);
                            yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                            Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
                        
                            yield return new WaitForSeconds(0.5f);
                        
                    }
                    
                    
                }
            }
            // The fire left over then flies at the hero: slot 1 when one was cancelled, slot 2
            // when two were.
            if (H_fireN == 1)
            {
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                Mummy_FiresPos[1].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                yield return new WaitForSeconds(1.0f);
                Destroy(Mummy_FiresPos[1].transform.GetChild(0).gameObject);
                H_bruiseParticle.GetComponent<ParticleSystem>().Play();
                sMath_AudioManager.playSoundMusic("fireing", 1f);
                // The first hit enables the game Animator so it plays its default state; later
                // hits set its "playing" trigger instead.
                if (!game.GetComponent<Animator>().enabled)
                {
                    game.GetComponent<Animator>().enabled = true;
                }
                else
                {
                    game.GetComponent<Animator>().SetTrigger("playing");

                }
                sMath_AudioManager.playVoiceMusic("dogDeath", 1f);
                yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
                
                

            }
            else if (H_fireN == 2)
            {        
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                // As in the other slot 2 launches, its Animator is removed before ParabolicTo is
                // called.
                DestroyImmediate(Mummy_FiresPos[2].transform.GetChild(0).GetComponent<Animator>(), true);
                Mummy_FiresPos[2].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                yield return new WaitForSeconds(1.0f);
                Destroy(Mummy_FiresPos[2].transform.GetChild(0).gameObject);
                H_bruiseParticle.GetComponent<ParticleSystem>().Play();
                sMath_AudioManager.playSoundMusic("fireing", 1f);
                if (!game.GetComponent<Animator>().enabled)
                {
                    game.GetComponent<Animator>().enabled = true;
                }
                else
                {
                    game.GetComponent<Animator>().SetTrigger("playing");

                }
                sMath_AudioManager.playVoiceMusic("dogDeath", 1f);
                yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
                
                
            }
        }
        else if (H_fireN == CurMummy_FiresNum)
        {
            GameObject cur_go = null;
            // Each hero fire cancels one mummy fire. A single fire sits in slot 2, and with three
            // the last loop pass also uses slot 2, so both cases take the Animator removal path.
            for (int i = 0; i < H_fireN; i++)
            {
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight2", 1);
                if (H_fireN == 1 || i == 2)
                {
                    DestroyImmediate(Mummy_FiresPos[2].transform.GetChild(0).GetComponent<Animator>(),true);
                    Mummy_FiresPos[2].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                }
                else
                {
                    Mummy_FiresPos[i].transform.GetChild(0).GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(2.3f, -7f), 1, -30);
                }
                cur_go = Instantiate(H_fireprefab);
                yield return new WaitForSeconds(0.5f);
                sMath_GameManager.getInstance().PlayParticle(FireDeleteparitlce, cur_go);
                sMath_AudioManager.playSoundMusic("DeleteFire", 1f);
                if (H_fireN == 1)
                {
                    Destroy(Mummy_FiresPos[2].transform.GetChild(0).gameObject);
                }
                else
                {
                    Destroy(Mummy_FiresPos[i].transform.GetChild(0).gameObject);
                }
                Destroy(cur_go);
                yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
                Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("fight_stand", -1);
            
                yield return new WaitForSeconds(0.5f);
                    
                
                
            }
        }
        // The round ends either with a new round, drawn and shown before b_Fight reopens answers,
        // or with the mummy's death.
        if (MummyHp != 0)
        {
            yield return StartCoroutine(MummyCreatFire());
            yield return StartCoroutine(HeroCreatFire());
            b_Fight = true;
        }
        else if (MummyHp == 0)
        {
            // Input stays off during the death sequence, and the health bar is hidden after the
            // "death" clip ends.
            sMath_GameManager.getInstance().ephemeralData.b_input = false;
            Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("death", 1);
            sMath_AudioManager.playSoundMusic("Explode", 1f);
            yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
            yield return null;
            bloodPanle.SetActive(false);
            Hero.GetComponent<Animator>().enabled = true;
            Hero.GetComponent<Animator>().SetTrigger("Show");
            // Waits one frame after setting the "Show" trigger so the Animator has applied it
            // before its state length is read.
            yield return null;
            yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand2", -1);
            yield return new WaitForSeconds(1.0f);
            b_Fight = false;
            // Turns input back on with MummyHp at 0 and b_Fight off, so the next Update runs End
            // instead of taking answer clicks.
            sMath_GameManager.getInstance().ephemeralData.b_input = true;
        }
        
    }

    void ShowBloodPanel()
    {   //按照生命值进行判断，对应血条长短。
        // Divides by 5.0f to get a float ratio: 3 health gives a fill of 0.6 and 0 gives an empty
        // bar.
        bloodPanle.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)(MummyHp/5.0f);
    }

    int GetHeroFireNum(GameObject cur_go)
    {
        int num = 0;
        // Counts only the first four children, which matches the four fire icons HeroCreatFire
        // toggles in each box.
        for(int i = 0; i < 4; i ++)
        {
            if (cur_go.transform.GetChild(i).gameObject.activeSelf)
            {
                num++;
            }
        }
        return num;
    }
}
