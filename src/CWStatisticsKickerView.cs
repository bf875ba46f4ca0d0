using UnityEngine;

/// <summary>
/// Placeholder view with no behaviour yet.
/// </summary>
public class CWStatisticsKickerView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
