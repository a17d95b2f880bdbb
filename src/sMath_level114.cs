/*
 * Runs a drag-and-drop number puzzle over up to three rounds. Init plays the intro, lowers the
 * wood showing CurSwordNum swords and the rope stone, drops three numbered stones, then enables
 * input. Update picks a stone on press, LateUpdate drags it, and release starts RightDetection,
 * which swaps the stone with the rope stone when close enough and scores the rope's digit with
 * WinDetection. A higher digit lifts the wood and starts the next round through CreatSwordDoor, or
 * the exit after round three; a lower one plays the mummy failure; an equal one resets for another
 * try.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sMath_level114 : MonoBehaviour 
{
	public Animator game;
	public GameObject Hero;
	public GameObject Wood;
	public GameObject Rope;
	/// <summary>
	/// Slots whose first children RandStoneNum swaps, indexed by the values GetRandoms returns.
	/// </summary>
	public GameObject[] stonePoss;
	/// <summary>
	/// Three draggable stones; SetSelectStoneNum gives index 0, 1 and 2 the numbers CurSwordNum-1,
	/// CurSwordNum and CurSwordNum+1 and the matching entry of stoneSprites.
	/// </summary>
	public GameObject[] Selectstones;
	/// <summary>
	/// Number sprite on the rope's stone; its parent carries the stone art, and WinDetection reads
	/// the last character of this sprite's name.
	/// </summary>
	public GameObject ropeStoneNum;
	public Sprite[] stoneSprites = new Sprite[3];
	/// <summary>
	/// Indexed up to CurSwordNum+1, so with CurSwordNum reaching 3 it needs at least five entries.
	/// </summary>
	public Sprite[] NumSprites;
	public GameObject Door;
	public GameObject Mg;
	public GameObject Mummy;

	/// <summary>
	/// Stone being dragged; set on press, cleared on release.
	/// </summary>
	private GameObject cur_obj;
	private bool ismove;
	/// <summary>
	/// Gates picking and dropping: set when Init or a finished round is ready, cleared at the start
	/// of RightDetection so only one drop resolves at a time.
	/// </summary>
	private bool b_Right;

	/// <summary>
	/// World-space pointer sample from the previous LateUpdate; Vector3.zero means no sample yet,
	/// so the first dragged frame only records a position.
	/// </summary>
	private Vector3 lastMousePosition = Vector3.zero;
	
	private float Hero_Speed = 2.0f;
	/// <summary>
	/// Also used for the rope and the stones; moves after a release run at half this, 5.
	/// </summary>
	private float wood_speed = 10.0f;
	/// <summary>
	/// Current round, 1 to 3, matching the number of swords shown; reaching 4 ends the level.
	/// </summary>
	private int CurSwordNum = 1;

	/// <summary>
	/// The hero walks to HerosecondPos in the intro, back to HerofirstPos before play, and to
	/// HerotherdPos after the last round.
	/// </summary>
	private Vector3 HerofirstPos = new Vector3(-6f,-7f,0f);
	private Vector3 HerosecondPos = new Vector3(-4.7f,-4.2f,0f);
	private Vector3 HerotherdPos = new Vector3(-1.6f,-2.8f,0f);

	/// <summary>
	/// WoodsecondPos is the resting height; WoodfirstPos is used when a round is won, WoodtherdPos
	/// when it is lost.
	/// </summary>
	private Vector3 WoodfirstPos = new Vector3(0f, 8.5f, 0f);
	private Vector3 WoodsecondPos = new Vector3(0f, 3.4f, 0f);
	private Vector3 WoodtherdPos = new Vector3(0f, 2.4f, 0f);

	/// <summary>
	/// RopesecondPos is the resting height; RopetherdPos follows a win and RopefourPos a loss.
	/// </summary>
	private Vector3 RopesecondPos = new Vector3(4.7f, 3.5f, 0f);
	private Vector3 RopetherdPos = new Vector3(4.7f, 2f, 0f);
	private Vector3 RopefourPos = new Vector3(4.7f, 5f, 0f);

	/// <summary>
	/// Set when the level is won or lost; Update acts on them only while b_input is set.
	/// </summary>
	private bool b_next;
	private bool b_last;
	
	public GameObject clickparticle;
	public GameObject rightparticle;
	public GameObject ResurrectionParticle;
	public GameObject stoneDownparticle;
	public GameObject GragRoation;
	
	void Start ()
	{
		StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.3f));
		StartCoroutine(Init());
	}
	
	void Update () 
	{
		// Everything here, including both exits, waits until b_input is set, which Init does at
		// the end of the intro.
		if(sMath_GameManager.getInstance().ephemeralData.b_input)
		{
			// End clears b_input before its first yield, so this starts it only once.
			if(b_next)
			{
				StartCoroutine(End());
			}
			if(b_last)
			{
				AdManager.Instance.LoadPopAd();
				StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.3", 0.5f));
			}
			if(Input.GetMouseButtonDown(0))
			{
				// A stone is picked up only while a drop is awaited, not while the last one
				// resolves.
				cur_obj = b_Right ? sMath_GameManager.getInstance().RayCast_obj() : null;
				if(cur_obj != null)
				{
					sMath_GameManager.getInstance().PlayParticle(clickparticle);
					sMath_AudioManager.playSoundMusic("click2");
					// Shrinks the stone and raises it above the others while held; RightDetection
					// restores scale 1 and orders 6 and 7.
					cur_obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
					cur_obj.GetComponent<SpriteRenderer>().sortingOrder = 9;
					cur_obj.transform.GetChild(0).GetComponent<SpriteRenderer>( ).sortingOrder =10;
					ismove = true;
				}
			}
			else if( Input.GetMouseButtonUp(0) )
			{
				if(cur_obj != null && b_Right)
				{
					// The coroutine runs up to its first yield right away, so it still sees
					// cur_obj set before the lines below clear it.
					StartCoroutine(RightDetection(cur_obj));
				}
				ismove = false;
				cur_obj = null;
				// Resetting the sample keeps the next drag from jumping by the distance to where
				// this one ended.
				lastMousePosition = Vector3.zero;
			}
		}
	}

	void LateUpdate() 
	{
		if(ismove)
		{
			if( lastMousePosition != Vector3.zero)
			{
				// Moving by the change in pointer position keeps the grab offset instead of
				// snapping the stone's centre to the pointer.
				Vector3 deltaMove = Camera.main.ScreenToWorldPoint( Input.mousePosition) - lastMousePosition;
				if(cur_obj != null)
				{
					cur_obj.transform.position += deltaMove;
				}
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		}
	}

	/// <summary>
	/// Intro sequence that waits on each animation or clip length in turn, drops the stones one
	/// after another 0.5 s apart, and ends by enabling input and b_Right.
	/// </summary>
	IEnumerator Init()
	{
		// Puts the mummy into its death pose, played once; the failure branch later plays it
		// backwards.
		Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("death", 1);

		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, HerosecondPos, Hero_Speed, true));
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand1");
		yield return new WaitForSeconds(Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("talk4");
		yield return new WaitForSeconds(Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
		
		// Round 1 shows one sword before the wood drops.
		SetSwordNum();

		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Wood, WoodsecondPos, wood_speed, true));
		sMath_AudioManager.playSoundMusic("stoneDown");
		
		SetRopeStoneNum();
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Rope, RopesecondPos, wood_speed, true));
		
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand2");
		
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["stoneDown"].length);

		sMath_AudioManager.playVoiceMusic("dogVoice12");
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("talk3");
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice12"].length);
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand2");

		// Shuffles two slots and sets each stone's number and art before they fall.
		RandStoneNum();
		for (int i = 0; i < Selectstones.Length; i++)
		{
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Selectstones[i], Vector3.zero, wood_speed, true));
			sMath_AudioManager.playSoundMusic("stoneDown");
			sMath_GameManager.getInstance().PlayParticle(stoneDownparticle, Selectstones[i]);
			yield return new WaitForSeconds(0.5f);
		}
		
		yield return new WaitForSeconds(1.5f);
		// Shown after the stones land; the first release hides it again.
		GragRoation.SetActive(true);
	
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("talk2");
		sMath_AudioManager.playVoiceMusic("dogVoice13");
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice13"].length);

		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand1");
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, HerofirstPos, Hero_Speed, true));

		sMath_GameManager.getInstance().ephemeralData.b_input = true;
		b_Right = true;
	}

	/// <summary>
	/// Sets up a later round with the same wood, rope and stone drops as Init but no dialogue,
	/// keeping input off while it runs.
	/// </summary>
	IEnumerator CreatSwordDoor()
	{
		sMath_GameManager.getInstance().ephemeralData.b_input = false;
		
		SetSwordNum();
		
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Wood, WoodsecondPos, wood_speed, true));
		sMath_AudioManager.playSoundMusic("stoneDown");
		
		SetRopeStoneNum();
		
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Rope, RopesecondPos, wood_speed, true));		
		
		RandStoneNum();
		for (int i = 0; i < Selectstones.Length; i++)
		{
			// Stones already resting at local zero are skipped, so they don't replay the drop
			// sound and particle.
			if(Selectstones[i].transform.localPosition != Vector3.zero)
			{
				yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Selectstones[i], Vector3.zero, wood_speed, true));
				sMath_AudioManager.playSoundMusic("stoneDown");
				sMath_GameManager.getInstance().PlayParticle(stoneDownparticle, Selectstones[i]);
			}
		}
		
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
	}

	/// <summary>
	/// Resolves one release: an optional swap with the rope stone, the stone's return to its slot,
	/// then one of three outcomes from WinDetection.
	/// </summary>
	IEnumerator RightDetection(GameObject cur_go)
	{
		if(GragRoation.activeSelf)
		{
			GragRoation.SetActive(false);
		}
		b_Right = false;
		// The swap happens only when GetTwoObjLenth reports true for these two objects with 0.5;
		// otherwise the stone just goes back.
		if( sMath_GameManager.getInstance().GetTwoObjLenth(cur_go, ropeStoneNum, 0.5f))
		{
			sMath_GameManager.getInstance().PlayParticle(rightparticle, ropeStoneNum);
			sMath_AudioManager.playSoundMusic("click3");

			// Exchanges both the numbers and the stone art, so the rope now holds the dragged
			// stone and the dragged stone shows what the rope had.
			Sprite a = ropeStoneNum.GetComponent<SpriteRenderer>().sprite;
			Sprite b = cur_go.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
			ropeStoneNum.GetComponent<SpriteRenderer>().sprite = b;

			cur_obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = a;

			Sprite c = ropeStoneNum.transform.parent.GetComponent<SpriteRenderer>().sprite;
			Sprite d = cur_go.GetComponent<SpriteRenderer>().sprite;
			ropeStoneNum.transform.parent.GetComponent<SpriteRenderer>().sprite = d;
			cur_obj.GetComponent<SpriteRenderer>().sprite = c;
		}

		// Local zero is the stone's slot, the same target used when it was first dropped.
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_go, Vector3.zero, 8.0f, true));

		cur_go.transform.localScale = new Vector3(1f, 1f, 1f);
		cur_go.GetComponent<SpriteRenderer>().sortingOrder = 6;
		cur_go.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 7;

		// Example: with CurSwordNum 2, a rope sprite name ending in 3 gives 1, a win; ending in 1
		// gives -1; ending in 2 gives 0.
		if(WinDetection() == 1)
		{
			yield return 0;
			sMath_AudioManager.playSoundMusic("ropeMove");
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Rope, RopetherdPos, wood_speed / 2, true));
			sMath_AudioManager.SoundAudio.GetComponent<AudioSource>().clip = null;
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Wood, WoodfirstPos, wood_speed / 2, true));	

			// After round 3 this becomes 4, which takes the exit path instead of building another
			// round.
			CurSwordNum++;

			if(CurSwordNum <= 3)
			{
				yield return StartCoroutine(CreatSwordDoor());
				// Re-enabled only after CreatSwordDoor has finished, so no stone can be dragged
				// while the new ones fall.
				b_Right = true;
			}
			else if(CurSwordNum == 4)
			{
				// Cleared on a win, where the failure path sets it true before its scene change.
				sMath_GameManager.getInstance().ephemeralData.b_lastScene = false;
				b_Right = false;
				game.SetTrigger("Disappear");
				Door.GetComponent<Animator>().enabled = true;
				// Waits for the door animator's current state length before the hero walks
				// through.
				yield return new WaitForSeconds(Door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

				Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
				Mg.GetComponent<Animator>().enabled = true;
				yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, HerotherdPos, Hero_Speed, true));
				Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand1");
				Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("talk2");
				sMath_AudioManager.playVoiceMusic("dogVoice14");
				yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice14"].length);

				Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("stand1");
				// Update starts End on its next frame.
				b_next = true;
			}
		}
		else if(WinDetection() == -1)
		{
			// Input stays off for the rest of the level: b_Right is never set again on this path
			// and every stone's collider is turned off.
			b_Right = false;
			Debug.Log("Error");
			sMath_AudioManager.playSoundMusic("error");
			for (int i = 0; i < Selectstones.Length; i++)
			{
				Selectstones[i].GetComponent<BoxCollider2D>().enabled = false;
			}

			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Rope, RopefourPos, wood_speed / 2, true));
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Wood, WoodtherdPos, wood_speed / 2, true));
			sMath_AudioManager.playSoundMusic("stoneDown");

			yield return new WaitForSeconds(sMath_AudioManager.AudioClips["stoneDown"].length);

			game.SetTrigger("Disappear");
			yield return new WaitForSeconds(game.GetCurrentAnimatorStateInfo(0).length);
			Mummy.GetComponent<Animator>().enabled = true;

			yield return new WaitForSeconds(Mummy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
			yield return 0;
			ResurrectionParticle.SetActive(true);
			// A negative time scale plays the death animation backwards at half speed; 1 later
			// restores normal playback.
			Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().timeScale = -0.5f;
			Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("death", 1);
			sMath_AudioManager.playSoundMusic("MummyResurrecte");
			yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
			Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().timeScale = 1f;
			Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("fight_stand");
			yield return new WaitForSeconds(1.0f);
			Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("fight", 1);
			yield return new WaitForSeconds(0.2f);
			sMath_AudioManager.playSoundMusic("FireHit"); 
			yield return new WaitForSeconds(Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
			Mummy.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("fight_stand");

			sMath_GameManager.getInstance().ephemeralData.b_lastScene = true;
			// Update then loads the previous scene.
			b_last = true;
		}
		else if(WinDetection() == 0)
		{
			// Equal digit: the rope and wood return to their resting heights and the player can
			// try again.
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Rope, RopesecondPos, wood_speed / 2, true));
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Wood, WoodsecondPos, wood_speed / 2, true));
			b_Right = true;
		}
	}

	/// <summary>
	/// Walk-off after a win: input and the back button go off, then the scene change starts 0.5 s
	/// before the hero's Animator state length elapses.
	/// </summary>
	IEnumerator End()
	{
		sMath_GameManager.getInstance().ephemeralData.b_input = false;
		sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
		Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("walk");
		Hero.GetComponent<Animator>().enabled = true;

		yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length - 0.5f);
		AdManager.Instance.LoadPopAd();
		StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_ScrawlScene", 0.5f));
	}

	#region ClearSetSwordNum

	/// <summary>
	/// Swaps the first children of two slots picked by GetRandoms(2, 0, 3), parking each 7 units
	/// above its new slot so the drop coroutines bring it down to local zero.
	/// </summary>
	private void RandStoneNum()
	{
		int[] _stoneNum = sMath_GameManager.getInstance().GetRandoms(2, 0, 3);
		Transform tempTf1 = stonePoss[_stoneNum[0]].transform.GetChild(0);
		Transform tempTf2 = stonePoss[_stoneNum[1]].transform.GetChild(0);
		tempTf1.SetParent(stonePoss[_stoneNum[1]].transform);
		tempTf2.SetParent(stonePoss[_stoneNum[0]].transform);
		tempTf1.localPosition = new Vector3(0, 7, 0);
		tempTf2.localPosition = new Vector3(0, 7, 0);

		SetSelectStoneNum();
	}

	private void ClearSword()
	{
		Wood.transform.GetChild(0).gameObject.SetActive(false);
		Wood.transform.GetChild(1).gameObject.SetActive(false);
		Wood.transform.GetChild(2).gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the swords for the round: 1 shows child 1, 2 shows children 0 and 2, 3 shows all
	/// three; any other value leaves all hidden.
	/// </summary>
	private void SetSwordNum()
	{
		ClearSword();

		if(CurSwordNum == 1)
		{
			Wood.transform.GetChild(1).gameObject.SetActive(true);
		}
		else if(CurSwordNum == 2)
		{
			Wood.transform.GetChild(0).gameObject.SetActive(true);
			Wood.transform.GetChild(2).gameObject.SetActive(true);
		}
		else if(CurSwordNum == 3)
		{
			Wood.transform.GetChild(0).gameObject.SetActive(true);
			Wood.transform.GetChild(1).gameObject.SetActive(true);
			Wood.transform.GetChild(2).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Example: CurSwordNum 2 gives the stones NumSprites 1, 2 and 3, while SetRopeStoneNum starts
	/// the rope on NumSprites 2.
	/// </summary>
	private void SetSelectStoneNum()
	{
		Selectstones[0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = NumSprites[CurSwordNum - 1];
		Selectstones[0].GetComponent<SpriteRenderer>().sprite = stoneSprites[0];
		Selectstones[1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = NumSprites[CurSwordNum];
		Selectstones[1].GetComponent<SpriteRenderer>().sprite = stoneSprites[1];
		Selectstones[2].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = NumSprites[CurSwordNum + 1];
		Selectstones[2].GetComponent<SpriteRenderer>().sprite = stoneSprites[2];
	}

	private void SetRopeStoneNum()
	{
		ropeStoneNum.GetComponent<SpriteRenderer>().sprite = NumSprites[CurSwordNum];
	}

	#endregion

	#region WinRuleDetection

	/// <summary>
	/// Reads the single last character of the rope sprite's name as a digit and compares it with
	/// CurSwordNum: greater gives 1, smaller -1, equal 0. One of the three always holds, so -2 is
	/// never returned, and int.Parse throws if that character isn't a digit.
	/// </summary>
	private int WinDetection()
	{
		string name = ropeStoneNum.GetComponent<SpriteRenderer>().sprite.name;
		int Num = int.Parse("" + name[name.Length - 1]);
		int res = -2;
		if(Num > CurSwordNum)
		{
			res = 1;
		}
		if(Num < CurSwordNum)
		{
			res = -1;
		}
		if(Num == CurSwordNum)
		{
			res = 0;
		}
		return res;
	}

	#endregion


}
