/*
 * While the mouse button is held this object's circle collider is turned off, and on release it is
 * turned back on, so a collider it then overlaps reports an enter; that object's name becomes the
 * scene's current color.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class sMath_ScrawSceneTrigger : MonoBehaviour
{
    public GameObject manager;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GetComponent<CircleCollider2D>().enabled = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            GetComponent<CircleCollider2D>().enabled = true;
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        manager.GetComponent<sMath_ScrawlScene>().Cur_Color = collision.gameObject.name;
        manager.GetComponent<sMath_ScrawlScene>().UpdateColor();
    }
}
