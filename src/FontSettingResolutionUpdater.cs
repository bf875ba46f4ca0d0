/*
 * Stores two sets of TextMesh Pro material values, one for a bold font and one for a regular font.
 * Each set has face dilate, softness, gradient scale, X and Y scale, and bold and normal weight.
 * The asset only holds these numbers and applies them to no font itself.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu]
public class FontSettingResolutionUpdater : ScriptableObject
{
    [SerializeField]
    public float BoldFont_FaceDilate;
    [SerializeField]
    public float BoldFont_Softness;
    [SerializeField]
    public float BoldFont_GradientScale;
    [SerializeField]
    public float BoldFont_ScaleX;
    [SerializeField]
    public float BoldFont_ScaleY;
    [SerializeField]
    public float BoldFont_WeightBold;
    [SerializeField]
    public float BoldFont_WeightNormal;

    [SerializeField]
    public float RegularFont_FaceDilate;
    [SerializeField]
    public float RegularFont_Softness;

    [SerializeField]
    public float RegularFont_GradientScale;
    [SerializeField]
    public float RegularFont_ScaleX;
    [SerializeField]
    public float RegularFont_ScaleY;
    [SerializeField]
    public float RegularFont_WeightBold;
    [SerializeField]
    public float RegularFont_WeightNormal;

}
