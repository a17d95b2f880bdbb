/*
 * Handles a projectile in the sMath_level125 scene. Any trigger contact tells the manager that the
 * attack ended with a hit, sets the pharaoh back to stand, and destroys the bullet after half a
 * second. DestoryBullet instead plays the pharaoh's stand_ready clip in full, then stand, then
 * destroys the bullet.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sMath_pharaohBullet : MonoBehaviour
{
    private GameObject manager;
    private UnityArmatureComponent cur_pharaohAr;
    // Use this for initialization
    void Start()
    {
        manager = GameObject.Find("Manager");
        // Needs an object named Manager with sMath_level125 whose pharaoh has an armature on its
        // first child.
        cur_pharaohAr = manager.GetComponent<sMath_level125>().pharaoh.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BoxTrue()
    {
        this.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
    }
    public void DestoryBullet()
    {
        StartCoroutine(stand_ready());
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        manager.GetComponent<sMath_level125>().b_pAttack = false;
        manager.GetComponent<sMath_level125>().b_hHit = true;
        cur_pharaohAr.animation.Play("stand", -1);
        Destroy(this.gameObject, 0.5f);
    }
    IEnumerator stand_ready()
    {
        manager.GetComponent<sMath_level125>().b_pAttack = false;
        cur_pharaohAr.animation.Play("stand_ready", -1);
        yield return 0;
        yield return new WaitForSeconds(cur_pharaohAr.animation.lastAnimationState.totalTime);
        cur_pharaohAr.animation.Play("stand", -1);
        Destroy(this.gameObject);
    }
}
