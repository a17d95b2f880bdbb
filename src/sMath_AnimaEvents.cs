/*
 * Small public handlers that play named sounds through sMath_AudioManager, change how this object
 * is drawn or animated, or destroy it. Others start a particle effect or a scene change through
 * sMath_GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class sMath_AnimaEvents : MonoBehaviour
{
    GameObject manager;

    // Start is called before the first frame update
    void Start()
    {
        // Found once at start; PlayCLickAniamtion reads its sMath_ScrawlScene component.
        manager = GameObject.Find("Manager");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void fireDelete()
    {
        Destroy(this.gameObject);
    }

    public void playFireMoveMusic()
    {
        sMath_AudioManager.playSoundMusic("firemove", 1);
    }

    public void SetOrderInLayer(int layer)
    {
        this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = layer;

    }

    public void PlayCLickAniamtion()
    {
        if (SceneManager.GetActiveScene().name == "sMath_ScrawlScene")
        {
            sMath_GameManager.getInstance().PlayParticle(manager.GetComponent<sMath_ScrawlScene>().ClickParticle, this.gameObject);
        }
    }

    public void playShowWandSound()
    {
        sMath_AudioManager.playSoundMusic("NewWand", 0.5f);
    }

    public void SetPharaohFaceAnimaEnable()
    {
        // Turns the Animator off, which leaves the object in its current pose.
        this.gameObject.GetComponent<Animator>().enabled = false;
    }

    public void playOpenDoorMusic()
    {
        sMath_AudioManager.playSoundMusic("openDoor", 0.3f);
    }

    public void flushGame()
    {
        sMath_AudioManager.playSoundMusic("click5", 1);
        // The coroutine runs on this component, so destroying this object before it finishes would
        // stop the scene change.
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.5", 0.2f));

    }

}
