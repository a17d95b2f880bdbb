using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene named in _name when this collider is clicked and released.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
{
    public string _name;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnMouseUp()
    {
        SceneManager.LoadScene(_name);
    }
}
