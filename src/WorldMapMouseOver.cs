/*
 * Highlights a country on the world map while the pointer is over its flag button and shows the
 * name of the training camp linked to that button as a tooltip. With an interactable button and a
 * country mesh, entering fades the mesh toward the highlight colour over 0.15 s and tints the flag
 * image, and leaving fades both back unless the country was marked active. SetAsActiveCountry and
 * SetAsInactiveCountry only set the flag, and UpdateCountryColors applies it at once without
 * fading. Without a country mesh only the tooltip shows and hides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class WorldMapMouseOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Color mouseOverColorCountry = Color.green;
    [SerializeField]
    private Color mouseOverColorFlagBackground = Color.yellow;

    private bool isCountryActive = false;

    private Transform country = null;
    private Color defaultCountryColor;
    private Color defaultFlagBackgroundColor;

    [SerializeField]
    private WorldMapCameraControl _zoomFunction;

    private Coroutine activeCoroutine = null;
    [SerializeField]
    private WorldMapCountryReference cRef;

    [SerializeField]
    private Canvas mapCanvas;




    private void Awake()
    {
        // Without a WorldMapCountryButton on this object the country stays null and only the
        // tooltip parts run.
        country = GetComponent<WorldMapCountryButton>()?.GetCountry;

        if (country != null)
        {
            // The default colours are captured here, before any highlight, so exit and
            // UpdateCountryColors can restore them.
            defaultCountryColor = country.gameObject.GetComponent<Renderer>().material.color;
            defaultFlagBackgroundColor = GetComponent<Image>().color;
        }

        if (isCountryActive)
        {
            UpdateCountryColors();
        }
    }




    public void OnPointerEnter(PointerEventData eventData)
    {
        if (GetComponent<Button>().IsInteractable() && country != null)
        {
            // A running fade is stopped first so two fades never write the colour at once; the new
            // fade starts from whatever colour the first one reached.
            if (activeCoroutine != null)
            {
                StopCoroutine(activeCoroutine);
            }
            activeCoroutine = StartCoroutine(ColorFromTo(mouseOverColorCountry, .15f));

            GetComponent<Image>().color = mouseOverColorFlagBackground;

            if (cRef && mapCanvas)
            {
                // Finds the entry in cRef whose button is this one and shows its camp name, once
                // for each matching entry.
                foreach (CountryButton cbtns in cRef.CountryButtons)
                {
                    if (cbtns.BtnCountry == GetComponent<Button>())
                    {
                        GUIManager.Instance.ToolTip.ShowToolTip(GameManager.Instance.TrainingCampMgr.GetCampByID(cbtns.CampID).LocalizedCampName, mapCanvas);
                    }
                }
            }
        }
        else if (GetComponent<Button>().IsInteractable() && cRef && mapCanvas)
        {
            foreach (CountryButton cbtns in cRef.CountryButtons)
            {
                if (cbtns.BtnCountry == GetComponent<Button>())
                {
                    GUIManager.Instance.ToolTip.ShowToolTip(GameManager.Instance.TrainingCampMgr.GetCampByID(cbtns.CampID).LocalizedCampName, mapCanvas);
                }
            }
        }
    }




    public void OnPointerExit(PointerEventData eventData)
    {
        if (country != null)
        {
            // An active country keeps its highlight when the pointer leaves, but the tooltip is
            // hidden either way.
            if (!isCountryActive)
            {
                if (activeCoroutine != null)
                {
                    StopCoroutine(activeCoroutine);
                }
                activeCoroutine = StartCoroutine(ColorFromTo(defaultCountryColor, .15f));

                GetComponent<Image>().color = defaultFlagBackgroundColor;
            }


            if (cRef && mapCanvas)
            {
                GUIManager.Instance.ToolTip.HideToolTip();
            }
        }
        else if (cRef && mapCanvas)
        {
            GUIManager.Instance.ToolTip.HideToolTip();
        }
    }




    public void SetAsActiveCountry()
    {
        isCountryActive = true;
    }


    public void SetAsInactiveCountry()
    {
        isCountryActive = false;
    }


    public void UpdateCountryColors()
    {
        if (country != null)
        {
            if (isCountryActive)
            {
                country.gameObject.GetComponent<Renderer>().material.color = mouseOverColorCountry;
                this.GetComponent<Image>().color = mouseOverColorFlagBackground;
            }
            else
            {
                country.gameObject.GetComponent<Renderer>().material.color = defaultCountryColor;
                this.GetComponent<Image>().color = defaultFlagBackgroundColor;
            }
        }
    }


    /// <summary>
    /// Example: with a duration of 0.15 and frames of 0.1 s, the first step lerps to about 0.67 and
    /// the second clamps time to 0.15, so the last step lands exactly on toColor.
    /// </summary>
    private IEnumerator ColorFromTo(Color toColor, float duration)
    {
        float time = 0;
        Color fromColor = country.gameObject.GetComponent<Renderer>().material.color;

        while (time < duration)
        {
            time += Time.deltaTime;

            if (time > duration)
            {
                time = duration;
            }

            country.gameObject.GetComponent<Renderer>().material.color = Color.Lerp(fromColor, toColor, time / duration);
            yield return new WaitForEndOfFrame();
        }
        // Cleared so the next enter or exit does not stop a fade that has already ended.
        activeCoroutine = null;
    }
}
