/*
 * Exposes the replay overlay's mask, logo, bars and border for CMVirtualReplay, and on Awake picks
 * the logo sprite by language.
 */
using UnityEngine;
using UnityEngine.UI;
public class ReplayCanvas : MonoBehaviour
{
    public GameObject Mask;
    public Image Logo;
    public GameObject TopBar;
    public GameObject BottomBar;
    public GameObject Border;

     public Sprite LogoDE;
     public Sprite LogoENG;
    private void Awake()
    {
        SetupLogo();


    }

    private void SetupLogo()
    {
        // German uses LogoDE; every other language gets LogoENG.
        if (SettingsService.Localization.CurrentLanguage == LocalizationManager.Languages.German)
        {
            Logo.GetComponent<Image>().overrideSprite = LogoDE;
        }
        else
        {
            Logo.GetComponent<Image>().overrideSprite = LogoENG;
        }
    }

}
