/*
 * Cross-fades two images on hover: pointer enter fades the hover image in and, when a main image
 * is assigned, fades the main image out, and exit reverses both. Each image has its own coroutine
 * handle, and it is stopped before the next fade starts so opposite fades on one image do not run
 * at once. Every fade starts from the image's current alpha, so an interrupted fade continues from
 * where it stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class MouseHoverImage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private float _fadeInSpeed = .2f;
    [SerializeField] private float _fadeOutSpeed = .2f;
    [SerializeField] private Image _hoverImage;
    [SerializeField] private Image _mainImage;

    private Coroutine _fadeCoroutine;
    private Coroutine _mainImgFadeCoroutine;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Any running hover or main image fade is stopped before a new one starts.
        if (_fadeCoroutine != null)
        {
            StopCoroutine(_fadeCoroutine);
        }
        _fadeCoroutine = StartCoroutine(FadeIn(_hoverImage));
        if(_mainImage != null)
        {
            if (_mainImgFadeCoroutine != null)
            {
                StopCoroutine(_mainImgFadeCoroutine);
            }
            _mainImgFadeCoroutine = StartCoroutine(FadeOut(_mainImage));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_fadeCoroutine != null)
        {
            StopCoroutine(_fadeCoroutine);
        }
        _fadeCoroutine = StartCoroutine(FadeOut(_hoverImage));
        if (_mainImage != null)
        {
            if (_mainImgFadeCoroutine != null)
            {
                StopCoroutine(_mainImgFadeCoroutine);
            }
            _mainImgFadeCoroutine = StartCoroutine(FadeIn(_mainImage));
        }
    }

    private IEnumerator FadeIn(Image img)
    {
        while(img.color.a < 1f)
        {
            // The fade speed is the seconds a full 0 to 1 fade takes: at 60 fps with 0.2, each
            // frame adds about 0.0167 / 0.2 = 0.083, about 12 frames, and Min stops at exactly 1
            // so the loop ends.
            float alpha = Mathf.Min(img.color.a + (Time.deltaTime / _fadeInSpeed), 1f);
            img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
            // One step per frame, after rendering.
            yield return new WaitForEndOfFrame();   
        }
    }

    private IEnumerator FadeOut(Image img)
    {
        while (img.color.a > 0f)
        {
            float alpha = Mathf.Max(img.color.a - (Time.deltaTime / _fadeOutSpeed), 0f);
            img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
            yield return new WaitForEndOfFrame();
        }
    }
}
