using UnityEngine;

/// <summary>
/// Placeholder view with no behaviour yet.
/// </summary>
public class CWStatisticsHistoryView : MonoBehaviour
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
