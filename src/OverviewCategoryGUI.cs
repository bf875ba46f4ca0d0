using TMPro;
using UnityEngine;

/// <summary>
/// Holds a category label and money text.
/// </summary>
public class OverviewCategoryGUI : MonoBehaviour
{
    public TextMeshProUGUI TextCategory;
    public TextMeshProUGUI TextMoney;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
