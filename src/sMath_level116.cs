/*
 * Runs one tracing level in which the player picks one of five number outlines and traces it with
 * a wand along a chain of checkpoint objects. Init walks the hero in and enables input; Update
 * turns clicks into a ZoomIn on the chosen number or into the end of a stroke; LateUpdate drags
 * the wand and grows the drawn line. A finished trace goes through IsRight and ZoomOut, and
 * ZoomOut either reopens selection or, once all five numbers have been chosen, arms the win click
 * that runs End. Number 4 is drawn in two strokes, indices 0 to 13 and then 14 onward. Shared
 * flags such as b_DorwLine, b_move, b_four and b_strokes decide which branch each mouse event
 * takes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class sMath_level116 : MonoBehaviour
{
    public GameObject Hero;
    public GameObject Hero_z;
    public GameObject HandPoint;

    [SerializeField]
    public List<GameObject> lineList = new List<GameObject>();
    [SerializeField]
    public List<GameObject> lineSealList = new List<GameObject>();
    [SerializeField]
    public List<Sprite> lineSprites = new List<Sprite>();
    [SerializeField]
    public List<Sprite> lineMaskSprites = new List<Sprite>();
    /// <summary>
    /// Checkpoint arrays indexed by number, filled in Start from NumPath0..NumPath4, so Cur_index
    /// selects the path being traced.
    /// </summary>
    private List<GameObject[]> NumpathList = new List<GameObject[]>();
    Vector3 HerofirstPos = new Vector3(-6f, -7.3f, 0);
    Vector3 HerosecondPos = new Vector3(-3.7f, -4.2f, 0);
    Vector3 Hero_zPos = new Vector3(0, -4.8f, 0);
    /// <summary>
    /// Home positions of the five number outlines, x from -10 to 10 in steps of 5, restored by
    /// RestoreNumPosition.
    /// </summary>
    List<Vector3> linefirstPos = new List<Vector3>();
    float Hero_Speed = 2f;
    public Animator SceneTo;
    /// <summary>
    /// Index of the number being traced. It stays -1 until the first ZoomIn, so drawing code must
    /// not run before then.
    /// </summary>
    int Cur_index = -1;
    /// <summary>
    /// True while the player may pick a number. ZoomIn clears it, and ZoomOut sets it again only if
    /// some number is still unchosen.
    /// </summary>
    bool b_InCurNum = true;
    public GameObject wand;
    public GameObject wandChild;
    public GameObject LineMask;
    public GameObject[] NumPath0;
    public GameObject[] NumPath1;
    public GameObject[] NumPath2;
    public GameObject[] NumPath3;
    public GameObject[] NumPath4;
    bool b_OutCurNum;
    /// <summary>
    /// One flag per number, set when that number is chosen in SetCunNum, not when its trace is
    /// finished. ZoomOut ends the level when all five are set.
    /// </summary>
    bool[] b_linetrue = new bool[5];
    public LineRenderer line;                          
    bool b_move;                                        
    int line_index;                                   
    /// <summary>
    /// Point index that a failed stroke rewinds to. It moves forward whenever a checkpoint that has
    /// an animated child is reached.
    /// </summary>
    int i_return;                                         
    /// <summary>
    /// World positions of the line drawn so far, one per reached checkpoint, mirrored into the
    /// LineRenderer from index line_index on.
    /// </summary>
    List<Vector3> point = new List<Vector3>();
    bool b_DorwLine;                                  
    Vector3 lastMousePosition = Vector3.zero;
    GameObject cur_obj;
    bool b_HeroExit = true;
    /// <summary>
    /// Path index of the checkpoint the wand is heading from; the next point to reach is
    /// Cur_tragetindex + 1.
    /// </summary>
    int Cur_tragetindex;                                
    bool b_Right;
    bool b_win;
    public GameObject lineFour;
    bool b_four;
    /// <summary>
    /// True during the second stroke of number 4, which starts at path index 14.
    /// </summary>
    bool b_strokes;
    public float distance = 0.5f;
    /// <summary>
    /// First stroke of number 4, path points 0 to 13, copied in Start and redrawn permanently by
    /// Savefour.
    /// </summary>
    Vector3[] cur_LinePos = new Vector3[14];
    public GameObject clickparticle;
    public GameObject rightparticle;
    public GameObject Thunder;

    void Start()
    {
        b_OutCurNum = false;
        sMath_GameManager.getInstance().ephemeralData.lastname = "sMath_Scene1.1.6";
        PenInit();
        linefirstPos.Add(new Vector3(-10f, 3f, 0));
        linefirstPos.Add(new Vector3(-5f, 3f, 0));
        linefirstPos.Add(new Vector3(0f, 3f, 0));
        linefirstPos.Add(new Vector3(5f, 3f, 0));
        linefirstPos.Add(new Vector3(10f, 3f, 0));
        NumpathList.Add(NumPath0);
        NumpathList.Add(NumPath1);
        NumpathList.Add(NumPath2);
        NumpathList.Add(NumPath3);
        NumpathList.Add(NumPath4);
        // NumPath4 must hold at least 14 points, or this loop throws.
        for (int i = 0; i < cur_LinePos.Length; i++)
        {
            cur_LinePos[i] = NumpathList[4][i].transform.position;
        }
        for (int i = 0; i < 5; i++)
        {
            b_linetrue[i] = false;
        }
        StartCoroutine(Init());
    }

    void Update()
    {
        // All input is ignored until Init finishes, and again once End starts.
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Drawing starts only after ZoomIn's demonstration and voice line, or after a
                // rewind has finished.
                if (b_DorwLine)
                {
                    wandChild.SetActive(true);
                    Vector2 mousPos = sMath_GameManager.getInstance().Getmouspos();
                    wand.transform.position = mousPos;
                    // Seeds the line with the checkpoint itself when the kept points stop just
                    // before it: on a fresh number, after a rewind and on 4's second stroke.
                    if (point.Count == i_return)
                    {
                        point.Add(NumpathList[Cur_index][i_return].transform.position);
                    }
                    line.positionCount = point.Count;
                    if (NumpathList[Cur_index][i_return].transform.childCount != 0)
                    {
                        NumpathList[Cur_index][i_return].transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
                    }
                    b_move = true;
                    sMath_AudioManager.playSoundMusic("click2", 1f);
                }
                // Raycast result kept until mouse-up, where it decides whether a number was
                // clicked.
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
            }


            else if (Input.GetMouseButtonUp(0))
            {
                // Selection needs a pressed object whose parent is named "bg". The fifth character
                // of its name gives the number; for example, a name like "line3" gives 3 through
                // CharToInt.
                if ((cur_obj != null) && cur_obj.transform.parent.gameObject.name == "bg" && b_InCurNum)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("click2", 1f);
                    StartCoroutine(ZoomIn(CharToInt(cur_obj.name[4])));
                }

                // After the win, any release starts End. End clears b_input before it first
                // yields, so later clicks are ignored.
                if (b_win)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("Clapaudio", 1f);
                    StartCoroutine(End());
                }
                if (b_DorwLine)
                {
                    // A released stroke is rewound unless it finished the number or finished the
                    // first stroke of 4.
                    if (!b_Right && !b_four)
                    {
                        StartCoroutine(ReturnStarpos());
                    }
                    else if (!b_Right && b_four)
                    {
                        Savefour();
                    }
                    else if (b_Right)
                    {
                        Debug.Log("Right");
                        IsRight();
                    }
                    wandChild.SetActive(false);
                }
                // Clearing lastMousePosition makes LateUpdate skip the movement step on the first
                // frame of the next drag.
                b_move = false;
                cur_obj = null;
                lastMousePosition = Vector3.zero;
            }
        }
    }

    void LateUpdate()
    {
        if (b_move)
        {
            if (lastMousePosition != Vector3.zero)
            {
                // The wand moves by the pointer's frame-to-frame delta instead of jumping to the
                // pointer. A drag that starts away from the wand keeps that offset.
                Vector3 moveVector = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                wand.transform.position += moveVector;
                // The next point is reached only when the wand is within distance of both the
                // current and the next checkpoint. With the default 0.5, checkpoints more than 1.0
                // apart could never both be in range.
                if (sMath_GameManager.getInstance().GetTwoObjLenth(wand.transform.position, NumpathList[Cur_index][Cur_tragetindex].transform.position) < distance && sMath_GameManager.getInstance().GetTwoObjLenth(wand.transform.position, NumpathList[Cur_index][Cur_tragetindex + 1].transform.position) < distance)
                {
                    point.Add(NumpathList[Cur_index][Cur_tragetindex + 1].transform.position);
                    line.positionCount = point.Count;
                    if (NumpathList[Cur_index][Cur_tragetindex + 1].transform.childCount != 0)
                    {
                        NumpathList[Cur_index][Cur_tragetindex + 1].transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
                        i_return = Cur_tragetindex + 1;
                    }
                    // Number 4: reaching point 13 (target 12) ends stroke one and sets b_four, and
                    // reaching point 22 (target 21) completes the number. Targets 13 and above are
                    // only reached after Savefour sets 14.
                    if (Cur_index == 4)
                    {
                        // Number 4 is drawn with a thinner pen; Savefour restores 1.4 for the
                        // second stroke.
                        SetPenWidth(0.9f);
                        if (Cur_tragetindex < 12)
                        {
                            Cur_tragetindex++;
                        }
                        else if (Cur_tragetindex == 12)
                        {
                            b_four = true;
                            b_move = false;
                        }
                        else if (Cur_tragetindex > 12 && Cur_tragetindex < 21)
                        {
                            Cur_tragetindex++;
                        }
                        else if (Cur_tragetindex == 21)
                        {
                            b_Right = true;
                            b_strokes = false;
                            b_move = false;
                        }
                    }
                    else
                    {
                        // Other numbers are complete when the last point, Length - 1, is added.
                        // For a 10-point path that happens while the target is 8.
                        if (Cur_tragetindex == NumpathList[Cur_index].Length - 2)
                        {
                            b_Right = true;
                            b_move = false;
                        }
                        if (Cur_tragetindex < NumpathList[Cur_index].Length - 2)
                        {
                            Cur_tragetindex++;
                        }
                    }
                }


                // Only newly added points are written; earlier LineRenderer positions stay as set.
                while (line_index < point.Count)
                {
                    line.SetPosition(line_index, point[line_index]);
                    line_index++;
                }
            }
            // Recorded every frame while dragging, so the next frame's delta starts from here.
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    /// <summary>
    /// Intro: the hero walks to HerosecondPos, speaks, then idles, and only then is input enabled.
    /// </summary>
    IEnumerator Init()
    {
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, HerosecondPos, Hero_Speed, true));
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("talk4");
        sMath_AudioManager.playVoiceMusic("dogVoice19", 1f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice19"].length);
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand2");
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    /// <summary>
    /// Zooms the scene onto the chosen number, shows its checkpoints, demonstrates the path with
    /// the wand, then allows drawing.
    /// </summary>
    IEnumerator ZoomIn(int index)
    {
        b_InCurNum = false;
        // The first zoom enables the animator so it plays its entry state; later zooms use the
        // "In" trigger.
        if (!SceneTo.enabled)
        {
            SceneTo.enabled = true;
        }
        else
        {
            SceneTo.SetTrigger("In");
        }
        // The hero leaves only on the first zoom, because HeroExit clears b_HeroExit and destroys
        // Hero.
        if (b_HeroExit)
        {
            StartCoroutine(HeroExit(Hero, HerofirstPos, Hero_Speed));
        }
        SetCunNum(index);
        yield return new WaitForSeconds(SceneTo.GetCurrentAnimatorStateInfo(0).length);
        LineMask.GetComponent<SpriteRenderer>().sprite = lineMaskSprites[Cur_index];
        SetWandStarPos();
        for (int i = 0; i < NumpathList[Cur_index].Length; i++)
        {
            if (NumpathList[Cur_index][i].transform.childCount != 0)
            {
                NumpathList[Cur_index][i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        // Resetting i_return to 0 before ClearDorwLine empties the whole point list for the new
        // number.
        i_return = 0;
        Cur_tragetindex = 0;
        ClearDorwLine();
        yield return StartCoroutine(ShowNumPath());
        sMath_AudioManager.playVoiceMusic("dogVoice20", 1f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice20"].length);
        b_DorwLine = true;
    }

    /// <summary>
    /// Zooms back out, plays the reward sequence for the traced number, then either reopens
    /// selection or starts the win sequence.
    /// </summary>
    IEnumerator ZoomOut()
    {
        b_OutCurNum = false;
        yield return new WaitForSeconds(1f);
        SceneTo.SetTrigger("Out");
        RestoreNumPosition();
        yield return new WaitForSeconds(SceneTo.GetCurrentAnimatorStateInfo(0).length);
        sMath_GameManager.getInstance().PlayParticle(Thunder, new Vector3(lineList[Cur_index].transform.position.x, 0, 0));
        sMath_AudioManager.playSoundMusic("NumSoldiersShow", 1f);
        yield return new WaitForSeconds(0.7f);
        lineList[Cur_index].SetActive(false);
        GameObject curSealLine = Instantiate(lineSealList[Cur_index]);
        // Numbers 0 and 1 are mirrored while they show and jump, and scaled back to normal before
        // they walk left to x = -8.
        if (Cur_index <= 1)
        {
            curSealLine.transform.localScale = new Vector3(-1, 1, 1);
        }
        curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("show", 1);
        sMath_AudioManager.playVoiceMusic("Num" + Cur_index.ToString(), 1f);
        // Waits one full play of the "show" animation; playTimes 1 makes totalTime a single cycle.
        yield return new WaitForSeconds(curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        curSealLine.GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(0, curSealLine.transform.position.y - 3f), 1f, -20f);
        curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("jump_fall", 1);
        yield return new WaitForSeconds(1f);
        sMath_AudioManager.playSoundMusic("jumpDown", 1f);
        curSealLine.transform.localScale = new Vector3(1, 1, 1);
        curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(curSealLine, new Vector3(-8f, curSealLine.transform.position.y, 0), 2f,true));
        RemoveAtNumber();
        Destroy(curSealLine);
        bool isEnd = true;
        // The level ends only when every number has been chosen at least once.
        for (int i = 0; i < 5; i++)
        {
            if (!b_linetrue[i])
            {
                isEnd = false;
                break;
            }
        }
        if (isEnd)
        {
            Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("smile_talk");
            yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero_z, Hero_zPos, Hero_Speed * 3, true));
            sMath_AudioManager.playVoiceMusic("dogVoice21", 1f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice21"].length);
            Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("02");
            HandPoint.SetActive(true);
            b_win = true;
        }
        else
        {
            b_InCurNum = true;
        }
    }

    /// <summary>
    /// Demonstration: the wand glides through every checkpoint in order at 2 units per second, then
    /// returns to the stroke start.
    /// </summary>
    IEnumerator ShowNumPath()
    {
        wandChild.SetActive(true);
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < NumpathList[Cur_index].Length; i++)
        {
            if (Cur_index == 4)
            {
                // MoveTowards lands exactly on the target, so the exact comparison ends each loop.
                while (wand.transform.position != NumpathList[Cur_index][i].transform.position)
                {
                    // On number 4 the wand jumps straight to point 14, lifting the pen between the
                    // two strokes.
                    if (i == 14)
                    {
                        wand.transform.position = NumpathList[Cur_index][i].transform.position;
                    }
                    else
                    {
                        wand.transform.position = Vector3.MoveTowards(wand.transform.position, NumpathList[Cur_index][i].transform.position, 2f * Time.deltaTime);
                    }
                    yield return 0;
                }
            }
            else
            {
                while (wand.transform.position != NumpathList[Cur_index][i].transform.position)
                {
                    wand.transform.position = Vector3.MoveTowards(wand.transform.position, NumpathList[Cur_index][i].transform.position, 2f * Time.deltaTime);
                    yield return 0;
                }
            }
        }
        SetWandStarPos();
        wandChild.SetActive(false);
    }

    /// <summary>
    /// Rewinds a failed stroke: the wand walks back over each drawn position down to i_return,
    /// shortening the line one point per move. For example, 6 positions and i_return 2 give moves
    /// to points 5, 4, 3 and 2.
    /// </summary>
    IEnumerator ReturnStarpos()
    {
        // Drawing is blocked during the rewind so a new press cannot add points while positions
        // are removed.
        b_DorwLine = false;
        List<Vector3> curlist = new List<Vector3>();
        int len = wand.GetComponent<LineRenderer>().positionCount - 1;
        if (len != i_return)
        {
            for (int i = len; i >= i_return; i--)
            {
                curlist.Add(wand.GetComponent<LineRenderer>().GetPosition(i));
            }
            for (int j = 0; j < curlist.Count; j++)
            {
                yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(wand, curlist[j], 4f,false));
                wand.GetComponent<LineRenderer>().positionCount--;
            }
        }
        if (NumpathList[Cur_index][i_return].transform.childCount != 0)
        {
            NumpathList[Cur_index][i_return].transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand");
        }
        ClearDorwLine();
        // The second stroke of 4 always restarts its target at 14, its own first point.
        if (!b_strokes)
        {
            Cur_tragetindex = i_return;
        }
        else
        {
            Cur_tragetindex = 14;
        }
        b_DorwLine = true;
    }

    /// <summary>
    /// Plays the closing animation twice, records the level once in saved data, shows an ad and
    /// loads the end scene.
    /// </summary>
    IEnumerator End()
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("03_1",2);
        HandPoint.SetActive(false);
        // One frame passes before lastAnimationState is read for the wait time.
        yield return 0;
        yield return new WaitForSeconds(Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime*2);
        // Data is written only the first time b_BottomHalf becomes true.
        if (!sMath_GameManager.getInstance().ephemeralData.permanentData.b_BottomHalf)
        {
            sMath_GameManager.getInstance().ephemeralData.permanentData.b_BottomHalf = true;
            sMath_GameManager.getInstance().SaveData(Application.persistentDataPath, "/StudyMath/sMathData");
        }
        AdManager.Instance.LoadPopAd();
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_SceneEnd", 0.5f));
    }

    /// <summary>
    /// Moves obj in local space at moveSpeed until it reaches target exactly, then destroys the
    /// Hero field's object rather than obj.
    /// </summary>
    IEnumerator HeroExit(GameObject obj, Vector3 target, float moveSpeed)
    {
        b_HeroExit = false;
        while (obj.transform.localPosition != target)
        {
            obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition, target, moveSpeed * Time.deltaTime);
            yield return 0;
        }
        Destroy(Hero);
    }


    /// <summary>
    /// Start of the current stroke: point 0, or point 14 during the second stroke of 4.
    /// </summary>
    void SetWandStarPos()
    {
        if (!b_strokes)
        {
            wand.transform.position = NumpathList[Cur_index][0].transform.position;
        }
        else
        {
            wand.transform.position = NumpathList[Cur_index][14].transform.position;
        }
    }

    /// <summary>
    /// Shows only the chosen outline and its first child, hides the others, and marks the number as
    /// chosen.
    /// </summary>
    void SetCunNum(int index)
    {
        Cur_index = index;
        for (int i = 0; i < lineList.Count; i++)
        {
            if (Cur_index == i)
            {
                lineList[Cur_index].SetActive(true);
                lineList[Cur_index].transform.GetChild(0).gameObject.SetActive(true);
                b_linetrue[Cur_index] = true;
            }
            else
            {
                lineList[i].SetActive(false);
            }
        }
        // The outline named "line1" is placed 0.6 across instead of 0.3.
        if (lineList[Cur_index].name == "line1")
        {
            lineList[Cur_index].transform.localPosition = new Vector3(0.6f, 2.88f, 0);
        }
        else
        {
            lineList[Cur_index].transform.localPosition = new Vector3(0.3f, 2.88f, 0);
        }
    }

    /// <summary>
    /// Puts all outlines back in their home slots, re-shows the unchosen ones and moves the wand
    /// off screen to y = 10.
    /// </summary>
    void RestoreNumPosition()
    {
        for (int i = 0; i < lineList.Count; i++)
        {
            if (!b_linetrue[i])
            {
                lineList[i].SetActive(true);
            }
            lineList[i].transform.localPosition = linefirstPos[i];
        }
        wand.transform.localPosition = new Vector3(0, 10, 0);
    }

    void RemoveAtNumber()
    {
        lineList[Cur_index].SetActive(false);
    }

    /// <summary>
    /// Finishes a number: hides its checkpoints, swaps in its finished sprite, clears both drawn
    /// lines and starts ZoomOut.
    /// </summary>
    void IsRight()
    {
        b_Right = false;
        b_DorwLine = false;
        sMath_GameManager.getInstance().PlayParticle(rightparticle, lineList[Cur_index]);
        sMath_AudioManager.playSoundMusic("click3", 1f);
        for (int i = 0; i < NumpathList[Cur_index].Length; i++)
        {
            if (NumpathList[Cur_index][i].transform.childCount != 0)
            {
                NumpathList[Cur_index][i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        Cur_tragetindex = 0;
        lineList[Cur_index].GetComponent<SpriteRenderer>().sprite = lineSprites[Cur_index];
        i_return = 0;
        ClearDorwLine();
        lineFour.GetComponent<LineRenderer>().positionCount = 0;
        StartCoroutine(ZoomOut());
    }

    /// <summary>
    /// Ends the first stroke of 4: draws points 0 to 13 on lineFour so they stay visible, then sets
    /// up the second stroke from point 14.
    /// </summary>
    void Savefour()
    {
        LineRenderer linerenderer = lineFour.GetComponent<LineRenderer>();
        linerenderer.material = new Material(Shader.Find("Sprites/Default"));
        linerenderer.startColor = Color.white;
        linerenderer.endColor = Color.white;
        linerenderer.startWidth = 0.8f;
        linerenderer.endWidth = 0.8f;
        linerenderer.useWorldSpace = true;
        linerenderer.sortingOrder = 1;
        linerenderer.positionCount = cur_LinePos.Length;
        linerenderer.SetPositions(cur_LinePos);
        b_Right = false;
        b_four = false;
        Cur_tragetindex = 14;
        // The second stroke rewinds no further back than its own start.
        i_return = 14;
        // The point list is kept, so its 14 points act as the rewind base for the second stroke.
        ClearDorwLine(false);
        wand.transform.position = NumPath4[14].transform.position;
        SetPenWidth(1.4f);
        b_strokes = true;
    }

 
    void PenInit()
    {
        line.material = new Material(Shader.Find("Sprites/Default"));
        line.startColor = Color.white;
        line.endColor = Color.white;
        line.startWidth = 1.4f;
        line.endWidth = 1.4f;
        line.useWorldSpace = true;
        line.sortingOrder = 1;
        line.positionCount = 0;
    }
    void SetPenWidth(float f_width)
    {
        line.startWidth = f_width;
        line.endWidth = f_width;
    }

    /// <summary>
    /// Converts one digit character to its value; int.Parse throws FormatException for anything
    /// that is not a digit.
    /// </summary>
    int CharToInt(char c)
    {
        string str = new string(c, 1);
        return int.Parse(str);
    }

    /// <summary>
    /// Removes every point from i_return onward and resets line_index so LateUpdate rewrites from
    /// there. For example, 7 points with i_return 3 give n = 4, leaving points 0 to 2. With
    /// b_delete false nothing changes.
    /// </summary>
    void ClearDorwLine(bool b_delete=true)
    {
        if (b_delete)
        {
            int n = point.Count - 1 - i_return + 1;
            point.RemoveRange(i_return, n);
            line_index = i_return;
            line.positionCount = point.Count;
        }
    }
}
