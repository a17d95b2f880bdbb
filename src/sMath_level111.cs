/*
 * Runs an intro scene. Two seconds in, a scripted dog-and-chief exchange plays, then a masked
 * dialogue box shows five chief lines one at a time. Update turns the coroutines' flags into next
 * steps: b_TalkKuang asks for the next box line, and b_next lets a tap on empty space load
 * sMath_Scene1.1.2. Taps are raycast on press and acted on at release, either animating grass or
 * replaying the box lines from the chief.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DragonBones;
public class sMath_level111 : MonoBehaviour {
	public GameObject Hero;//狗狗主角
	UnityArmatureComponent heroArmature;
	UnityArmatureComponent chiefArmature;//酋长
	public GameObject chief;//酋长主角
	public GameObject Mask;//遮罩
	public UnityArmatureComponent[] grass;//草动的效果
	public SpriteRenderer lineNumPos;//对话框编号
	public SpriteRenderer NumPos;//对话文字
	public Sprite[] lineNumSprite;//对话框编号
	public Sprite[] NumSprite;//对话文字
	/// <summary>
	/// Object hit by the ray at mouse press; used and cleared at release.
	/// </summary>
	GameObject cur_obj;
	bool b_TalkKuang;//游戏开始时加载该开关，默认弹出对话
	/// <summary>
	/// Set when the dialogue box closes; only then does a tap on empty space change scene.
	/// </summary>
	bool b_next;
	int CurNum;//对话节点
    /// <summary>
    /// Set by a chief tap so the next box line shows the skip button and replays the box's show
    /// animation.
    /// </summary>
    bool b_Second;
    public GameObject Button_skip;
	public GameObject clickparticle;
	// Use this for initialization
	void Start () {
		heroArmature=Hero.GetComponent<UnityArmatureComponent> ();
		chiefArmature=chief.GetComponent<UnityArmatureComponent> ();
        Button_skip.GetComponent<Button>().onClick.AddListener(Button_SkipClick); ;
		StartCoroutine (Init());
	}
	

	// Update is called once per frame
	void Update () {
		// Taps are ignored until Init sets the shared b_input flag, which the scene loaders clear
		// again.
		if (sMath_GameManager.getInstance().ephemeralData.b_input == true)
		{
			if (b_TalkKuang == true)
			{
				// Clearing the flag first starts one ShowTalkKuang per request; the coroutine
				// raises it again when another line is due.
				b_TalkKuang = false;
				StartCoroutine(ShowTalkKuang(CurNum));
			}
				if(Input.GetMouseButtonDown(0))
			{
				
				cur_obj=sMath_GameManager.getInstance ().RayCast_obj();//射线检测

			}else if(Input.GetMouseButtonUp(0))
			{
				if(cur_obj!=null)
				{
					if (cur_obj.name=="grass1") {
                        sMath_AudioManager.playSoundMusic("click2", 1f);
						StartCoroutine (ClickGrass1());
					} else if (cur_obj.name=="grass2") {
                        sMath_AudioManager.playSoundMusic("click2", 1f);
						StartCoroutine (ClickGrass2());
					}else if(cur_obj.name=="chief")
					{
						// Replays the box lines from index 0; the collider stays off until the
						// close sequence enables it again.
						b_Second = true;
						b_next = false;
						chief.GetComponent<BoxCollider2D> ().enabled = false;
						CurNum=0;
                        sMath_AudioManager.playSoundMusic("click2", 1f);
						StartCoroutine(ChiefClick());
					}
				}else{
					// After the close, a tap on empty space shows a particle, asks for a pop-up ad
					// and changes scene after a 0.5 s hold.
					if (b_next) {
						b_next=false;
						sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        AdManager.Instance.LoadPopAd();
						StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.2",0.5f));
					}
				}
				cur_obj=null;
			}
		}
	}

	/// <summary>
	/// Both grass animations stop first; one frame later input opens and the hero Animator starts.
	/// </summary>
	IEnumerator Init(){
		grass [0].animation.Stop(null);
		grass [1].animation.Stop(null);
		yield return 0;
		sMath_GameManager.getInstance().ephemeralData.b_input = true;
		Hero.GetComponent<Animator> ().enabled = true;
		yield return new WaitForSeconds (2.0f);
		StartCoroutine (talkScene1 ());
	}
	/// <summary>
	/// Each step plays an animation, starts a voice clip and waits that clip's length from
	/// AudioClips before the next speaker. The chief collider stays off meanwhile so it cannot be
	/// tapped mid-talk.
	/// </summary>
	IEnumerator talkScene1 (){
		chief.GetComponent<BoxCollider2D> ().enabled = false;
		heroArmature.animation.Play ("stand1");
		yield return new WaitForSeconds (heroArmature.animation.lastAnimationState.totalTime);
		heroArmature.animation.Play ("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice1", 1f);
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["dogVoice1"].length);
		heroArmature.animation.Play ("stand1");
		chiefArmature.animation.Play ("sigh_sit");
        sMath_AudioManager.playVoiceMusic("chiefVoice1", 1f);
		yield return new WaitForSeconds (1.0f);
		chiefArmature.animation.Play ("talk_sit");
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["chiefVoice1"].length);
		chiefArmature.animation.Play ("chief");
		heroArmature.animation.Play ("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice2", 1f);
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["dogVoice2"].length);
		heroArmature.animation.Play ("stand1");
		chiefArmature.animation.Play ("talk_sit");
        sMath_AudioManager.playVoiceMusic("chiefVoice2", 1f);
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["chiefVoice2"].length);
		chiefArmature.animation.Play ("chief");
		heroArmature.animation.Play ("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice3", 1f);
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["dogVoice3"].length);
		heroArmature.animation.Play ("stand1");
		chiefArmature.animation.Play ("talk_sit");
        sMath_AudioManager.playVoiceMusic("chiefVoice4", 1f);
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["chiefVoice4"].length);
		chiefArmature.animation.Play ("chief");
		heroArmature.animation.Play ("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice5", 1f);
		yield return new WaitForSeconds (sMath_AudioManager.AudioClips["dogVoice5"].length);
		heroArmature.animation.Play ("stand1");
		StartCoroutine (talkScene2 ());

	}
	/// <summary>
	/// The first call enables the Mask Animator; later calls, from ChiefClick, retrigger it with
	/// playing.
	/// </summary>
	IEnumerator talkScene2 (){
		if (Mask.GetComponent<Animator> ().enabled == false) {
			Mask.GetComponent<Animator> ().enabled = true;
		} else {
			Mask.GetComponent<Animator> ().SetTrigger("playing");
		}
		yield return new WaitForSeconds (Mask.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
		yield return StartCoroutine (ShowTalkKuang (CurNum));
	}
	/// <summary>
	/// The first branch runs once, while the box Animator is still disabled: it plays chiefVoice5
	/// and moves CurNum to 1. Later calls play chiefVoice(CurNum + 5), so CurNum 1 to 4 give
	/// chiefVoice6 to chiefVoice9, and a replay from 0 starts at chiefVoice5. After each line
	/// b_TalkKuang asks Update for the next one until CurNum reaches 5 and the close runs.
	/// </summary>
	IEnumerator ShowTalkKuang(int cur_num){
		UnityArmatureComponent chiefArmature = chief.GetComponent<UnityArmatureComponent> ();
		if (Mask.transform.GetChild (0).GetComponent<Animator> ().enabled == false) {
			lineNumPos.sprite = lineNumSprite [cur_num];
			NumPos.sprite = NumSprite [cur_num];
			Mask.transform.GetChild (0).GetComponent<Animator> ().enabled = true;
			yield return new WaitForSeconds (Mask.transform.GetChild (0).GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
			chiefArmature.animation.Play ("talk_sit");
            sMath_AudioManager.playVoiceMusic("chiefVoice5", 1f);
			yield return new WaitForSeconds (sMath_AudioManager.AudioClips["chiefVoice5"].length);
			chiefArmature.animation.Play ("chief");
			yield return new WaitForSeconds (1.0f);
			CurNum++;
			b_TalkKuang = true;
		}else if(Mask.transform.GetChild (0).GetComponent<Animator> ().enabled == true){
			
			if (CurNum <= 4) {
				lineNumPos.sprite = lineNumSprite [cur_num];
				NumPos.sprite = NumSprite [cur_num];
				if (b_Second == true) {
                    Button_skip.SetActive(true);
					b_Second=false;
					Mask.transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("show");
					yield return new WaitForSeconds (Mask.transform.GetChild (0).GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
				}
				chiefArmature.animation.Play ("talk_sit");
				int cur_i = CurNum + 5;
                sMath_AudioManager.playVoiceMusic("chiefVoice" +cur_i, 1f);
				yield return new WaitForSeconds (sMath_AudioManager.AudioClips["chiefVoice" +cur_i].length);
				chiefArmature.animation.Play ("chief");
				yield return new WaitForSeconds (1.0f);
				CurNum++;
				if (CurNum != 5) {
					b_TalkKuang = true;
				}

			}

			// Close: hides the skip button, exits the box and then the mask, re-enables the chief
			// collider and plays the dog's closing line.
			if(CurNum==5){
                if (Button_skip.activeSelf)
                {
                    Button_skip.SetActive(false);
                }
				Mask.transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("Exit");
				yield return new WaitForSeconds (Mask.transform.GetChild (0).GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
				chiefArmature.animation.Play ("chief");
				chief.GetComponent<BoxCollider2D> ().enabled = true;
				b_TalkKuang = false;
				Mask.GetComponent<Animator> ().SetTrigger ("Exit");
				yield return new WaitForSeconds (Mask.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
				Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");
                sMath_AudioManager.playVoiceMusic("dogVoice6", 1f);
				yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice6"].length);
				Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
				// A tap on the chief during the close restarts CurNum at 0, and the replay's own
				// close sets b_next.
				b_next=CurNum==5;
			}
		}
	}
	/// <summary>
	/// Plays click_sit once, then reruns talkScene2, which retriggers the mask and shows line
	/// CurNum, reset to 0 by Update.
	/// </summary>
	IEnumerator ChiefClick(){
		chief.GetComponent<UnityArmatureComponent> ().animation.Play ("click_sit",1);
		yield return new WaitForSeconds(chief.GetComponent<UnityArmatureComponent> ().animation.lastAnimationState.totalTime);
		chief.GetComponent<UnityArmatureComponent> ().animation.Play ("chief");
		StartCoroutine (talkScene2 ());
	}
	/// <summary>
	/// Plays the tap animation once and stops it after its total time.
	/// </summary>
	IEnumerator ClickGrass1(){
		grass [0].animation.Play ("grass01_click");
		yield return new WaitForSeconds (grass [0].animation.lastAnimationState.totalTime);
		grass [0].animation.Stop(null);
	}
	IEnumerator ClickGrass2(){
		grass [1].animation.Play ("grass02_click");
		yield return new WaitForSeconds (grass [1].animation.lastAnimationState.totalTime);
		grass [1].animation.Stop(null);
	}
    /// <summary>
    /// Stops every coroutine on this component, including a line in progress. With CurNum at 5 and
    /// the box Animator already enabled, ShowTalkKuang skips the line branch and runs only the
    /// close.
    /// </summary>
    void Button_SkipClick()
    {
        StopAllCoroutines();
        CurNum = 5;
        StartCoroutine(ShowTalkKuang(4));
    }
}
