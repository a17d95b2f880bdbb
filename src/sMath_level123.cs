/*
 * Runs a bridge-repair puzzle. After the hero's intro, tapping the broken bridge plays an
 * animation and slides the selectable planks in, and the player then drags planks onto three
 * target slots in a fixed order. Update handles press and release, and LateUpdate moves the
 * pressed plank with the pointer. cur_index together with dest_index tracks which slot is due, and
 * the shadow marks it. A plank is accepted only when it is dropped at the due slot and the digit
 * in its name differs from the slot's by 4. Once every slot holds a child, the bridge is swapped
 * for the intact one, and the next tap walks the hero off to the next scene.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class sMath_level123 : MonoBehaviour
{
    public GameObject Hero;
    /// <summary>
    /// Plank slots. Only indices 0, 2 and 4 are targets, but GetWin needs every entry to have a
    /// child, so the other entries must already hold one for the puzzle to end.
    /// </summary>
    public GameObject[] wanddestPos = new GameObject[5];
    public GameObject bad_bridge;
    public GameObject intact_bridge;
    public Animator Fight;
    /// <summary>
    /// Planks that slide in after the bridge is tapped.
    /// </summary>
    public GameObject[] selectWand;

    Vector3 H_firstPos;
    Vector3 H_secondPos;
    Vector3 H_threePos;
    GameObject cur_obj;
    /// <summary>
    /// True from a press on a plank until its release; LateUpdate drags cur_obj only during that
    /// time.
    /// </summary>
    bool ismove = false;
    float H_speed = 1.0f;
    /// <summary>
    /// Pointer world position from the previous LateUpdate. Vector3.zero means there is no earlier
    /// sample yet, so the first dragged frame only records the position.
    /// </summary>
    Vector3 lastMousePosition = Vector3.zero;
    /// <summary>
    /// Set by IntactBridge; after that, the next release starts End.
    /// </summary>
    bool b_next = false;

    /// <summary>
    /// Maps each step to a slot: cur_index 0, 1 and 2 select wanddestPos 0, 2 and 4, and cur_index
    /// 3 means all three targets are filled.
    /// </summary>
    int[] dest_index = new int[3];
    int cur_index = 0;

    public GameObject HandPoint;
    public GameObject shadow;

    public GameObject clickparticle;
    public GameObject rightparticle;


    void Start()
    {
        H_firstPos = new Vector3(-1.4f, -3.5f, 0);
        H_secondPos = new Vector3(2.6f, -1.4f, 0);
        H_threePos = new Vector3(2.6f, 2.0f, 0);

        dest_index[0] = 0;
        dest_index[1] = 2;
        dest_index[2] = 4;

        StartCoroutine(Init());
    }

    void Update()
    {
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (Input.GetMouseButtonDown(0))
            {
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
                if(cur_obj != null)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("click3", 1.0f);
                    // Any pressed object shrinks to 0.9 as feedback. A plank, meaning anything
                    // other than bridge1, is also drawn one sorting step higher together with its
                    // first child, so it stays above the rest while dragged; release undoes both.
                    cur_obj.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                    if (cur_obj.name != "bridge1")
                    {
                        SpriteRenderer s = cur_obj.GetComponent<SpriteRenderer>();
                        s.sortingOrder += 1;
                        SpriteRenderer p = cur_obj.transform.GetChild(0).GetComponent<SpriteRenderer>();
                        p.sortingOrder += 1;
                        ismove = true;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // b_next is checked before cur_obj, so once the bridge is intact any release
                // starts End. End clears b_input in its first synchronous step, so later releases
                // are ignored.
                if(b_next)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("click5", 1.0f);
                    StartCoroutine(End());
                }

                if (cur_obj != null)
                {
                    if(cur_obj.name == "bridge1")
                    {
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        HandPoint.SetActive(false);
                        StartCoroutine(Repair_bridge());
                    }
                    else
                    {
                        // A plank released within 2 units of its local origin counts as not moved,
                        // and so does every plank once all gaps are filled (cur_index 3). It is
                        // sent back without being judged.
                        if (cur_index < dest_index.Length && sMath_GameManager.getInstance().GetTwoObjLenth(cur_obj.transform.localPosition, Vector2.zero) > 2f)
                        {
                            // The three-argument GetTwoObjLenth with 0.5f decides whether the drop
                            // counts as being at the due slot; any other drop plays the error
                            // sound and sends the plank back.
                            if (sMath_GameManager.getInstance().GetTwoObjLenth(cur_obj, wanddestPos[dest_index[cur_index]], 0.5f))
                            {
                                // The fifth character of each name is parsed as a digit, and the
                                // plank fits only if the two digits differ by exactly 4: 1 and 5
                                // pass, but 2 and 5 (difference 3) fail. A name shorter than five
                                // characters, or a non-digit in that position, makes this throw.
                                if (Mathf.Abs(CharToInt(cur_obj.name[4]) - CharToInt(wanddestPos[dest_index[cur_index]].name[4])) == 4)
                                {
                                    sMath_AudioManager.playVoiceMusic("dogVoice28", 1.0f);
                                    ExitShadow();
                                    // Parenting the plank to the slot and zeroing its local
                                    // position snaps it in place, and this child is what GetWin
                                    // counts.
                                    cur_obj.transform.SetParent(wanddestPos[dest_index[cur_index]].transform);
                                    cur_obj.transform.localPosition = Vector3.zero;
                                    sMath_GameManager.getInstance().PlayParticle(rightparticle, wanddestPos[dest_index[cur_index]]);
                                    cur_index++;
                                }
                                else
                                {
                                    Debug.Log("error");
                                    sMath_AudioManager.playVoiceMusic("dogVoice27", 1.0f);
                                    StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_obj, Vector3.zero, 8.0f, true));
                                }

                            }
                            else
                            {
                                sMath_AudioManager.playSoundMusic("error", 1.0f);
                                StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_obj, Vector3.zero, 8.0f, true));
                            }

                            // The win test runs after every judged release. ShowShadow then moves
                            // the shadow to the slot that is now due, or does nothing once all
                            // three are filled.
                            if (GetWin() == true)
                            {
                                sMath_GameManager.getInstance().PlayParticle(rightparticle);
                                StartCoroutine(IntactBridge());
                            }
                            ShowShadow();
                        }
                        else
                        {
                            StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_obj, Vector3.zero, 8.0f, true));
                        }

                        // The sorting orders raised at press are lowered again whatever the
                        // outcome.
                        SpriteRenderer s = cur_obj.GetComponent<SpriteRenderer>();
                        s.sortingOrder -= 1;
                        SpriteRenderer p = cur_obj.transform.GetChild(0).GetComponent<SpriteRenderer>();
                        p.sortingOrder -= 1;
                    }
                    
                    cur_obj.transform.localScale = new Vector3(1, 1, 1);
                }

                ismove = false;
                cur_obj = null;
                lastMousePosition = Vector3.zero;
            }
        }

    }

    void LateUpdate()
    {
        if (ismove)
        {

            // The plank moves by the pointer's world-space movement since the previous frame, so
            // it keeps its offset from the pointer rather than jumping to it. For example, a
            // pointer moving from (1, 2) to (1.5, 2) moves the plank 0.5 to the right.
            if (lastMousePosition != Vector3.zero)
            {
                Vector3 detVecCur = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;

                if (cur_obj != null)
                {
                    cur_obj.transform.position += detVecCur;
                }

            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    //初始化
    IEnumerator Init()
    {
        // After a 1 s pause the hero walks to H_firstPos at speed 3 and speaks two lines. Only
        // then are the bridge collider, the hand pointer and input enabled.
        yield return new WaitForSeconds(1.0f);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_firstPos, 3.0f, true));
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");

        yield return 0;
        yield return new WaitForSeconds(Hero.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk4");

        sMath_AudioManager.playVoiceMusic("dogVoice24", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice24"].length);

        yield return new WaitForSeconds(1.0f);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk2");
        sMath_AudioManager.playVoiceMusic("dogVoice25", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice25"].length);

        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand2");

        bad_bridge.GetComponent<BoxCollider2D>().enabled = true;
        HandPoint.SetActive(true);
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator Repair_bridge()
    {
        // Input and the bridge collider are switched off so the bridge can't be tapped again while
        // the repair plays.
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        bad_bridge.GetComponent<BoxCollider2D>().enabled = false;
        yield return 0;
        // Enabling the Fight animator starts its default state, and one frame later its length is
        // read for the wait.
        Fight.enabled = true;
        yield return 0;
        yield return new WaitForSeconds(Fight.GetCurrentAnimatorStateInfo(0).length);
        sMath_GameManager.getInstance().OutoforderTransform(selectWand, false);
        for(int i = 0;i < selectWand.Length; i++)
        {
            // Each plank slides to x 3.5 at z 0, keeping its own y. The moves start 0.5 s apart
            // and run side by side, because the loop doesn't wait for any move to finish.
            StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(selectWand[i], new Vector3(3.5f, selectWand[i].transform.position.y), 2.0f, true));
            yield return new WaitForSeconds(0.5f);
        }

        sMath_AudioManager.playVoiceMusic("dogVoice26", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice26"].length);
        // Input returns only after the instruction voice, and ShowShadow then marks the first
        // target, wanddestPos 0.
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
        ShowShadow();
    }

    IEnumerator IntactBridge()
    {
        // Input stays off through the bridge swap, the intact animation and the hero's line.
        // b_next and input are set together at the end, so the next tap leaves the scene.
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        yield return new WaitForSeconds(1.5f);
        bad_bridge.SetActive(false);
        intact_bridge.SetActive(true);
        Fight.SetTrigger("intact");
        // One frame passes after the trigger before the state length is read for the wait.
        yield return 0;

        yield return new WaitForSeconds(Fight.GetCurrentAnimatorStateInfo(0).length);

        yield return new WaitForSeconds(1.0f);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk2");
        sMath_AudioManager.playVoiceMusic("dogVoice29", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice29"].length);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");

        HandPoint.SetActive(true);

        b_next = true;
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator End()
    {
        HandPoint.SetActive(false);
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        // The hero walks through H_secondPos and then H_threePos at twice H_speed, which is 2.0,
        // before the ad and the scene change.
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_secondPos, H_speed * 2, true));
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_threePos, H_speed * 2, true));
        AdManager.Instance.LoadPopAd();
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.4", 0.5f));
    }

    /// <summary>
    /// Swaps the world positions and then the array entries of pairs 0 and 4, and 1 and 3, leaving
    /// index 2 alone. Each index keeps its old position but now holds the other object; for
    /// example, index 0 ends up holding the former index-4 object, which now sits at index 0's old
    /// spot.
    /// </summary>
    void OutoforderToRope()
    {
        for(int i = 0;i < 2;i++)
        {
            Vector3 tempvector = wanddestPos[i].transform.position;
            wanddestPos[i].transform.position = wanddestPos[wanddestPos.Length - 1 - i].transform.position;
            wanddestPos[wanddestPos.Length - 1 - i].transform.position = tempvector;
            
            GameObject tempObject = wanddestPos[i];
            wanddestPos[i] = wanddestPos[wanddestPos.Length - 1 - i]; ;
            wanddestPos[wanddestPos.Length - 1 - i] = tempObject;
        }
    }

    /// <summary>
    /// Parses a single character as an integer; int.Parse throws FormatException for anything other
    /// than a digit.
    /// </summary>
    int CharToInt(char c)
    {
        string str = new string(c, 1);
        return int.Parse(str);
    }

    //判断所有的木块是否都摆放好了
    bool GetWin()
    {
        // True only when every wanddestPos entry has at least one child; the loop stops at the
        // first empty slot.
        bool Win = true;
        for(int i = 0;i < wanddestPos.Length;i++)
        {
            if(wanddestPos[i].transform.childCount == 0)
            {
                Win = false;
                break;
            }
        }

        return Win;
    }

    void ShowShadow()
    {
        // cur_index above 2 means all three targets are filled and dest_index has no entry left,
        // so the shadow stays hidden after the last ExitShadow.
        if (cur_index > 2)
        {
            return;
        }

        shadow.SetActive(true);
        shadow.transform.position = wanddestPos[dest_index[cur_index]].transform.position;
        
    }

    void ExitShadow()
    {
        shadow.SetActive(false);
    }
}
