/*
 * Runs a drag-and-drop level. After an intro, tapping a box brings in a wall. The player drags
 * numbered cards onto matching targets, and each correct drop fills that many holes with mud or
 * stone. Update reads clicks only while the shared b_input flag is set, and the coroutines clear
 * that flag while they animate and set it again when done, so stages do not overlap. LateUpdate
 * moves the held object with the pointer. The flags b_wallRight and b_wallleft, set by BlockHole,
 * and b_win, set by WallhomeIn, are polled by Update to start the next stage, ending in End, which
 * changes scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DragonBones;
public class sMath_level124 : MonoBehaviour {
	public GameObject Hero ,cur_light;
	private float H_speed = 1f;
	private Vector3 H_firstPos,H_secondPos;
	/// <summary>
	/// Eight anchors read by Init; each needs at least one child, whose local position is where its
	/// arrow starts before sliding to the anchor's origin.
	/// </summary>
	public GameObject[] scratchPos = new GameObject[8];
	public GameObject rightbox,leftbox,homewall,wallleft,wallright,scratch,arrow;
    /// <summary>
    /// Indexed by card name minus 5, so card "7" must be dropped within 1 unit of Answerdestpos[2].
    /// </summary>
    public GameObject[] Answerdestpos = new GameObject[5];
    public GameObject mud,stone;
    /// <summary>
    /// Hole slots for each card value; the array for value n needs at least n entries because
    /// BlockHole fills that many.
    /// </summary>
    public GameObject[] holepos5,holepos6, holepos7, holepos8, holepos9;
    /// <summary>
    /// Filled in Start in the order 5 to 9, so a list index equals the card value minus 5.
    /// </summary>
    private System.Collections.Generic.List<GameObject[]> holeposlist = new System.Collections.Generic.List<GameObject[]>();
    /// <summary>
    /// BlockHole treats the right wall as finished once the first two right cards are inactive, and
    /// the left wall once the first three left cards are.
    /// </summary>
    public GameObject[] RgithselectCard, LeftselectCard;
    public GameObject mud0,stone0;
    public GameObject doorleft,doorright;
    private GameObject cur_obj;
    private bool ismove;
    /// <summary>
    /// Zero means no pointer position is recorded yet; LateUpdate applies no offset while it is
    /// zero.
    /// </summary>
    private Vector3 lastMousePosition = Vector3.zero;
    private bool b_wallRight, b_wallleft,b_win;
    public GameObject HandPoint,clickparticle,rightparticle,airExplodeParticle;
    // Use this for initialization
    void Start () {
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.3f));
        H_firstPos=new Vector3(-2.2f,-6.8f,0);
		H_secondPos=new Vector3(0,-4f,0f);
        holeposlist.Add(holepos5);
        holeposlist.Add(holepos6);
        holeposlist.Add(holepos7);
        holeposlist.Add(holepos8);
        holeposlist.Add(holepos9);
        StartCoroutine(Init());
	}

	// Update is called once per frame
	void Update () {
		if(sMath_GameManager.getInstance().ephemeralData.b_input){
            // WallhomeIn clears b_input before its first yield, so this starts it only once even
            // though the flags stay set until it finishes waiting.
            if (b_wallRight || b_wallleft)
            {
                StartCoroutine(WallhomeIn());
            }
            // b_win is cleared before End starts so the win sequence runs only once.
            if (b_win)
            {
                b_win = false;
                sMath_AudioManager.playSoundMusic("click4", 1);
                StartCoroutine(End());
            }

            if (Input.GetMouseButtonDown(0))
            {
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
                if (cur_obj != null)
                {
                    ismove = true;
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    sMath_AudioManager.playSoundMusic("click3", 1);
                    // Shrinks the picked object as press feedback; release restores full size.
                    cur_obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }
            }

            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    Debug.Log(cur_obj.name);
                    if (cur_obj.name == "rightbox")
                    {
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        HandPoint.SetActive(false);
                        StartCoroutine(WallRightIn());
                    }
                    else if (cur_obj.name == "leftbox")
                    {
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        HandPoint.SetActive(false);
                        StartCoroutine(WallLeftIn());
                    }
                    else if (cur_obj.name == "6" || cur_obj.name == "8" || cur_obj.name == "5" || cur_obj.name == "7" || cur_obj.name == "9")
                    {
                        // A card released less than 1.7 units from its local origin counts as not
                        // moved and returns with no error sound.
                        if (sMath_GameManager.getInstance().GetTwoObjLenth(cur_obj.transform.localPosition, Vector3.zero) >= 1.7f)
                        {
                            // Card names "5" to "9" map to targets 0 to 4; for example card "6" is
                            // checked against Answerdestpos[1].
                            if (sMath_GameManager.getInstance().GetTwoObjLenth(cur_obj, Answerdestpos[int.Parse(cur_obj.name)-5], 1f))
                            {
                                // Hiding the card's parent takes the card out of play before its
                                // holes are filled.
                                cur_obj.transform.parent.gameObject.SetActive(false);
                                sMath_GameManager.getInstance().PlayParticle(rightparticle);
                                sMath_AudioManager.playSoundMusic("click3", 1);
                                StartCoroutine(BlockHole(int.Parse(cur_obj.name)-5));
                            }
                            else
                            {
                                sMath_AudioManager.playVoiceMusic("dogVoice32", 1f);
                                // Wrong target, so the card slides back to its local origin with a
                                // voice line and error sound.
                                StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_obj, Vector3.zero, 6f, true));
                                sMath_AudioManager.playSoundMusic("error", 1);
                            }
                        }
                        else {
                           
                            StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_obj, Vector3.zero, 6f, true));
                        }
                        
                    }
                    cur_obj.transform.localScale = new Vector3(1, 1, 1);
                }
                // Dragging state is reset on every release, even when nothing was picked.
                ismove = false;
                cur_obj = null;
                lastMousePosition = Vector3.zero;
            }
        }
	}
	private void LateUpdate()
	{
        
		if (ismove) {
			// On the first frame of a drag only the position is stored, so the object does not
			// jump by the whole pointer position.
			if (lastMousePosition != Vector3.zero) 
			{
				// Moving by the world-space change since the last frame keeps the grab point under
				// the pointer instead of snapping the object's centre to it.
				Vector3 v3Offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
				if (cur_obj != null) {
					cur_obj.transform.position += v3Offset;
				}
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
     
	}

    IEnumerator End()
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        Hero.GetComponent<Animator>().enabled = true;
        // Yielding one frame lets the Animator enter its state before its clip length is read.
        yield return 0;
        yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        AdManager.Instance.LoadPopAd();
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.5", 0.5f));
    }
    
    IEnumerator Init()
    {
        yield return new WaitForSeconds(1);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");

        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_secondPos, 3f));

        sMath_AudioManager.playSoundMusic("arrowMove", 1);
        // Each of the eight arrows starts at its anchor's first child and slides to the anchor's
        // origin; the moves are not awaited, so they all run at once.
        for (int i = 0; i < 8; i++)
        {
            GameObject gTmp = Instantiate(arrow);
            gTmp.transform.SetParent(scratchPos[i].transform); 
			gTmp.transform.localPosition =  scratchPos[i].transform.GetChild(0).localPosition ;

			StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(gTmp, Vector3.zero, 8, true));

			gTmp.transform.localEulerAngles = new Vector3(0,0,0);
        }
        scratch.SetActive(true);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("scared");
        cur_light.SetActive(true);
        // A frame is yielded so lastAnimationState refers to the animation just played before its
        // totalTime is used as the wait.
        yield return 0;
        yield return new WaitForSeconds(Hero.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        yield return 0;
        yield return new WaitForSeconds(Hero.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");
        sMath_AudioManager.playVoiceMusic("dogVoice30", 1);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice30"].length);

        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        HandPoint.SetActive(true);
        rightbox.SetActive(true);

        // Input opens only after the intro, with the right box and pointer hand shown as the first
        // step.
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator WallhomeIn()
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
		// Runs after a wall's holes are all filled; the wall slides back in, and the branch below
		// depends on which flag was set.
		yield return new WaitForSeconds (1.0f); 
        homewall.GetComponent<Animator>().SetTrigger("In");
        yield return new WaitForSeconds(1.2f);
        Hero.SetActive(true);
        // The 1.2 seconds already waited after the trigger are subtracted so the total wait
        // matches the current clip length.
        yield return new WaitForSeconds(homewall.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length-1.2f);
        // Right wall finished: the mud wall replaces it, and the hand moves to the left box for
        // the second stage.
        if (b_wallRight)
        {
            mud0.SetActive(true);
            wallright.SetActive(false);
			leftbox.SetActive(true);
			HandPoint.transform.position = leftbox.transform.position;
			HandPoint.SetActive(true);
            b_wallRight = false;
        }
        else if (b_wallleft)
        {
            stone0.SetActive(true);
            wallleft.SetActive(false);
            b_wallleft = false;
            Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
            yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_secondPos, 3f));
            Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
            StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(doorleft, new Vector3(doorleft.transform.position.x - 1.1f, doorleft.transform.position.y, 0), 0.5f, true));
            sMath_AudioManager.playSoundMusic("openDoor", 1);
            yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(doorright, new Vector3(doorright.transform.position.x + 1.1f, doorright.transform.position.y, 0), 0.5f, true));

            b_win = true;
            
        }
        
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator WallRightIn()
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        
        rightbox.SetActive(false);
        wallright.SetActive(true);
        // Enabling the Animator starts the wall animation; later stages drive it with the In and
        // Out triggers.
        homewall.GetComponent<Animator>().enabled = true;
		yield return new WaitForSeconds (0.5f); 
		Hero.SetActive(false);
		scratch.transform.parent.gameObject.SetActive(false);
		
        // The 0.5 seconds already waited are taken off the clip length.
        yield return new WaitForSeconds(homewall.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length -0.5f);
        sMath_AudioManager.playVoiceMusic("dogVoice31", 1);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice31"].length);
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator WallLeftIn()
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        leftbox.SetActive(false);
        wallleft.SetActive(true);
        // The Out trigger plays the wall animation for the left-side stage.
        homewall.GetComponent<Animator>().SetTrigger("Out");
		yield return new WaitForSeconds (0.5f); 
        Hero.SetActive(false);
        yield return new WaitForSeconds(homewall.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length - 0.5f);
        Debug.Log("左边");
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator BlockHole(int index)
    {
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        // Cards 6 and 8 (indices 1 and 3) fill with mud and count toward the right wall; cards 5,
        // 7 and 9 fill with stone for the left wall.
        if (index == 1 || index == 3)
        {
            // Fills index+5 slots one at a time; for example card "8" (index 3) drops eight mud
            // pieces, each awaiting its move and the slice sound before the next.
            for (int i = 0; i < index + 5; i++)
            {
                GameObject gTmp = Instantiate(mud);
                gTmp.transform.SetParent(holeposlist[index][i].transform);
				yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(gTmp, Vector3.zero, 15, true));
                sMath_AudioManager.playSoundMusic("slice", 1);
                sMath_GameManager.getInstance().PlayParticle(airExplodeParticle,gTmp);
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["slice"].length);
            }
            // Both right cards gone means the right wall is complete; Update then starts
            // WallhomeIn.
            if (!RgithselectCard[0].activeSelf && !RgithselectCard[1].activeSelf)
            {
                b_wallRight = true;
            }
        }
        else if (index == 0 || index == 2 || index == 4)
        {
            for (int i = 0; i < index + 5; i++)
            {
                GameObject gTmp = Instantiate(stone);
				gTmp.transform.SetParent(holeposlist[index][i].transform);
				yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(gTmp, Vector3.zero, 15, true));
                sMath_AudioManager.playSoundMusic("slice", 1);
                sMath_GameManager.getInstance().PlayParticle(airExplodeParticle,gTmp);
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["slice"].length);
            }

            // All three left cards gone means the left wall is complete, which leads to the doors
            // opening in WallhomeIn.
            if (!LeftselectCard[0].activeSelf && !LeftselectCard[1].activeSelf&&!LeftselectCard[2].activeSelf)
            {
                b_wallleft = true;
            }
        }
        // Input reopens after every drop, whether or not it completed a wall.
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }
}
