/*
 * Drifts the object right toward x = 10 at its starting height and z = 0. Within one unit of that
 * point, it jumps back to x = -10 and picks a new speed between 0.1 and 0.3 units per second.
 */
using UnityEngine;

public class sMath_cloud_move : MonoBehaviour
{

    Vector3 star;
    Vector3 end;

    Vector3 cur_pos = Vector3.zero;
    float move_speed = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        star = new Vector3(-10, this.gameObject.transform.position.y, 0);
        end = new Vector3(10, this.gameObject.transform.position.y, 0);
    }

    // Update is called once per frame
    void Update()
    {
        this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, end, move_speed * Time.deltaTime);
        cur_pos = this.gameObject.transform.position - end;
        if (cur_pos.magnitude <= 1f)
        {
            move_speed = Random.Range(0.1f, 0.3f);
            this.gameObject.transform.position = star;
        }
    }
}
