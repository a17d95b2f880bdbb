/*
 * Runs a face-coloring exercise. Init plays the wand and hero intro and enables input; the first
 * pharaoh click runs ToScrawl, which opens the coloring view and enables the pen's collider.
 * Update and LateUpdate let the pen be dragged, and dropping it near a face target paints that
 * part in Cur_Color. When no part is left unpainted, IsRight sends the game to End, which spawns a
 * wand that changes scene, or to ColorToClear, which resets the face. The shared
 * ephemeralData.b_input flag is turned off during each scripted sequence to block clicks.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class sMath_ScrawlScene : MonoBehaviour
{
	public GameObject pharaoh;
	public GameObject pharaohFace;
	public Animator bg;
	public Animator talk;
	public GameObject[] PharaohFaceDestPos;
	public GameObject[] PharaohFaceDestColor;
	public GameObject pen;
	public GameObject ColorBackGround;
	public Sprite[] ColorbgSprite;
	public Sprite[] PenSprite;
	public GameObject dogHead;
	public Animator headTexture;
	public GameObject wand;
	public GameObject[] ColorsChoose;
	public GameObject Hero;

	public GameObject ClickParticle;
	public GameObject HandPoint;

	public GameObject rightparticle;

	public GameObject wandprefab;//鞭子预设


	private GameObject cur_obj;
	private float Hero_Speed = 2;
	/// <summary>
	/// True until the first pharaoh click; that click opens the coloring view, and later clicks
	/// only replay the pharaoh's animation.
	/// </summary>
	private bool b_ToScrawl = true;
	private Vector3 HerofirstPos = new Vector3(-6, -7, 0);
	private Vector3 HerosecondPos = new Vector3(-2.8f, -4.2f, 0);

	/// <summary>
	/// Set when the press lands on the pen and cleared on every release; LateUpdate drags only
	/// while it is true.
	/// </summary>
	private bool ismove;//移动中
	private bool b_win;//赢了
	/// <summary>
	/// Set only at the end of End, so the spawned wand cannot change the scene before the hero's
	/// line finishes.
	/// </summary>
	private bool b_next;
	//画笔第一个位置
	private Vector3 PenfirstPos = new Vector3(-4.28f, 1.09f, 0);
	/// <summary>
	/// Vector3.zero means no drag sample yet; it is reset on every release so a new drag starts
	/// without a jump.
	/// </summary>
	private Vector3 lastMousePosition = Vector3.zero;
	/// <summary>
	/// Cleared while pharaoh_click plays, so a click during the animation is ignored.
	/// </summary>
	private bool b_pharaohClick = true;
	/// <summary>
	/// Must be one of the five keys added in Start, because UpdateColor and the painting step look
	/// it up in both dictionaries.
	/// </summary>
	public string Cur_Color = "blue";
	/// <summary>
	/// Maps a color name to its slot in ColorbgSprite, PenSprite and ColorsChoose, which must line
	/// up in this order.
	/// </summary>
	private Dictionary<string, int> StringToIndex = new Dictionary<string, int>();
	private Dictionary<string, Color> StringToColor = new Dictionary<string, Color>();
	void Start()
	{
		StringToIndex.Add("blue", 0);
		StringToIndex.Add("green", 1);
		StringToIndex.Add("red", 2);
		StringToIndex.Add("pink", 3);
		StringToIndex.Add("yellow", 4);
		StringToColor.Add("blue", new Color(0.39f, 0.82f, 0.99f, 1));
		StringToColor.Add("green", new Color(0.32f, 0.55f, 0.58f, 1));
		StringToColor.Add("red", new Color(0.98f, 0.47f, 0.62f, 1));
		StringToColor.Add("pink", new Color(0.98f, 0.8f, 0.67f, 1));
		StringToColor.Add("yellow", new Color(1, 0.93f, 0.43f, 1));
		StartCoroutine(Init());
	}
	void Update()
	{
		if (sMath_GameManager.getInstance().ephemeralData.b_input)
		{
			//点击
			if (Input.GetMouseButtonDown(0))
			{
				// Every raycast hit is expected to have a parent, since its parent's name is read
				// right away.
				cur_obj = sMath_GameManager.getInstance().RayCast_obj();
				if (cur_obj != null)
				{
					// Palette entries are recognised by being children of an object named
					// ColorBackGround, not by their own names.
					string parent_name = cur_obj.transform.parent.name;
					if (cur_obj.name == "pen")
					{
						ismove = true;
						sMath_GameManager.getInstance().PlayParticle(ClickParticle);
						sMath_AudioManager.playSoundMusic("click2", 1f);
						cur_obj.transform.localScale = new Vector3(0.9f, 0.9f, 1);
					}
					//点击空白处
					else if (parent_name == "ColorBackGround")
					{
						// A press on any palette child sends the pen back to its rest spot; the
						// color itself changes on release.
						StartCoroutine(MoveToFirstPos());
					}
					if (cur_obj.name == "curWand")
					{
						cur_obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
					}
				}
			}
			//抬起
			else if (Input.GetMouseButtonUp(0))
			{
				if (cur_obj != null)
				{
					string parent_name = cur_obj.transform.parent.name;
					//选择鞭子
					if (cur_obj.name == "curWand" && b_next)
					{
						// The scene change runs only after End has set b_next; earlier wand clicks
						// do nothing on release.
						sMath_GameManager.getInstance().PlayParticle(ClickParticle);
						sMath_AudioManager.playSoundMusic("click5", 1f);
						cur_obj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        AdManager.Instance.LoadPopAd();
                        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.6", 0.5f));
					}
					//点击法老
					else if (cur_obj.name == "pharaoh" && b_pharaohClick)
					{
						sMath_GameManager.getInstance().PlayParticle(ClickParticle);
						sMath_AudioManager.playSoundMusic("click2", 1f);
						// The first pharaoh click opens the coloring view, and later clicks only
						// play the pharaoh's click animation.
						if (b_ToScrawl)
						{
							StartCoroutine(ToScrawl());
						}
						else
						{
							StartCoroutine(pharaoh_click());
						}
						
					}
					//调色板上颜色的选择
					else if (parent_name == "ColorBackGround")
					{
						// The palette object's own name becomes the color, so palette children
						// must be named after the dictionary keys.
						Debug.Log("选择颜色");
						sMath_GameManager.getInstance().PlayParticle(ClickParticle);
						sMath_AudioManager.playSoundMusic("click2", 1f);
						Cur_Color = cur_obj.name;
						UpdateColor();
					}
					//将画笔放脸上
					else if (cur_obj.name == "pen")
					{
						// The pen's first child is tested against each target within 0.2; only the
						// first match in array order is painted.
						for (int i = 0; i < PharaohFaceDestPos.Length; i++)
						{
							if (sMath_GameManager.getInstance().GetTwoObjLenth(cur_obj.transform.GetChild(0).gameObject, PharaohFaceDestPos[i], 0.2f))
							{
								sMath_GameManager.getInstance().PlayParticle(rightparticle, PharaohFaceDestPos[i]);
								sMath_AudioManager.playSoundMusic("click3", 1f);
								// The SpriteRenderer painted is on the target's parent, while the
								// win checks read PharaohFaceDestColor.
								PharaohFaceDestPos[i].transform.parent.GetComponent<SpriteRenderer>().color = StringToColor[Cur_Color];
								// The answer is checked only once every part is painted; partly
								// painted faces give no feedback.
								if (GetAllColorTo())
								{
									if (IsRight())
									{
										Debug.Log("正确");
										StartCoroutine(End());
									}
									else
									{
										StartCoroutine(ColorToClear());
										Debug.Log("原来好像不是这个颜色吧？");
									}
								}
								break;
							}
						}
						cur_obj.transform.localScale = new Vector3(1, 1, 1);
					}
				}
				// Cleared for any release, even one with no hit, so the pen never keeps moving
				// after the button is let go.
				ismove = false;
				cur_obj = null;
				lastMousePosition = Vector3.zero;
			}
		}

	}
	/// <summary>
	/// 拖动画笔
	/// </summary>
	void LateUpdate()
	{
		if (ismove)
		{
			// On the first frame of a drag the mouse position is only recorded; movement starts
			// from the next frame.
			if (lastMousePosition != Vector3.zero)
			{
				// Moving the pen by the change in cursor world position keeps the grab offset, so
				// the pen does not snap its center to the cursor.
				Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
				if (cur_obj != null)
				{
					cur_obj.transform.position += offset;
				}
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}
	/// <summary>
	/// 初始化
	/// </summary>
	IEnumerator Init()
	{
		wand.GetComponent<Animator>().enabled = true;
		// Each wait is the current Animator state's length plus one second of pause.
		yield return new WaitForSeconds(wand.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + 1);
		wand.GetComponent<Animator>().SetTrigger("playing");
		yield return new WaitForSeconds(wand.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + 1);
		Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
		// Awaited, so the hero speaks only after reaching HerosecondPos at Hero_Speed.
		yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, HerosecondPos, Hero_Speed, true));
		Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk2");
		//说对不起，我不知道这是一个画笔
		sMath_AudioManager.playVoiceMusic("dogVoice17", 1);
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice17"].length);
		Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk4");
		yield return new WaitForSeconds(Hero.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
		// Sets up the palette and pen sprites for the starting color "blue" before input is turned
		// on.
		UpdateColor();
		HandPoint.SetActive(true);
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
	}
	/// <summary>
	/// Blocks further pharaoh clicks until the one-shot click animation ends and the pharaoh is
	/// back to "sleep".
	/// </summary>
	IEnumerator pharaoh_click()
	{
		b_pharaohClick = false;
		pharaoh.GetComponent<UnityArmatureComponent>().animation.Play("click", 1);
		yield return new WaitForSeconds(pharaoh.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
		pharaoh.GetComponent<UnityArmatureComponent>().animation.Play("sleep");
		b_pharaohClick = true;
	}
	/// <summary>
	/// Clears b_ToScrawl first so this setup runs once, and turns input off until the coloring view
	/// is ready.
	/// </summary>
	IEnumerator ToScrawl()
	{
		b_ToScrawl = false;
		sMath_GameManager.getInstance().ephemeralData.b_input = false;
		HandPoint.SetActive(false);
		yield return StartCoroutine(pharaoh_click());
		//主角教涂色，并有遮罩背景
		bg.enabled = true;
		Hero.SetActive(false);
		yield return new WaitForSeconds(bg.GetCurrentAnimatorStateInfo(0).length);
		//教
		talk.enabled = true;
		yield return new WaitForSeconds(talk.GetCurrentAnimatorStateInfo(0).length);
		sMath_AudioManager.playVoiceMusic("dogVoice16", 1);
		dogHead.GetComponent<UnityArmatureComponent>().animation.Play("talk");
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice16"].length);
		dogHead.GetComponent<UnityArmatureComponent>().animation.Play("laugh");
		talk.SetTrigger("noshow");

		//显示法老脸的颜色选择
		pharaohFace.GetComponent<Animator>().enabled = true;
		// Waits a frame so the newly enabled Animator has entered its state before its length is
		// read.
		yield return 0;
		yield return new WaitForSeconds(pharaohFace.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		pen.GetComponent<BoxCollider2D>().enabled = true;
		//消失鞭子
		Destroy(wand);
		//教游戏
		headTexture.enabled = true;
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
	}

	/// <summary>
	/// 通关
	/// </summary>
	IEnumerator End()
	{
		// Input stays off until the wand can be clicked, so the pen cannot be dropped again during
		// the ending.
		b_win = true;
		sMath_GameManager.getInstance().ephemeralData.b_input = false;
		yield return StartCoroutine(MoveToFirstPos());
		pen.GetComponent<BoxCollider2D>().enabled = false;
		headTexture.gameObject.SetActive(false);
		bg.SetTrigger("Exit");
		// The 0.5 s wait plus the wait after it adds up to the length of the background's state
		// after the Exit trigger, with the hero shown halfway through.
		yield return new WaitForSeconds(0.5f);
		//开始
		Hero.SetActive(true);
		yield return new WaitForSeconds(bg.GetCurrentAnimatorStateInfo(0).length-0.5f);
		GameObject curWand = Instantiate(wandprefab);
		curWand.transform.SetParent(gameObject.transform);
		// Update finds the wand by this exact name.
		curWand.name = "curWand";
		yield return new WaitForSeconds(3);
		Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");
		sMath_AudioManager.playVoiceMusic("dogVoice18", 1);
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice18"].length);
		Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand2");
		// The wand becomes clickable only after the hero's line, with its animation stopped.
		curWand.GetComponent<BoxCollider2D>().enabled = true;
		curWand.GetComponent<Animator>().enabled = false;
		b_next = true;
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
	}
	/// <summary>
	///把笔刷砸备用块上
	/// </summary>
	IEnumerator MoveToFirstPos()
	{
		// Vector3.MoveTowards stops exactly on the target, so the loop ends. At 8 units per
		// second, a 4-unit gap takes about half a second.
		while (pen.transform.position != PenfirstPos)
		{
			pen.transform.position = Vector3.MoveTowards(pen.transform.position, PenfirstPos, 8 * Time.deltaTime);
			yield return 0;
		}
	}
	/// <summary>
	/// 颜色变回白色
	/// </summary>
	IEnumerator ColorToClear()
	{
		// Input is blocked until the face has been cleared and its show animation has finished.
		sMath_GameManager.getInstance().ephemeralData.b_input = false;
		sMath_AudioManager.playVoiceMusic("dogVoice15", 1);
		yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice15"].length);
		// Not awaited: the pen heads back while the face is being reset.
		StartCoroutine(MoveToFirstPos());
		for (int i = 0; i < PharaohFaceDestColor.Length; i++)
		{
			PharaohFaceDestColor[i].GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		}
		// The show trigger replays the face's entry animation after all parts are turned back to
		// white.
		pharaohFace.GetComponent<Animator>().enabled = true;
		pharaohFace.GetComponent<Animator>().SetTrigger("show");
		yield return 0;
		yield return new WaitForSeconds(pharaohFace.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
	}
	/// <summary>
	/// The selected palette entry is drawn 1.2 times larger and the others at normal size; an
	/// unknown Cur_Color throws KeyNotFoundException.
	/// </summary>
	public void UpdateColor()
	{	
		ColorBackGround.GetComponent<SpriteRenderer>().sprite = ColorbgSprite[StringToIndex[Cur_Color]];
		pen.GetComponent<SpriteRenderer>().sprite = PenSprite[StringToIndex[Cur_Color]];
		// Runs over exactly five entries, so ColorsChoose needs at least five.
		for(int i=0;i<5;i++)
		{
			if (StringToIndex[Cur_Color]==i)
			{
				ColorsChoose[i].transform.localScale = new Vector3(1.2f, 1.2f, 1);
			}
			else
			{
				ColorsChoose[i].transform.localScale = new Vector3(1, 1, 1);
			}
		}
	}
	/// <summary>
	/// 验证颜色是否正确
	/// </summary>
	bool IsRight()
	{
		// Parts 0–3 must be blue, 4–6 yellow, 7 green and 8 pink; parts past index 8 are not
		// checked, and the first mismatch stops the loop.
		bool b_result = true;
		for (int i = 0; i < PharaohFaceDestColor.Length; i++)
		{
			Color TempColor = PharaohFaceDestColor[i].GetComponent<SpriteRenderer>().color;
			// Comparisons use exact Color equality, so each part must hold the exact value from
			// StringToColor.
			if (i <= 3)
			{
				if(TempColor != StringToColor["blue"])
				{
					b_result = false;
					break;
				}
			}
			else if (i >=4&&i<=6)
			{
				if (TempColor != StringToColor["yellow"])
				{
					b_result = false;
					break;
				}
			}
			else if(i==7)
			{
				if (TempColor != StringToColor["green"])
				{
					b_result = false;
					break;
				}
			}
			else if (i == 8)
			{
				if (TempColor != StringToColor["pink"])
				{
					b_result = false;
					break;
				}
			}
		}
		return b_result;
	}
	/// <summary>
	/// A part counts as unpainted while its green channel is exactly 1, as with the white set by
	/// ColorToClear; none of the five palette colors has green at 1.
	/// </summary>
	bool GetAllColorTo()
	{
		bool b_result = true;
		for (int i = 0; i < PharaohFaceDestColor.Length; i++)
		{
			if (PharaohFaceDestColor[i].GetComponent<SpriteRenderer>().color.g == 1)
			{
				b_result = false;
				break;
			}
		}
		return b_result;
	}
}
