/*
 * Scrolls this object left toward x = -20 at move_speed units per second; on passing x = -6.4 it
 * spawns one copy at x = 19 under waterParents, same name and height, and destroys itself past x =
 * -19.6.
 */
using UnityEngine;

public class sMath_waterMove : MonoBehaviour {

	private Vector3 end;
	public GameObject waterParents;
	public float move_speed = 0.1f;
	private bool b_destory;
	
	// Use this for initialization
	void Start () {
        end = new Vector3(-20, transform.position.y, 0);
    }
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position,end,move_speed*Time.deltaTime);
		if(transform.position.x <= -6.4f && !b_destory)
		{
			b_destory = true;
			GameObject obj = Instantiate(gameObject);
			obj.transform.SetParent(waterParents.transform);
			obj.name = gameObject.name;
			obj.transform.position = new Vector3(19f,gameObject.transform.position.y,0);
		}
		else if(transform.position.x <= -19.6f && b_destory)
		{
			Destroy(gameObject);
		}
	}
}
