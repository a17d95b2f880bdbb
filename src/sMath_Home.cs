/*
 * Home screen: starts background music, and the first tap on either the start control or the dog
 * walks the dog to a fixed local point and loads sMath_Select. ismove is never set back, so only
 * that first tap acts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DragonBones;

public class sMath_Home:MonoBehaviour {
	public GameObject clickparticle;
	public GameObject dog;
	public GameObject starButton;
	UnityArmatureComponent dogArmature;
	bool ismove = true;
	void Start () {
		dogArmature = dog.GetComponent<UnityArmatureComponent>();
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk1", 0.3f));
	}
    public void ClickToNextScene()
    {
        if (ismove)
        {
            ismove = false;
            sMath_AudioManager.playSoundMusic("click5", 1f);
            // The one-argument PlayParticle places the burst at the mouse's world point.
            sMath_GameManager.getInstance().PlayParticle(clickparticle);
            StartCoroutine(IEClickToNextScene());
        }
    }
    IEnumerator IEClickToNextScene()
    {
        dogArmature.animation.Play("walk");
        yield return 0;
        // Yielding the nested IEnumerator waits until the dog reaches (-214, -332) in local space,
        // moving at 400 units per second.
        yield return sMath_GameManager.getInstance().MoveToPositionOnLine(dog, new Vector3(-214, -332, 0), 400);
        dogArmature.animation.Play("stand");
        sMath_GameManager.getInstance().LoadScene("sMath_Select");
    }

    public void ClickDog()
    {
        Debug.Log("12312132");
        if (ismove)
        {
            ismove = false;
            sMath_AudioManager.playSoundMusic("click2", 1f);
            sMath_GameManager.getInstance().PlayParticle(clickparticle);
            StartCoroutine(dogWalk());
        }
    }
	/// <summary>
	/// Same walk as IEClickToNextScene, then enables the start button's Animator and waits its
	/// current state's length before loading sMath_Select.
	/// </summary>
	IEnumerator dogWalk(){
		dogArmature.animation.Play("walk");
		yield return 0;
		yield return sMath_GameManager.getInstance().MoveToPositionOnLine(dog, new Vector3(-214, -332, 0), 400);
		dogArmature.animation.Play("stand");
		starButton.GetComponent<Animator> ().enabled = true;
        sMath_AudioManager.playSoundMusic("firemove", 1f);
		yield return 0;
		yield return new WaitForSeconds(starButton.GetComponent<Animator> ().GetCurrentAnimatorStateInfo(0).length);
		sMath_GameManager.getInstance().LoadScene("sMath_Select");
	}
}
