using UnityEngine;

/// <summary>
/// Spins 10 degrees per frame, so the spin speed depends on the frame rate. bj selects the axis.
/// </summary>
public class sMath_bladeBulletMove : MonoBehaviour
{
    public bool bj;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (!bj)
        {
            this.transform.Rotate(Vector3.up * 10);
        }
        else
        {
            this.transform.Rotate(Vector3.back * 10);
        }
    }
}
