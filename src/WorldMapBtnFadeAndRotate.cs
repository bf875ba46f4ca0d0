/*
 * Turns a world-space map button to face the camera and fades its images and a notification group
 * out or back in. It compares the button's distance from the camera with a threshold computed from
 * the camera's and the button's distance to the map centre. Update starts a fade coroutine only
 * when the matching running flag is clear and _faded is in the right state. Because _faded flips
 * only when a coroutine finishes, a fade-out and a fade-in never overlap. Each coroutine changes
 * alpha by _fadeSpeed per second, then toggles the Button and UIHover on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorldMapBtnFadeAndRotate : MonoBehaviour
{
    [SerializeField] private Camera mapCamera;
    [SerializeField] private Transform worldmapCenter;
    [SerializeField] private CanvasGroup NotificationGroup;
    /// <summary>
    /// Fraction of the button's horizontal distance from the map centre that is used in the
    /// threshold.
    /// </summary>
    [SerializeField, Range(0, 1)] private float _fadeDistance = 0.5f;
    [SerializeField, Range(1, 2)] private float _fadeSpeed = 1.5f;

    private Image[] _Images;
    private TextMeshProUGUI[] _Texts;

    private bool _fadeInIsRunning;
    private bool _fadeOutIsRunning;
    /// <summary>
    /// True after a fade-out completes; fade-out starts only while it is false and fade-in only
    /// while it is true.
    /// </summary>
    private bool _faded;

    // Start is called before the first frame update
    void Start()
    {
        // Collected once, so Images added as children later are not faded.
        _Images = GetComponentsInChildren<Image>();
        _Texts = GetComponentsInChildren<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Camera and button are projected to y = 0, but the centre is used with its own y, and the
        // camera-to-button distance uses the camera's full position.
        float CamDistanceToCenter = Mathf.Abs(Vector3.Distance(new Vector3(mapCamera.transform.position.x, 0, mapCamera.transform.position.z), worldmapCenter.position));
        float FadeDistance = Mathf.Abs(Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), worldmapCenter.position));
        float Distance = Mathf.Abs(Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), mapCamera.transform.position));

        // Example: button 10 from the centre with _fadeDistance 0.5 gives 5; camera 12 from the
        // centre gives a threshold of |12 − 5| = 7; if the button is 8 from the camera, it fades
        // out.
        FadeDistance = FadeDistance * _fadeDistance;
        FadeDistance = Mathf.Abs(CamDistanceToCenter - FadeDistance);

        // At exactly the threshold distance, neither fade starts.
        if (Distance > FadeDistance && !_fadeOutIsRunning && !_faded) 
        { 
            StartCoroutine(FadeOut()); 
        }

        if (Distance < FadeDistance && !_fadeInIsRunning && _faded) 
        { 
            StartCoroutine(FadeIn()); 
        }

        // LookAt points +z at the camera; the 180° turn about y makes the −z side face it, which
        // is the side from which world-space UI reads unmirrored.
        transform.LookAt(mapCamera.transform);
        transform.Rotate(0, 180, 0);
    }

    IEnumerator FadeOut()
    {
        _fadeOutIsRunning = true;

        float FadeOutValue = 1.0f;

        // Alpha is set before each decrement, so the last value applied is the last non-negative
        // one, for example up to about 0.024 with speed 1.5 at 60 fps, not exactly 0; fade-in ends
        // in the same way just below 1.
        while (FadeOutValue >= 0)
        {
            foreach (Image image in _Images)
            {
                // Images on GameObjects named "Text" keep their alpha.
                if (image.transform.gameObject.name != "Text")
                {
                    Color tempColor = image.color;
                    tempColor.a = FadeOutValue;
                    image.color = tempColor;
                }
            }

            NotificationGroup.alpha = FadeOutValue;
            yield return null;
            FadeOutValue -= _fadeSpeed * Time.deltaTime;
        }

        // Interaction and hover are turned off only after the fade finishes, and turned back on
        // only after a full fade-in.
        GetComponent<Button>().interactable = false;
        GetComponent<UIHover>().enabled = false;
        _faded = true;
        _fadeOutIsRunning = false;
    }

    IEnumerator FadeIn()
    {
        _fadeInIsRunning = true;
        float FadeInValue = 0.0f;

        while (FadeInValue <= 1.0f)
        {
            foreach (Image image in _Images)
            {
                if (image.transform.gameObject.name != "Text")
                {
                    Color tempColor = image.color;
                    tempColor.a = FadeInValue;
                    image.color = tempColor;
                }
            }

            NotificationGroup.alpha = FadeInValue;
            yield return null;
            FadeInValue += _fadeSpeed * Time.deltaTime;
        }

        GetComponent<Button>().interactable = true;
        GetComponent<UIHover>().enabled = true;
        _faded = false;
        _fadeInIsRunning = false;
    }

}
