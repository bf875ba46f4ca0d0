using UnityEngine;

/// <summary>
/// This Script is part of the Prefab PopUpGUI and handles the demanded content.
/// </summary>
public class PopUpGUI : MonoBehaviour
{
    #region Variables

    public GameObject KickerData;
    public GameObject YouthKickerData;
    public GameObject KickerTrainingData;

    #endregion

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
