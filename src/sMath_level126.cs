/*
 * Runs a number-tracing level: the player taps one of five numbers, the camera zooms in, a wand
 * shows the number's path, and the player then drags the wand along that path point by point.
 * Update turns presses and releases into picking a number, starting a stroke and ending one.
 * LateUpdate moves the wand by the mouse delta and adds the next path point once the wand is near
 * both ends of the current segment. LateUpdate, ReturnStarpos, SaveFive and ClearDorwLine share
 * the point list, i_return and Cur_tragetindex, so a failed stroke rewinds to i_return. Path 0 is
 * drawn in two strokes split at point 16; after each number the camera zooms out, and once all
 * five have been chosen a final tap ends the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sMath_level126 : MonoBehaviour
{
    public GameObject Hero;
    public GameObject Hero_z;
    public GameObject HandPoint;
    public Animator SceneTo;
    public GameObject wand;
    public GameObject wandChild;
    public GameObject LineMask;
    /// <summary>
    /// Path points for each number, reached through NumpathList by Cur_index; a point whose
    /// transform has a child carries a figure whose animation is driven while tracing.
    /// </summary>
    public GameObject[] NumPath0;
    public GameObject[] NumPath1;
    public GameObject[] NumPath2;
    public GameObject[] NumPath3;
    public GameObject[] NumPath4;
    private List<GameObject[]> NumpathList = new List<GameObject[]>();
    [SerializeField]
    public List<GameObject> lineList = new List<GameObject>();
    [SerializeField]
    public List<GameObject> lineSealList = new List<GameObject>();
    [SerializeField]
    public List<Sprite> lineSprites = new List<Sprite>();
    [SerializeField]
    public List<Sprite> lineMaskSprites = new List<Sprite>();

    Vector3 HerofirstPos = new Vector3(-6f, -7.3f, 0);
    Vector3 HerosecondPos = new Vector3(-3.7f, -4.2f, 0);
    Vector3 Hero_zPos = new Vector3(0, -4.8f, 0);
    private float Hero_Speed = 2f;
    /// <summary>
    /// Home local positions of the five numbers, indexed like lineList and written back by
    /// RestoreNumPosition after each zoom-out.
    /// </summary>
    List<Vector3> linefirstPos = new List<Vector3>();
    /// <summary>
    /// Path being traced; stays -1 until a number is tapped.
    /// </summary>
    private int Cur_index = -1;
    /// <summary>
    /// True while a number may be tapped; ZoomIn clears it and ZoomOut sets it again unless the
    /// level is won.
    /// </summary>
    private bool b_InCurNum = true;
    private bool b_OutCurNum = false;
    /// <summary>
    /// Marks numbers already chosen (set in SetCunNum); RestoreNumPosition keeps them hidden, and
    /// when all five are true ZoomOut starts the win sequence.
    /// </summary>
    private bool[] b_linetrue = new bool[5];

    //画线
    public LineRenderer line;
    /// <summary>
    /// Points are added in path order, so entry k is path point k of the current number.
    /// </summary>
    List<Vector3> point = new List<Vector3>();
    private bool b_move;
    /// <summary>
    /// Next LineRenderer index to write; ClearDorwLine moves it back to i_return so redrawn points
    /// overwrite old ones.
    /// </summary>
    private int line_index;
    /// <summary>
    /// Path index of the last reached point carrying a figure, or of the second stroke's start; a
    /// failed stroke rewinds the line to here, not to the start.
    /// </summary>
    private int i_return = 0;
    /// <summary>
    /// Vector3.zero means no previous frame, so the first LateUpdate after a press only records the
    /// mouse and the wand does not jump.
    /// </summary>
    private Vector3 lastMousePosition = Vector3.zero;
    private bool b_DorwLine;
    private GameObject cur_obj;
    /// <summary>
    /// Start index of the segment being traced, from point Cur_tragetindex to point Cur_tragetindex
    /// + 1.
    /// </summary>
    private int Cur_tragetindex;
    /// <summary>
    /// Reach radius in world units, checked against both segment ends: with 0.5 and ends 0.8 apart,
    /// the midpoint (0.4 from each) advances, while ends more than 1.0 apart never can.
    /// </summary>
    public float distance = 0.5f;
    /// <summary>
    /// Set by LateUpdate when the last segment is done; the next release calls IsRight.
    /// </summary>
    private bool b_Right;
    private bool b_win = false;
    private bool b_HeroExit = true;
    public GameObject lineFive;
    /// <summary>
    /// Holds NumPath0 points 0–15, the first stroke of path 0, which SaveFive draws on lineFive.
    /// </summary>
    private Vector3[] cur_LinePos = new Vector3[16];
    /// <summary>
    /// True once path 0's first stroke reaches point 15; the next release calls SaveFive instead of
    /// rewinding.
    /// </summary>
    private bool b_five = false;
    /// <summary>
    /// True while path 0's second stroke is traced, so the wand's start and rewinds use point 16.
    /// </summary>
    private bool b_strokes = false;
    public GameObject clickparticle;
    public GameObject rightparticle;
    public GameObject Thunder;
    // Use this for initialization
    void Start()
    {
        b_OutCurNum = false;
        sMath_GameManager.getInstance().ephemeralData.lastname = "sMath_Scene1.2.6";
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.3f));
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
        // Needs NumPath0 to hold at least 16 points.
        for (int i = 0; i < cur_LinePos.Length; i++)
        {
            cur_LinePos[i] = NumpathList[0][i].transform.position;
        }
        for (int i = 0; i < 5; i++)
        {
            b_linetrue[i] = false;
        }
        // Input stays off until Init finishes the hero's intro.
        StartCoroutine(Init());
    }
    void Update()
    {
        // All handling depends on the shared input flag, which Init sets and End clears.
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press starts or resumes a stroke only after ZoomIn's path demo has finished.
                if (b_DorwLine)
                {
                    wandChild.SetActive(true);
                    Vector2 mousPos = sMath_GameManager.getInstance().Getmouspos();
                    // The wand jumps to the press point; after that, LateUpdate moves it by mouse
                    // deltas.
                    wand.transform.position = mousPos;
                    if (point.Count == i_return)
                    {
                        // Seeds the line with the point at i_return whenever the kept points stop
                        // just before it: on a fresh stroke, after a rewind and on 0's second one.
                        point.Add(NumpathList[Cur_index][i_return].transform.position);
                    }
                    line.positionCount = point.Count;
                    // A figure at the resume point starts moving: Num7 and Num9 use run clips, and
                    // the others use their name's last character plus walk.
                    if (NumpathList[Cur_index][i_return].transform.childCount != 0)
                    {
                        string curname = NumpathList[Cur_index][i_return].transform.GetChild(0).name;
                        if (curname == "Num7")
                        {
                            curname = "7run";
                        }
                        else if (curname == "Num9")
                        {
                            curname = "9run";
                        }
                        else
                        {
                            curname = curname[curname.Length - 1] + "walk";
                        }
                        NumpathList[Cur_index][i_return].transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curname, -1);
                    }
                    b_move = true;
                    sMath_AudioManager.playSoundMusic("click2");

                }
                // The object hit at press time is kept until release, where it decides whether a
                // number was tapped.
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();

            }
            else if (Input.GetMouseButtonUp(0))
            {
                // The fifth character of the hit object's name is parsed as the path index; ZoomIn
                // clears b_InCurNum, so later taps are ignored until ZoomOut finishes.
                if (cur_obj != null && cur_obj.transform.parent.gameObject.name == "bg" && b_InCurNum)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("click2");
                    StartCoroutine(ZoomIn(CharToInt(cur_obj.name[4])));
                }
                if (b_win)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("Clapaudio");
                    StartCoroutine(End());
                }
                // Release ends the stroke: an unfinished stroke is rewound, the end of path 0's
                // first stroke is stored, and a finished path is accepted.
                if (b_DorwLine)
                {
                    if (!b_Right && !b_five)
                    {
                        StartCoroutine(ReturnStarpos());
                    }
                    else if (!b_Right && b_five)
                    {
                        SaveFive();
                    }
                    else if (b_Right)
                    {
                        Debug.Log("Right");
                        IsRight();
                    }
                    wandChild.SetActive(false);
                }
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
            // Moves the wand by the world-space mouse movement since the last frame instead of
            // snapping it to the cursor.
            if (lastMousePosition != Vector3.zero)
            {
                Vector3 curMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                wand.transform.position += curMousePosition;
                // The line advances only when the wand is within distance of both ends of the
                // current segment, so the path must be followed point by point.
                if(sMath_GameManager.getInstance().GetTwoObjLenth(wand.transform.position,NumpathList[Cur_index][Cur_tragetindex].transform.position) < distance
                    && sMath_GameManager.getInstance().GetTwoObjLenth(wand.transform.position, NumpathList[Cur_index][Cur_tragetindex+1].transform.position) < distance)
                {
                    point.Add(NumpathList[Cur_index][Cur_tragetindex + 1].transform.position);
                    line.positionCount = point.Count;
                    if (NumpathList[Cur_index][Cur_tragetindex + 1].transform.childCount != 0)
                    {
                        string curname = NumpathList[Cur_index][Cur_tragetindex + 1].transform.GetChild(0).name;
                        if (curname == "Num7")
                        {
                            curname = "7run";
                        }
                        else if (curname == "Num9")
                        {
                            curname = "9run";
                        }
                        else
                        {
                            curname = curname[curname.Length - 1] + "walk";
                        }
                        NumpathList[Cur_index][Cur_tragetindex + 1].transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curname, -1);
                        // Reaching a figure makes that point the new rewind point for failed
                        // strokes.
                        i_return = Cur_tragetindex + 1;
                    }

                    // On path 0, segments 0–14 form the first stroke (points 0–15), which halts at
                    // target 14 until release; after SaveFive, segments 16–19 form the second
                    // stroke, ending at point 20.
                    if (Cur_index == 0)
                    {
                        if (Cur_tragetindex < 14)
                        {
                            Cur_tragetindex++;
                        }
                        else if (Cur_tragetindex == 14)
                        {
                            b_five = true;
                            b_move = false;
                        }
                        else if (Cur_tragetindex > 14 && Cur_tragetindex < 19)
                        {
                            Cur_tragetindex++;
                        }
                        else if (Cur_tragetindex == 19)
                        {
                            b_Right = true;
                            b_strokes = false;
                            b_move = false;
                        }
                    }
                    else
                    {
                        // The end check runs before the increment, so the last target is never
                        // passed: with 10 points, target 8 adds point 9 and sets b_Right.
                        if (Cur_tragetindex == NumpathList[Cur_index].Length-2)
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
                // Writes only the points not yet sent to the LineRenderer.
                while (line_index < point.Count)
                {
                    line.SetPosition(line_index, point[line_index]);
                    line_index++;
                }
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
    IEnumerator Init()
    {
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk", -1);
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, HerosecondPos, Hero_Speed, true));
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("talk4", -1);
        sMath_AudioManager.playVoiceMusic("dogVoice19");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice19"].length);
        Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand2", -1);
        // Only now can numbers be tapped.
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }
    IEnumerator ZoomIn(int index)
    {
        b_InCurNum = false;
        // The zoom animator starts disabled; enabling it plays the first zoom, and later zooms use
        // the In trigger.
        if (!SceneTo.enabled)
        {
            SceneTo.enabled = true;
        }
        else
        {
            SceneTo.SetTrigger("In");
        }
        // The hero leaves only on the first zoom.
        if (b_HeroExit)
        {
            StartCoroutine(HeroExit(Hero, HerofirstPos, Hero_Speed));
        }
        SetCunNum(index);
        yield return new WaitForSeconds(SceneTo.GetCurrentAnimatorStateInfo(0).length);//镜头放大的时间
        LineMask.GetComponent<SpriteRenderer>().sprite = lineMaskSprites[Cur_index];
        SetWandStarPos();
        // Shows the figures on this path; IsRight hides them again.
        for (int i = 0; i < NumpathList[Cur_index].Length; i++)
        {
            if (NumpathList[Cur_index][i].transform.childCount != 0)
            {
                NumpathList[Cur_index][i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        // With i_return at 0, ClearDorwLine empties point completely.
        i_return = 0;
        Cur_tragetindex = 0;
        ClearDorwLine();
        yield return StartCoroutine(ShowNumPath());
        sMath_AudioManager.playVoiceMusic("dogVoice20");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice20"].length);
        // Drawing is enabled only after the demo and the voice line.
        b_DorwLine = true;
    }
    IEnumerator ZoomOut()
    {
        b_OutCurNum = false;
        yield return new WaitForSeconds(1f);
        SceneTo.SetTrigger("Out");
        // Numbers return to their home positions, and those not yet chosen reappear.
        RestoreNumPosition();
        yield return new WaitForSeconds(SceneTo.GetCurrentAnimatorStateInfo(0).length);//镜头放小的时间

        sMath_GameManager.getInstance().PlayParticle(Thunder, new Vector3(lineList[Cur_index].transform.position.x, 0, 0));
        sMath_AudioManager.playSoundMusic("NumSoldiersShow");
        yield return new WaitForSeconds(0.7f);
        lineList[Cur_index].SetActive(false);
        GameObject curSealLine = Instantiate(lineSealList[Cur_index]);
        // Seal copies of numbers 0 and 1 are mirrored during the show and unmirrored on landing.
        if (Cur_index <= 1)
        {
            curSealLine.transform.localScale = new Vector3(-1, 1, 1);
        }
        // The fourth character of the seal prefab's name picks the clip prefix; the voice clip is
        // Num followed by Cur_index + 5, so index 2 plays Num7.
        char curc = lineSealList[Cur_index].name[3];
        curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curc + "show", 1);
        int cur_i = Cur_index + 5;
        sMath_AudioManager.playVoiceMusic("Num"+ cur_i);
        yield return new WaitForSeconds(curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        // Arcs 3 units down to x = 0 over 1 second, then walks or runs to x = -8 and is destroyed.
        curSealLine.GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(0, curSealLine.transform.position.y - 3), 1f, -20);
        curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curc + "jump_fall", 1);
        yield return new WaitForSeconds((1f));
        sMath_AudioManager.playSoundMusic("jumpDown");
        curSealLine.transform.localScale = new Vector3(1, 1, 1);
        if (curc == '7' || curc == '9')
        {
            curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curc + "run", -1);
        }
        else
        {
            curSealLine.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curc + "walk", -1);
        }
        yield return 0;//舞台权回到主函数里
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(curSealLine, new Vector3(-8f, curSealLine.transform.position.y, 0), 2f, true));
        RemoveAtNumber();
        Destroy(curSealLine);
        bool b_temp = true;
        // The level is won when every number has been chosen; otherwise the player may tap
        // another.
        for (int i = 0; i < 5; i++)
        {
            if (!b_linetrue[i])
            {
                b_temp = false;
                break;
            }
        }
        if (b_temp)
        {
            Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("smile_talk", -1);
            yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero_z, Hero_zPos, Hero_Speed * 3, true));
            sMath_AudioManager.playVoiceMusic("dogVoice21");
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice21"].length);
            Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("02", -1);
            HandPoint.SetActive(true);
            b_win = true;
        }
        else
        {
            b_InCurNum = true;
        }
    }
    IEnumerator ShowNumPath()
    {
        wandChild.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Shows the path by moving the wand to each point at 2 units per second; path 0's point 16
        // is jumped to directly, so no travel shows between its two strokes.
        if (Cur_index == 0)
        {
            for (int i = 0; i < NumpathList[Cur_index].Length; i++)
            {
                while (wand.transform.position != NumpathList[Cur_index][i].transform.position)
                {
                    if (i == 16)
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
        }
        else
        {
            for (int i = 0; i < NumpathList[Cur_index].Length; i++)
            {
                while (wand.transform.position != NumpathList[Cur_index][i].transform.position)
                {
                    wand.transform.position = Vector3.MoveTowards(wand.transform.position, NumpathList[Cur_index][i].transform.position, 2f * Time.deltaTime);
                    yield return 0;
                }
            }
        }
        // Parks the wand at the stroke's start for the player.
        SetWandStarPos();
        wandChild.SetActive(false);
    }
    IEnumerator ReturnStarpos()
    {
        b_DorwLine = false;
        List<Vector3> curlist = new List<Vector3>();
        // Walks the wand back from the last drawn vertex down to i_return at speed 4, dropping one
        // vertex per step: 7 vertices with i_return 3 visit vertices 6, 5, 4 and 3.
        int len = wand.GetComponent < LineRenderer>().positionCount-1;
        // Nothing is animated when the line already ends at i_return.
        if (len != i_return)
        {
            for (int i = len; i >= i_return; i--)
            {
                curlist.Add(wand.GetComponent<LineRenderer>().GetPosition(i));
            }
            for (int i = 0; i < curlist.Count; i++)
            {
                yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(wand, curlist[i], 4, false));
                wand.GetComponent<LineRenderer>().positionCount -= 1;
            }
        }
        // The figure at the rewind point goes back to standing.
        if (NumpathList[Cur_index][i_return].transform.childCount != 0)
        {
            string curname = NumpathList[Cur_index][i_return].transform.GetChild(0).name;
            curname = curname[curname.Length - 1] + "stand";
            NumpathList[Cur_index][i_return].transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(curname, -1);
        }
        // Trims point to its first i_return entries; the next press seeds point i_return again.
        ClearDorwLine();
        // Tracing resumes from the rewind point, or from 16 during path 0's second stroke.
        if (!b_strokes)
        {
            Cur_tragetindex = i_return;
        }
        else
        {
            Cur_tragetindex = 16;
        }
        b_DorwLine = true;
    }
    IEnumerator End()
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("03_1", 2);
        HandPoint.SetActive(false);
        yield return 0;
        // The clip was started with 2 plays, so this waits for both before the ad and the scene
        // change.
        yield return new WaitForSeconds(Hero_z.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime*2);
        AdManager.Instance.LoadPopAd();
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_SceneEnd"));
    }
    /// <summary>
    /// Moves by local position until exactly at the target, then destroys the object held in Hero;
    /// b_HeroExit limits this to one run.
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
    /// A stroke starts at point 0, or at point 16 for path 0's second stroke.
    /// </summary>
    private void SetWandStarPos()
    {
        if (!b_strokes)
        {
            wand.transform.position = NumpathList[Cur_index][0].transform.position;
        }
        else
        {
            wand.transform.position = NumpathList[Cur_index][16].transform.position;
        }
    }
    /// <summary>
    /// Shows only the chosen number during the zoom, marks it chosen and moves it to the zoomed
    /// position.
    /// </summary>
    private void SetCunNum(int index)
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
        lineList[Cur_index].transform.localPosition = new Vector3(0.25f, 2.88f, 0);
    }
    private void RestoreNumPosition()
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
    private void RemoveAtNumber()
    {
        lineList[Cur_index].SetActive(false);
    }
    /// <summary>
    /// Accepts a traced number: stops drawing, hides the path figures, swaps the number's sprite,
    /// resets tracing state and both lines, then zooms out.
    /// </summary>
    private void IsRight()
    {
        b_DorwLine = false;
        sMath_GameManager.getInstance().PlayParticle(rightparticle, lineList[Cur_index]);
        sMath_AudioManager.playSoundMusic("click3");
        b_Right = false;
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
        lineFive.GetComponent<LineRenderer>().positionCount = 0;
        StartCoroutine(ZoomOut());
    }
    /// <summary>
    /// Ends path 0's first stroke: points 0–15 go onto lineFive. ClearDorwLine(false) removes
    /// nothing, so point keeps 16 entries, equal to i_return, and the next press seeds point 16.
    /// </summary>
    private void SaveFive()
    {
        LineRenderer lineRender = lineFive.GetComponent<LineRenderer>();
        lineRender.material = new Material(Shader.Find("Sprites/Default")); //设置线条材质
        lineRender.startColor = Color.white;                                //设置起始颜色
        lineRender.endColor = Color.white;                                  //设置结束颜色
        lineRender.startWidth = .9f;                                         //设置起始宽度
        lineRender.endWidth = .9f;                                           //设置结束宽度
        lineRender.useWorldSpace = true;                                    //是否采用世界坐标系
        lineRender.sortingOrder = 1;
        lineRender.positionCount = cur_LinePos.Length;   
        lineRender.SetPositions(cur_LinePos);
        b_Right = false;
        b_five = false;
        Cur_tragetindex = 16;
        // The second stroke rewinds no further back than its own start.
        i_return = 16;
        ClearDorwLine(false);
        // The wand is parked on point 17; the next press moves it to the mouse.
        wand.transform.position = NumPath0[17].transform.position;
        b_strokes = true;
    }
    /// <summary>
    /// Sets the line's style; positionCount 0 means nothing shows until a stroke begins.
    /// </summary>
    private void PenInit()
    {
        line.material = new Material(Shader.Find("Sprites/Default")); //设置线条材质
        line.startColor = Color.white;                                //设置起始颜色
        line.endColor = Color.white;                                  //设置结束颜色
        line.startWidth = 1f;                                         //设置起始宽度
        line.endWidth = 1f;                                           //设置结束宽度
        line.useWorldSpace = true;                                    //是否采用世界坐标系
        line.sortingOrder = 1;
        line.positionCount = 0;
    }
    /// <summary>
    /// Parses one character as an integer; a non-digit makes int.Parse throw a FormatException.
    /// </summary>
    private int CharToInt(char c)
    {
        string str = new string(c,1);//new 了一个长度为1字符为c的字符串
        return int.Parse(str);
    }
    /// <summary>
    /// Keeps only the first i_return points by removing point.Count - i_return of them: 7 points
    /// with i_return 3 removes 4, leaving entries 0–2. With b_delete false nothing changes.
    /// </summary>
    private void ClearDorwLine(bool b_delete = true)
    {
        if (b_delete)
        {
            int removeValue = point.Count - 1 - i_return + 1;
            point.RemoveRange(i_return, removeValue);
            line_index = i_return;
            line.positionCount = point.Count;
        }
    }
    private void SetPenWidth(float f_width)
    {
        line.startWidth = f_width;
        line.endWidth = f_width;
    }
}
