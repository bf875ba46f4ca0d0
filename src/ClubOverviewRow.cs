using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; the component only marks a row object.
/// </summary>
public class ClubOverviewRow : MonoBehaviour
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
