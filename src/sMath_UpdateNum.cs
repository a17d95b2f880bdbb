using UnityEngine;

public class sMath_UpdateNum : MonoBehaviour {
    public SpriteRenderer oldNum;
    private SpriteRenderer curNum;
    public Sprite[] Numsprites = new Sprite[6];
    
	// Use this for initialization
	void Start () {
        curNum = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
	}
	// Update is called once per frame
    void Update()
    {
    }

	/// <summary>
	/// Mirrors oldNum. A sprite named n shows Numsprites[n - 2], so the name "5" picks index 3.
	/// With six entries, names must be the integers 2 to 7.
	/// </summary>
	void FixedUpdate () {
        if(oldNum.sprite != null)
        {
            curNum.sprite = Numsprites[int.Parse(oldNum.sprite.name) - 2];
        }
	}
}
