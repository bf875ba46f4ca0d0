/*
 * Shows a sponsor logo on a slot, loading the sprite by resource name only when that name differs
 * from the one already shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class SponsorSlot : MonoBehaviour
{
    public Image SponsorLogo;
    public Image Border;
    public Image Shadow;
    public Button SponsorSlotBtn;
    public GameObject PerimeterDisplay;
    public TextMeshProUGUI PerimeterDisplayText;
    public CanvasGroup CanvasGroup;
    public RectTransform RectTransform;
    public TextMeshProUGUI CenterText;
    public Sponsor SponsorRef;
    [HideInInspector]
    public bool Occupied = false;
    private string m_LogoResource;

    public void LoadResource(string resourceName)
    {

        if (m_LogoResource != resourceName)
        {
            {
                // A sprite that is already available is used at once and ends the call without
                // starting a load.
                Sprite resource = SettingsService.Instance.SponsorLogoUtils.GetResourceNoLoad(resourceName);

                if (null != resource)
                {
                    SponsorLogo.sprite = resource;
                    m_LogoResource = resourceName;
                    return;
                }
            }

            // Otherwise the load runs as a coroutine. The name is remembered only if a sprite came
            // back, so a failed load is retried on the next call with that name.
            StartCoroutine(SettingsService.Instance.SponsorLogoUtils.LoadResource(resourceName, result => 
            {
                SponsorLogo.sprite = result;
                m_LogoResource = (result != null) ? resourceName : null;
            }));
        }
    }
}
