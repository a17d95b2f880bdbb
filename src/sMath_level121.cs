/*
 * Runs a scripted scene in which the hero walks in and trades voiced lines with the chief, and
 * then the chief reads five numbered lines from a dialogue panel, one line for each call of
 * ShowTalkKuang. CurNum counts the lines. b_TalkKuang is the handshake by which ShowTalkKuang asks
 * Update to start it again for the next line, so a new line starts only while input is enabled.
 * Tapping the chief replays the panel, the skip button jumps to its close, and once the close has
 * finished an empty tap loads the next scene. Taps act on mouse release, on the object the raycast
 * found at press.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DragonBones;

public class sMath_level121 : MonoBehaviour
{
    public GameObject Hero;
    public GameObject chief;
    public GameObject Mask;
    /// <summary>
    /// Index 0 answers taps on the object named grass1 and index 1 answers grass2; Init stops both
    /// so they hold still until tapped.
    /// </summary>
    public UnityArmatureComponent[] grass;
    /// <summary>
    /// lineNumPos and NumPos show the entries at index cur_num of lineNumSprite and NumSprite, so
    /// both arrays need at least entries 0 to 4.
    /// </summary>
    public SpriteRenderer lineNumPos;
    public SpriteRenderer NumPos;
    public Sprite[] lineNumSprite;
    public Sprite[] NumSprite;

    GameObject cur_obj;
    Vector3 H_secondPos;
    /// <summary>
    /// Index of the next panel line: 0 plays chiefVoice10 and 1 to 4 play chiefVoice11 to
    /// chiefVoice14; reaching 5 closes the panel.
    /// </summary>
    int CurNum = 0;
    /// <summary>
    /// Set by ShowTalkKuang when another line is due; Update clears it before starting the next
    /// call, so each request is honoured once.
    /// </summary>
    bool b_TalkKuang = false;
    /// <summary>
    /// True only after the panel has closed and the hero's reply has ended; an empty tap then
    /// leaves the scene.
    /// </summary>
    bool b_next = false;
    float H_speed = 2.0f;
    /// <summary>
    /// Marks a replay started from the chief; the replay's first panel call shows the skip button,
    /// fires the panel's show trigger, and clears it.
    /// </summary>
    bool b_Second = false;
    public GameObject Button_skip;
    public GameObject clickparticle;


    void Start()
    {
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk1", 0.3f));
        H_secondPos = new Vector3(-3.23f, -4.28f, 0);
        Button_skip.GetComponent<Button>().onClick.AddListener(Button_SkipClick);

        StartCoroutine(Init());
    }

    void Update()
    {
        // While b_input is false, no input is handled here, and a pending b_TalkKuang request is
        // not handled either.
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (b_TalkKuang == true)
            {
                b_TalkKuang = false;
                StartCoroutine(ShowTalkKuang(CurNum));
            }

            if (Input.GetMouseButtonDown(0))
            {
                // The object under the pointer is remembered at press and acted on at release;
                // cur_obj is cleared after every release.
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    if (cur_obj.name == "grass1")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ClickGrass1());
                    }
                    else if (cur_obj.name == "grass2")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ClickGrass2());
                    }
                    else if (cur_obj.name == "chief")
                    {
                        // The collider goes off so the chief can't be tapped again until the close
                        // re-enables it, and b_next is cleared so an empty tap can't leave the
                        // scene mid-replay.
                        b_Second = true;
                        b_next = false;
                        chief.GetComponent<BoxCollider2D>().enabled = false;
                        CurNum = 0;
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ChiefClick());
                    }
                }
                else
                {
                    if (b_next == true)
                    {
                        // Cleared at once so one tap starts the scene change only once.
                        b_next = false;
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        AdManager.Instance.LoadPopAd();
                        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.2", 0.5f));
                    }
                }
                cur_obj = null;
            }
        }
    }


    IEnumerator Init()
    {
        // Both grass animations stop, one frame passes, and input is enabled while the hero is
        // still walking to H_secondPos, so grass taps already work during the walk.
        grass[0].animation.Stop();
        grass[1].animation.Stop();
        yield return 0;
        sMath_GameManager.getInstance().ephemeralData.b_input = true;

        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_secondPos, H_speed, true));

        StartCoroutine(talkScene1());
    }

    //对白1
    IEnumerator talkScene1()
    {
        UnityArmatureComponent heroArmature = Hero.GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent chiefArmature = chief.GetComponent<UnityArmatureComponent>();


        // Each step waits for the length of the animation or voice clip just started, so the two
        // speakers take strict turns.
        heroArmature.animation.Play("stand1");
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime); ;
        heroArmature.animation.Play("talk1");

        sMath_AudioManager.playVoiceMusic("dogVoice1", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice1"].length);


        heroArmature.animation.Play("stand1");
        chiefArmature.animation.Play("talk_stand");

        sMath_AudioManager.playVoiceMusic("chiefVoice3", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice3"].length);


        chiefArmature.animation.Play("stand");
        heroArmature.animation.Play("talk1");

        sMath_AudioManager.playVoiceMusic("dogVoice4", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice4"].length);

        heroArmature.animation.Play("stand2");
        // talkScene2 runs as its own coroutine, and this one ends here.
        StartCoroutine(talkScene2());
    }

    //对白2
    IEnumerator talkScene2()
    {
        // The first entry enables the Mask animator, which starts its default state; later entries
        // come from a chief tap and replay it with the playing trigger. The wait uses the length
        // of whatever state is current at that moment.
        if(Mask.GetComponent<Animator>().enabled == false)
        {
            Mask.GetComponent<Animator>().enabled = true;
        }
        else
        {
            Mask.GetComponent<Animator>().SetTrigger("playing");
        }
        yield return new WaitForSeconds(Mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        yield return StartCoroutine(ShowTalkKuang(CurNum));

    }

    //对话框的进出
    IEnumerator ShowTalkKuang(int cur_num)
    {
        UnityArmatureComponent chiefArmature = chief.GetComponent<UnityArmatureComponent>();

        // Whether the panel animator on Mask's first child is enabled separates the very first
        // showing, which opens the panel by enabling it, from all later calls, which reuse it.
        if(Mask.transform.GetChild(0).GetComponent<Animator>().enabled == false)
        {
            // cur_num selects the sprites, while CurNum is what gets advanced; on the first call
            // both are 0, chiefVoice10 plays, and CurNum becomes 1.
            lineNumPos.sprite = lineNumSprite[cur_num];
            NumPos.sprite = NumSprite[cur_num];
            Mask.transform.GetChild(0).GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(Mask.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

            chiefArmature.animation.Play("talk_stand");
            sMath_AudioManager.playVoiceMusic("chiefVoice10", 1.0f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice10"].length);

            chiefArmature.animation.Play("stand");

            CurNum++;
            b_TalkKuang = true;
        }
        else if(Mask.transform.GetChild(0).GetComponent<Animator>().enabled == true)
        {
            if (CurNum <= 4)
            {
                lineNumPos.sprite = lineNumSprite[cur_num];
                NumPos.sprite = NumSprite[cur_num];
                if (b_Second)
                {
                    Button_skip.SetActive(true);
                    b_Second = false;
                    Mask.transform.GetChild(0).GetComponent<Animator>().SetTrigger("show");
                    yield return new WaitForSeconds(Mask.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
                }

                chiefArmature.animation.Play("talk_stand");
                // The voice name comes from CurNum: CurNum 3 gives cur_i 13, so chiefVoice13
                // plays.
                int cur_i = CurNum + 10;
                sMath_AudioManager.playVoiceMusic("chiefVoice" + cur_i, 1.0f);
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice" + cur_i].length);

                chiefArmature.animation.Play("stand");
                yield return new WaitForSeconds(1.0f);

                // After the line with CurNum 4, CurNum becomes 5, no further request is made, and
                // the close below runs in this same call.
                CurNum++;
                if(CurNum != 5)
                {
                    b_TalkKuang = true;
                }
                
            }
            if(CurNum == 5)
            {
                if(Button_skip.activeSelf)
                {
                    Button_skip.SetActive(false);
                }

                // The close runs in order: panel exit, chief collider back on, Mask exit, and then
                // the hero's reply dogVoice6.
                Mask.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Exit");
                yield return new WaitForSeconds(Mask.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

                chiefArmature.animation.Play("stand");

                chief.GetComponent<BoxCollider2D>().enabled = true;
                b_TalkKuang = false;
                Mask.GetComponent<Animator>().SetTrigger("Exit");
                yield return new WaitForSeconds(Mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

                chiefArmature.animation.Play("stand");
                Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");

                sMath_AudioManager.playVoiceMusic("dogVoice6", 1.0f);
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice6"].length);

                Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand2");

                // A tap on the chief during the close restarts CurNum at 0, and the replay's own
                // close sets b_next.
                b_next = CurNum == 5;
            }
        }

    }


    //点酋长执行的动作
    IEnumerator ChiefClick()
    {
        // Jump plays once, and after half its total time the chief switches to stand and the panel
        // restarts through talkScene2.
        chief.GetComponent<UnityArmatureComponent>().animation.Play("jump", 1);
        yield return new WaitForSeconds(chief.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime / 2);

        chief.GetComponent<UnityArmatureComponent>().animation.Play("stand");
        StartCoroutine(talkScene2());
    }

    //点草1执行的动作
    IEnumerator ClickGrass1()
    {
        // The click animation runs for its total time and is then stopped, so the grass returns to
        // rest after each tap.
        grass[0].animation.Play("grass1_click");
        yield return new WaitForSeconds(grass[0].animation.lastAnimationState.totalTime);

        grass[0].animation.Stop();
    }

    //点草2执行的动作
    IEnumerator ClickGrass2()
    {
        grass[1].animation.Play("grass2_click");
        yield return new WaitForSeconds(grass[1].animation.lastAnimationState.totalTime);

        grass[1].animation.Stop();
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine this component started, including the line in
    /// progress. CurNum is then forced to 5, so ShowTalkKuang runs only the close. The skip button
    /// appears only during a replay, when the panel animator is already enabled, so this call takes
    /// that branch.
    /// </summary>
    void Button_SkipClick()
    {
        StopAllCoroutines();
        CurNum = 5;
        StartCoroutine(ShowTalkKuang(CurNum - 1));
    }
}
