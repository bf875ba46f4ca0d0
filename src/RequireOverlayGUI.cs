using Newtonsoft.Json;
using TMPro;
using UnityEngine;

/// <summary>
/// A simple overlay generic content when required but not fulfilled
/// </summary>
public class RequireOverlayGUI : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup blockerObject;

    [SerializeField]
    public TextMeshProUGUI RequiredObject;
    /// <summary>
    /// Starts false, so the overlay pulses until this is set true.
    /// </summary>
    public bool IsRequireFulfilled = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!IsRequireFulfilled)
        {
            // Sin shifted into the range 0 to 2 and halved gives an alpha cycling between 0 and 1
            // about every 6.28 seconds. Once IsRequireFulfilled turns true, the last alpha stays
            // where it was.
            blockerObject.alpha = 0.5f * (Mathf.Sin(Time.timeSinceLevelLoad) + 1);
        }
    }
}
