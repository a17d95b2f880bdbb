/*
 * Turns a mouse drag into a movement direction for the sMath_level125 on the same object, only
 * while one of its attack or first-game flags is set. The press records the start point and shows
 * a particle that follows the pointer; the release measures the drag and writes cur_direct.
 */
using UnityEngine;

public class sMath_TouchMoveInput : MonoBehaviour {
    private Vector2 lastPos, currentPos;
    private bool b_move;
    public GameObject moveparticle;
	// Use this for initialization
	void Start () {
        moveparticle.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GetComponent<sMath_level125>().b_pAttack || GetComponent<sMath_level125>().b_hAttack || GetComponent<sMath_level125>().b_firstGame)
        {
            if (b_move)
            {
                moveparticle.transform.position = sMath_GameManager.getInstance().Getmouspos();
            }
            // 按下鼠标的时候，得到起始位置
            if (Input.GetMouseButtonDown(0))
            {
                sMath_AudioManager.playSoundMusic("click2");
                lastPos = sMath_GameManager.getInstance().Getmouspos();
                moveparticle.transform.position = sMath_GameManager.getInstance().Getmouspos();
                moveparticle.SetActive(true);
                b_move = true;
            }
            // 松开鼠标时候，得到向量，计算方向
            else if (Input.GetMouseButtonUp(0))
            {
                b_move = false;
                moveparticle.SetActive(false);
                currentPos = sMath_GameManager.getInstance().Getmouspos();
                Vector2 dir = currentPos - lastPos;
                float len = dir.magnitude;
                dir.Normalize();
                // Vector2.Angle is unsigned, 0 to 180, so up versus down and left versus right are
                // told apart by the sign of dir.y or dir.x.
                float angle = Vector2.Angle(dir, Vector2.right);
                // Drags shorter than 0.2 units count as taps and leave cur_direct unchanged.
                if (len >= 0.2f)
                {
                    // Example: a drag from (0,0) to (1,0.3) has length about 1.04 and angle about
                    // 16.7 degrees, so it turns right. Angles between 30 and 60 or between 120 and
                    // 140, and drags pointing mostly downward, match no case.
                    if (angle >= 0f && angle <= 30f)
                    {
                        GetComponent<sMath_level125>().cur_direct = Vector3.right;
                        Debug.Log("Turn right");
                    }
                    if (angle >= 60f && angle <= 120f && dir.y > 0f)
                    {
                        GetComponent<sMath_level125>().cur_direct = Vector3.up;
                        Debug.Log("shang");
                    }
                    if (angle >= 140f && angle <= 180f && dir.x < 0f)
                    {
                        GetComponent<sMath_level125>().cur_direct = Vector3.left;
                        Debug.Log("zuo");
                    }
                } 
                // 点击无效果
                lastPos = Vector2.zero;
                currentPos = Vector2.zero;
            }
        }

    }
}
