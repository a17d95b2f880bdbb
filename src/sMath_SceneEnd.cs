/*
 * Runs the closing scene where five characters line up and a dog character comments on them. Start
 * shows the Day or night objects based on the previous scene's name, then Init spawns five
 * prefabs, names them Num0–Num4 or Num5–Num9, and turns input on once the dog's intro voice ends.
 * In Update, a released click either makes the dog talk or runs one character through show, jump,
 * show and walk in strict order. The flags b_playing and b_dogPlaying stop those sequences from
 * overlapping, and lastpos carries each character's start point from the jump to the walk back.
 */
using DragonBones;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class sMath_SceneEnd: MonoBehaviour
{

	public GameObject game;
	/// <summary>
	/// Set on mouse-down by the raycast and read on mouse-up, so a click counts only if the press
	/// hit something; it is cleared after every release.
	/// </summary>
	private GameObject cur_obj;
	//人物移动位置数组
	private Vector3[] SoldiersDestPos = new Vector3[5];
	
	/// <summary>
	/// Indices 0–4 are spawned for the first previous-scene branch and 5–9 for the second, so the
	/// array needs at least ten entries when the second branch runs.
	/// </summary>
	public GameObject[] SoldiersPrefabs;//包括Day和night的总数
	public GameObject[] Day;
	public GameObject[] night;
	public GameObject dog;

	//记录鼠标开始的坐标
	private Vector3 lastpos = Vector3.zero;

	//人物是否开始动
	private bool b_playing = true;

	/// <summary>
	/// Stays false until Init finishes, so the dog ignores clicks during the intro; dogTalking
	/// clears it while a line is playing.
	/// </summary>
	private bool b_dogPlaying = false;

	public GameObject clickpartilce;
	public GameObject clickpartilce1;

	//小手指
	public GameObject HandPoint;

	//切换到下个场景的按钮
	public GameObject GoNextScene_Button;
	private void Start()
	{
		GoNextScene_Button.GetComponent<Button>().onClick.AddListener(GoNextScene_ButtonClick);
		StartCoroutine(sMath_AudioManager.PlayBackMusic("bk1",0.3f));
		// Both this check and every later one compare against the same two scene names; if the
		// previous scene matches neither, no Day or night objects are shown.
		if(sMath_GameManager.getInstance().ephemeralData.lastname=="sMath_Scene1.1.6")
		{
			for(int i=0;i<Day.Length;i++)
			{
				Day[i].SetActive(true);
			}
		}
		else if(sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.2.6")
		{
			for(int i=0;i<night.Length;i++)
			{
				night[i].SetActive(true);
			}
		}
		// Line-up spots in local space under game, left to right; slot i is used for prefab i in
		// the first branch and for prefab i+5 in the second.
		SoldiersDestPos[0] = new Vector3(-4.54f,-1.13f,0);
		SoldiersDestPos[1] = new Vector3(-1.91f,-0.87f,0);
		SoldiersDestPos[2] = new Vector3(0.48f,-0.8f,0);
		SoldiersDestPos[3] = new Vector3(3f,-0.73f,0);
		SoldiersDestPos[4] = new Vector3(5.17f,-1.13f,0);
		StartCoroutine(Init());
	}
	private void Update()
	{
		if (sMath_GameManager.getInstance().ephemeralData.b_input)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Only the object hit on press is remembered; what lies under the cursor on
				// release is not checked again.
				cur_obj = sMath_GameManager.getInstance().RayCast_obj();
				
				if (sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.1.6")
				{
                    sMath_GameManager.getInstance().PlayParticle(clickpartilce1);
				}
				else if (sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.2.6")
				{
                    sMath_GameManager.getInstance().PlayParticle(clickpartilce);
                }
				sMath_AudioManager.playSoundMusic("click1",1.0f);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				if (cur_obj != null)
				{		

					///狗点击
					if (cur_obj.name == "dog4fen3")
					{

						if (b_dogPlaying)
						{		
							StartCoroutine(dogTalking());
						}	
					}					
					else if (b_playing)
					{		
						// Hiding the hint on the first character click is what later lets
						// playAction show the next-scene button.
						if (HandPoint.activeSelf)
						{		
							HandPoint.SetActive(false);
						}
						//人物动作
						StartCoroutine(playAction(ActionShow(cur_obj),Actionjump(cur_obj),ActionShow(cur_obj),ActionWalk(cur_obj)));
						
					}
				}
				//把当前选中的物体置空
				cur_obj = null;
			}
		}
	}
	/// <summary>
	/// 初始化
	/// </summary>
	IEnumerator Init()
	{
		// The two branches differ only in prefab offset and animation names: the second branch
		// prefixes every animation with the character's digit, e.g. "7stand" for Num7.
		if (sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.1.6")
		{
			for (int i = 0; i < 5; i++)
			{
				GameObject cur_go = Instantiate(SoldiersPrefabs[i]);
				cur_go.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play("stand");
				cur_go.name = "Num" + i;
				//添加碰撞体
				BoxCollider2D cur_collider = cur_go.AddComponent<BoxCollider2D>();
				// The box is 1.8 by 3 and raised 1.3 above the pivot, so it runs from -0.2 to 2.8
				// and covers the character standing on its origin.
				cur_collider.offset = new Vector2(0,1.3f);
				cur_collider.size = new Vector2(1.8f,3);
				cur_go.transform.SetParent(game.transform);
				cur_go.transform.localPosition = SoldiersDestPos[i];
			}

			yield return new WaitForSeconds(1);
			dog.GetComponent<UnityArmatureComponent>().animation.Play("talk");
			//播放第一句狗的语音
			sMath_AudioManager.playVoiceMusic("dogVoice22",1);
			// The wait uses the clip's own length, so the dog stays in "talk" until the voice line
			// is done.
			yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice22"].length);
		}
		else if(sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.2.6")
		{
			for(int i=0;i<5;i++)
			{
				GameObject cur_go = Instantiate(SoldiersPrefabs[i+5]);
				int curnum = i + 5;
				cur_go.name = "Num" + curnum;
				cur_go.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.Play(curnum + "stand");
				//添加碰撞体
				BoxCollider2D cur_collider = cur_go.AddComponent<BoxCollider2D>();
				cur_collider.offset = new Vector2(0, 1.3f);
				cur_collider.size = new Vector2(1.8f, 3);
				cur_go.transform.SetParent(game.transform);
				cur_go.transform.localPosition= SoldiersDestPos[i];
			}
			yield return new WaitForSeconds(1);
			dog.GetComponent<UnityArmatureComponent>().animation.Play("talk");
			//播放第一句狗的语音
			sMath_AudioManager.playVoiceMusic("dogVoice39",1);
			yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice39"].length);
		}
		// Reached in every case, even when neither branch matched, so input is always enabled at
		// the end of Init.
		dog.GetComponent<UnityArmatureComponent>().animation.Play("stand");
		yield return new WaitForSeconds(1);
		// 手指出现
		HandPoint.SetActive(true);
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
		b_dogPlaying = true;
	}
	/// <summary>
	/// The default clip is used when no name is passed; any name passed must be a key in AudioClips
	/// or the length lookup fails before the smile plays.
	/// </summary>
	IEnumerator dogTalking(string clicpName = "dogVoice38")
	{
		b_dogPlaying = false;
		dog.GetComponent<UnityArmatureComponent>().animation.Play("talk");
		sMath_AudioManager.playVoiceMusic(clicpName,1);
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips[clicpName].length);
		dog.GetComponent<UnityArmatureComponent>().animation.Play("smile");
		yield return new WaitForSeconds(2);
		dog.GetComponent<UnityArmatureComponent>().animation.Play("stand");
		b_dogPlaying = true;
	}


	/// <summary>
	/// 播放动作
	/// </summary>
	IEnumerator playAction(params IEnumerator[] values)
	{
		// Blocks new character clicks in Update until every action below has finished, which also
		// keeps the shared lastpos from being overwritten mid-sequence.
		b_playing = false;
		for (int i = 0; i < values.Length; i++)
		{			
			// Each step is awaited, so show, jump, show and walk run one after another rather than
			// at the same time.
			yield return StartCoroutine(values[i]);
		}
		b_playing = true;
		// The hint is always hidden by the time a sequence runs, so the button appears after the
		// first completed sequence.
		if (!HandPoint.activeSelf)
		{
			GoNextScene_Button.SetActive(true);
		}
	}

	/// <summary>
	/// 人物出现
	/// </summary>
	IEnumerator ActionShow(GameObject cur_go)
	{
		// Every spawned prefab is expected to keep its DragonBones armature on its first child.
		UnityArmatureComponent cur_Armature = cur_go.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
		if(sMath_GameManager.getInstance().ephemeralData.lastname=="sMath_Scene1.1.6")
		{
			cur_Armature.animation.Play("show",1);
			// Waits one frame after Play so lastAnimationState holds the newly started "show"
			// state before its totalTime is read.
			yield return 0;
			yield return new WaitForSeconds(cur_Armature.animation.lastAnimationState.totalTime);
			cur_Armature.animation.Play("stand");
		}
		else if(sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.2.6")
		{
			// The last digit of the name picks the animation set; for "Num8" cur_c is '8' and the
			// clip played is "8show".
			char cur_c = cur_go.name[cur_go.name.Length - 1];
			cur_Armature.animation.Play(cur_c+"show", 1);
			yield return 0;
			yield return new WaitForSeconds(cur_Armature.animation.lastAnimationState.totalTime);
			cur_Armature.animation.Play(cur_c+"stand");
		}

	}

	/// <summary>
	/// 人物跳跃
	/// </summary>
	IEnumerator Actionjump(GameObject cur_go)
	{	
		// Characters on the left (0, 1, 5, 6) get x scale -1 and those on the right (3, 4, 8, 9)
		// get 1; the middle ones, Num2 and Num7, keep their current scale.
		if (cur_go.name== "Num0" || cur_go.name == "Num1" || cur_go.name == "Num5" || cur_go.name == "Num6")
		{
			cur_go.transform.localScale = new Vector3(-1,1,1);
		}
		if (cur_go.name == "Num3" || cur_go.name == "Num4" || cur_go.name == "Num8" || cur_go.name == "Num9")
		{
			cur_go.transform.localScale = new Vector3(1, 1, 1);
		}
		UnityArmatureComponent cur_Armature = cur_go.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
		//记录现在人物坐标
		lastpos = cur_go.transform.localPosition;
		// Draws the jumping character above the others; ActionWalk sets it back to 4.
		cur_Armature.sortingOrder = 5;		
		b_dogPlaying = true;

		// The dog line is chosen by the character's digit: for Num3, CharToInt('3') gives 3 and
		// the clip "Num3" is played. It runs alongside the jump and is not awaited.
		StartCoroutine(dogTalking("Num"+CharToInt(cur_go.name[cur_go.name.Length-1])));

		if(sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.1.6")
		{
			cur_go.GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(0,-3.3f), 1, -20);				
			cur_Armature.animation.Play("jump_fall",1);
			// The fixed one-second wait is the jump time given to ParabolicTo, after which the
			// landing sound and "stand" play.
			yield return new WaitForSeconds(1f);
			sMath_AudioManager.playSoundMusic("jumpDown", 1);
			cur_Armature.animation.Play("stand");		
		}
		else if(sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.2.6")
		{
			char cur_c = cur_go.name[cur_go.name.Length - 1];
			cur_go.GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(0,-3.3f), 1, -20);
			cur_Armature.animation.Play(cur_c+"jump_fall",1);
			yield return new WaitForSeconds(1f);
			sMath_AudioManager.playSoundMusic("jumpDown", 1);
			cur_Armature.animation.Play(cur_c+"stand");
		}
	}
	/// <summary>
	/// 人物从跳跃至靠边的位置
	/// </summary>
	IEnumerator ActionWalk(GameObject cur_go)
	{
		// Scales are the reverse of those set in Actionjump, so each character turns back toward
		// where it came from.
		if (cur_go.name == "Num0" || cur_go.name == "Num1" || cur_go.name == "Num5" || cur_go.name == "Num6")
		{
			cur_go.transform.localScale = new Vector3(1, 1, 1);
		}
		if (cur_go.name == "Num3" || cur_go.name == "Num4" || cur_go.name == "Num8" || cur_go.name == "Num9")
		{
			cur_go.transform.localScale = new Vector3(-1, 1, 1);
		}
		UnityArmatureComponent cur_Armature = cur_go.transform.GetChild(0).GetComponent<UnityArmatureComponent>();

		if(sMath_GameManager.getInstance().ephemeralData.lastname=="sMath_Scene1.1.6")
		{
			cur_Armature.animation.Play("walk");
			// Awaited so "stand" plays only after the character is back at lastpos.
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_go, lastpos, 2f, true));
			cur_Armature.animation.Play("stand");	
		}
		else if(sMath_GameManager.getInstance().ephemeralData.lastname == "sMath_Scene1.2.6")
		{
			char cur_c = cur_go.name[cur_go.name.Length - 1];
			// In the second set only Num7 and Num9 use a run animation; the rest walk.
			if (cur_go.name == "Num7" || cur_go.name == "Num9")
			{
				cur_Armature.animation.Play(cur_c+"run");
			}
			else
			{
				cur_Armature.animation.Play(cur_c+"walk");
			}
			yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_go, lastpos, 2f, true));
			cur_Armature.animation.Play(cur_c+"stand");
		}
		cur_Armature.sortingOrder = 4;
		// Resets facing for every character, including the middle ones whose scale Actionjump
		// never set.
		cur_go.transform.localScale = new Vector3(1,1,1);
		
	}
	/// <summary>
	/// Turns one digit character into its value, e.g. '5' gives 5; Int32.Parse throws a
	/// FormatException for a non-digit.
	/// </summary>
	int CharToInt(char c)
    {
		string tempstring = new string(c,1);
		return Int32.Parse(tempstring);
    }
	/// <summary>
	/// 进入下个场景
	/// </summary>
	void GoNextScene_ButtonClick()
	{
		// The listener is removed right after the change starts, so further clicks on the button
		// start no second scene change.
		StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.1", 0.5f));
		GoNextScene_Button.GetComponent<Button>().onClick.RemoveListener(GoNextScene_ButtonClick);
	}
}
