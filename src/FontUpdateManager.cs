/*
 * Tunes two TextMesh Pro font materials to the current screen height. ResolutionChangedUpdateFont
 * picks one of four FontSettingResolutionUpdater entries by Screen.height, and SetNewResolution
 * copies that entry's bold and regular values into the material properties of BoldFont and
 * StandardFont. The check runs on Awake, whenever Unity reports a RectTransform size change on
 * this object, and once on the next Update after FontUpdate is set. With OldFonts set, no material
 * is touched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FontUpdateManager : MonoBehaviour
{
    [SerializeField] List<FontSettingResolutionUpdater> resolutions = new List<FontSettingResolutionUpdater>();

    [SerializeField] bool OldFonts;
    [SerializeField] public Canvas mainCanvas;
    [SerializeField] TMPro.TMP_FontAsset StandardFont;
    [SerializeField] TMPro.TMP_FontAsset BoldFont;
    [SerializeField] bool FontUpdate;
    public void ResolutionChangedUpdateFont()
    {
        // Each bracket includes its upper bound. A height of 1080 is above 924 and at most 1260,
        // so resolutions[1] is used, and anything above 1800 uses resolutions[3]. The list needs
        // at least four entries.
        if (OldFonts == false)
        {
            float screenResolution = Screen.height;

            if (screenResolution <= 924f)
            {
                SetNewResolution(resolutions[0]);
            }
            else if (screenResolution > 924f && screenResolution <= 1260f)
            {
                SetNewResolution(resolutions[1]);
            }
            else if (screenResolution > 1260f && screenResolution <= 1800f)
            {
                SetNewResolution(resolutions[2]);
            }
            else
            {
                SetNewResolution(resolutions[3]);
            }
        }
    }

    /// <summary>
    /// Writes onto the font assets' own materials, so every text drawn with those materials
    /// changes, not just texts under this object.
    /// </summary>
    public void SetNewResolution(FontSettingResolutionUpdater newSettings)
    {
        #region Bold Font Set New Default Value
        BoldFont.material.SetFloat("_FaceDilate", newSettings.BoldFont_FaceDilate);
        BoldFont.material.SetFloat("_OutlineSoftness", newSettings.BoldFont_Softness);
        BoldFont.material.SetFloat("_GradientScale", newSettings.BoldFont_GradientScale);
        BoldFont.material.SetFloat("_ScaleX", newSettings.BoldFont_ScaleX);
        BoldFont.material.SetFloat("_ScaleY", newSettings.BoldFont_ScaleY);
        BoldFont.material.SetFloat("_WeightNormal", newSettings.BoldFont_WeightNormal);
        BoldFont.material.SetFloat("_WeightBold", newSettings.BoldFont_WeightBold);
        #endregion

        #region Standard Font Set New Default Value
        StandardFont.material.SetFloat("_FaceDilate", newSettings.RegularFont_FaceDilate);
        StandardFont.material.SetFloat("_OutlineSoftness", newSettings.RegularFont_Softness);
        StandardFont.material.SetFloat("_GradientScale", newSettings.RegularFont_GradientScale);
        StandardFont.material.SetFloat("_ScaleX", newSettings.RegularFont_ScaleX);
        StandardFont.material.SetFloat("_ScaleY", newSettings.RegularFont_ScaleY);
        StandardFont.material.SetFloat("_WeightNormal", newSettings.RegularFont_WeightNormal);
        StandardFont.material.SetFloat("_WeightBold", newSettings.RegularFont_WeightBold);
        #endregion
    }

    public void Awake()
    {
        this.ResolutionChangedUpdateFont();
    }

    void OnRectTransformDimensionsChange()
    {
        this.ResolutionChangedUpdateFont();
    }

    public void Update()
    {
        // One-shot trigger: the flag is cleared after a single run.
        if (FontUpdate)
        {
            this.ResolutionChangedUpdateFont(); FontUpdate = false;
        }
    }
}
