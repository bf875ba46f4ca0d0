using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Weekly schedule row that holds a day label and a message text.
/// </summary>
public class DayMessageWeeklySchedule : MonoBehaviour
{
    public CellComponentText DayText;
    public CellComponentText MessageText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
