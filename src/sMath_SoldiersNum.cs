/*
 * Plays the object's AudioSource clip over and over while the bullet object is active: each play
 * clears b_play for the clip length cached in Start, so Update starts no new play until the
 * previous one has finished.
 */
using UnityEngine;
using System.Collections;

public class sMath_SoldiersNum : MonoBehaviour {
    public GameObject bullet;
    private AudioSource soldeerAudio;
    private float clipLen = 0; bool b_play = true;
	// Use this for initialization
	void Start () {
        soldeerAudio = gameObject.GetComponent<AudioSource>();
        clipLen = soldeerAudio.clip.length;
    }
	
	// Update is called once per frame
	void Update () {
	    if(bullet.activeSelf && b_play)
        {
            StartCoroutine(playmusic());
        }
	}

    IEnumerator playmusic()
    {
        b_play = false;
        soldeerAudio.Play();
        yield return new WaitForSeconds(clipLen);
        b_play = true;
    }
}
