using UnityEngine;

/// <summary>
/// Quits the whole application when Escape is released, from whatever screen holds this component.
/// </summary>
public class EscapeExit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
