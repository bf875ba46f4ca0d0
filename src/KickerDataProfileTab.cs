/*
 * Builds a kicker's profile view from the kicker and the design config. InitTabGUI stores both and
 * maps each Inspector-set position marker to its pitch position. It then shows or hides the
 * performance section depending on ownership or scouting, and calls ShowKickerValues. That method
 * writes talent, strength, form, freshness, stamina and motivation, and fills the bar images
 * against config boundaries. It then hands off to helpers for foot, fan reputation, positions,
 * injuries, skills and traits. All the helpers share _kicker, _kickerConfig and the marker
 * dictionary, so ShowKickerValues depends on InitTabGUI having run first.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KickerDataProfileTab : MonoBehaviour
{

    [Header("Kicker Profile Data")]
    [Space(10)]

    [Header("General")]
    [SerializeField] Color LegendaryColor;

    /// <summary>
    /// The marker prefabs are instantiated beside the transforms listed in positionMarkers; the
    /// main position uses the main prefab and side positions use the side prefab.
    /// </summary>
    [SerializeField] private Transform FieldDisplayContainer;
    [SerializeField] private GameObject MainPositionMarkerPrefab;
    [SerializeField] private GameObject SidePositionMarkerPrefab;


    [Space(10)]
    [Header("Kicker Positions")]
    public TextMeshProUGUI TxtMainPositionValue;
    public TextMeshProUGUI TxtSidePositionValue;

    /// <summary>
    /// Inspector list of pitch positions. Each Type may appear only once, because InitTabGUI adds
    /// them to a dictionary with Add. Every position a kicker can be shown at needs an entry here,
    /// or SetPositionMarker's lookup throws.
    /// </summary>
    public PositionMarker[] positionMarkers;


    [Space(10)]
    [Header("Additional Attributes")]
    public TextMeshProUGUI TxtFootPreferenceValue; 

    public TextMeshProUGUI TxtInjuryPronenessValue;
    public TextMeshProUGUI TxtFanReputationValue;

    public TextMeshProUGUI TxtInjuriesValue;
    public TextMeshProUGUI TxtSuspensionsValue;

    [Space(10)]
    [Header("Kicker Traits")]
    public GameObject KickerTraitIconPrefab;
    public GameObject KickerTraitContainer;

    [Space(10)]
    [Header("Kicker Skills")]
    public GameObject KickerSkillIconPrefab;
    public GameObject KickerSkillContainer;

    [Space(10)]
    [Header("Kicker Values")]
    public CellComponentTalent KickerTalentStarContainer;
    public TextMeshProUGUI TxtActualStrengthValue;
    public TextMeshProUGUI TxtKickerFormValue; 
    public TextMeshProUGUI TxtKickerFreshnessValue; 
    public TextMeshProUGUI TxtKickerStaminaValue; 
    public TextMeshProUGUI TxtKickerMotivationValue; 
    
    [Header("Images")]
    [Space(2)]
    public Image FormBarNegative;
    public Image FormBarPositive;
    public Image FreshnessBar;
    public Image StaminaBar;
    public Image MotivationBar;
    
    public Image TalentBackground;

    [Header("PerformanceAnchors")]
    public GameObject PerformanceAnchor;
    /// <summary>
    /// Shown instead of PerformanceAnchor when the kicker's performance is not known to the user.
    /// After SetStatsVisibility, exactly one of the two is active.
    /// </summary>
    public GameObject PerformacneUnknownAnchor;

    Kicker _kicker;
    KickerAttributesConfig _kickerConfig;


    /// <summary>
    /// Built from positionMarkers in every InitTabGUI call and read by SetPositionMarker.
    /// </summary>
    Dictionary<Kicker.NewPositions, Transform> _positionMarkerTransforms;

    public void InitTabGUI(Kicker kicker)
    {
        _kicker = kicker;
        _kickerConfig = GameDesignData.KickerAttributes.Config;

        // A new dictionary on each call stops a second InitTabGUI from throwing on keys added the
        // first time. Add still throws if positionMarkers itself repeats a Type.
        _positionMarkerTransforms = new Dictionary<Kicker.NewPositions, Transform>();
        if(positionMarkers != null && positionMarkers.Length > 0)
        {
            for (int i = 0; i < positionMarkers.Length; i++)
            {
                _positionMarkerTransforms.Add(positionMarkers[i].Type, positionMarkers[i].Transform);
            }
        }

        SetStatsVisibility(kicker);
        ShowKickerValues();
    }

    private void SetStatsVisibility(Kicker kicker)
    {
        // Performance is visible for kickers in the user's club: the main squad, the LentKicker
        // list or the U23 squad. It is also visible for kickers of other clubs that have been
        // scouted. Every other kicker gets the unknown placeholder.
        Club currentClub = GameManager.Instance.GetClubOfCurrentUser();
        if (currentClub.Kickers.Contains(kicker) || currentClub.LentKicker.Contains(kicker) || currentClub.U23Kickers.Contains(kicker))
        {
            PerformanceAnchor.SetActive(true);
            PerformacneUnknownAnchor.SetActive(false);
        }
        else if(GameManager.Instance.ScoutingMgr.MissionHandler.IsKickerScouted(kicker.ID))
        {
            PerformanceAnchor.SetActive(true);
            PerformacneUnknownAnchor.SetActive(false);
        }
        else
        {
            PerformanceAnchor.SetActive(false);
            PerformacneUnknownAnchor.SetActive(true);
        }
    }

    /// <summary>
    /// Public so it can be run again after the kicker's values change. It reads _kicker and
    /// _kickerConfig, which only InitTabGUI sets.
    /// </summary>
    public void ShowKickerValues()
    {
        KickerTalentStarContainer.SetTalent(_kicker.Talent,_kicker.IsLegendary);

        TxtActualStrengthValue.text = _kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);

        TxtKickerFormValue.text = _kicker.Form.ToString();
        TxtKickerFreshnessValue.text = _kicker.Freshness.ToString();
        TxtKickerStaminaValue.text = _kicker.Stamina.ToString();
        TxtKickerMotivationValue.text = _kicker.Motivation.ToString();

        RecolorProfileTabBasedOnLegendaryStatus();
        SetupProgressBars();
        SetFootPreference();

        // FanReputationSOID is used directly as an index into the configured categories. The
        // category's loca key is then looked up among the Words texts.
        KickerFanReputationCategory frCategory = _kickerConfig.FanReputationCategories.FanReputationCategories[_kicker.FanReputationSOID];
        TxtFanReputationValue.text = SettingsService.GetLocalizedText(frCategory.CategoryLocaKey, LocalizationManager.Category.Words);

        SetPositionInfo();
        SetInjuryInfo();
        // The suspensions label shows the None2 text on every call.
        TxtSuspensionsValue.text = SettingsService.GetLocalizedText("None2", LocalizationManager.Category.Words);
        
        SetSkillInfo();
        SetTraitInfo();
    }

    
    /// <summary>
    /// Form is signed, so it uses two bars that meet at zero. FormBoundaries[0] is the lower bound
    /// and [1] the upper, and their absolute values are the bar lengths. With Form 3 and boundaries
    /// -5 and 5, the positive bar fills to 0.6 and the negative bar to 0. With Form -2, the
    /// positive bar is 0 and the negative bar fills to 0.4.
    /// </summary>
    private void SetupProgressBars()
    {
        if(_kicker.Form >= 0)
        {
            SetupProgressBar(FormBarPositive, _kicker.Form, System.Math.Abs(_kickerConfig.FormBoundaries[1]));
            SetupProgressBar(FormBarNegative, 0, System.Math.Abs(_kickerConfig.FormBoundaries[0]));
        }
        else
        {
            SetupProgressBar(FormBarPositive, 0, System.Math.Abs(_kickerConfig.FormBoundaries[1]));
            SetupProgressBar(FormBarNegative, System.Math.Abs(_kicker.Form), System.Math.Abs(_kickerConfig.FormBoundaries[0]));
        }

        // These bars run from zero and fill to the value divided by the upper boundary at index 1.
        // For example, freshness 80 against an upper bound of 100 gives 0.8.
        SetupProgressBar(FreshnessBar, _kicker.Freshness, _kickerConfig.FreshnessBoundaries[1]);
        SetupProgressBar(StaminaBar, _kicker.Stamina, _kickerConfig.StaminaBoundaries[1]);
        SetupProgressBar(MotivationBar, _kicker.Motivation, _kickerConfig.MotivationBoundaries[1]);
    }

    /// <summary>
    /// A foot value that matches none of the cases leaves the label's existing text.
    /// </summary>
    private void SetFootPreference()
    {
        switch(_kicker.Foot)
        {
            case Kicker.FootPreference.Left:
                TxtFootPreferenceValue.text = SettingsService.GetLocalizedText("FootPreferenceLeft", LocalizationManager.Category.Words);
                break;
            case Kicker.FootPreference.Right:
                TxtFootPreferenceValue.text = SettingsService.GetLocalizedText("FootPreferenceRight", LocalizationManager.Category.Words);
                break;
            case Kicker.FootPreference.Both:
                TxtFootPreferenceValue.text = SettingsService.GetLocalizedText("FootPreferenceBoth", LocalizationManager.Category.Words);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Number of icon slots for skills; merits and flaws both count toward it.
    /// </summary>
    int _maxSkillToDisplay = 5;
    /// <summary>
    /// Walks every skill index in the config, and one index can add both a merit entry and a flaw
    /// entry. The first five entries get their own icons, with GoodAt tooltips for merits and BadAt
    /// tooltips for flaws. Later entries are only added as coloured lines to an overflow text. With
    /// seven entries, icons one to five are spawned and entries six and seven go into the text. The
    /// fifth icon is then turned into the overflow icon.
    /// </summary>
    void SetSkillInfo()
    {
        int skillCount = 0;
        string additionalSkillTooltip = "";

        GameObject lastSkillIcon = null;
        for (int i = 0; i < _kickerConfig.SkillList.SkillList.Count; i++)
        {
            if (_kicker.HasMerit(i))
            {
                if (skillCount < _maxSkillToDisplay)
                {
                    lastSkillIcon = GUIUtilities.SpawnGUI(KickerSkillIconPrefab, true, KickerSkillContainer.transform);
                    SkillIconEnemyComparision script = lastSkillIcon.gameObject.GetComponent<SkillIconEnemyComparision>();
                    string toolTip = "<b>" + SettingsService.GetLocalizedWord("GoodAt") + "</b> " + _kickerConfig.SkillList.SkillList[i].LocalizedToolTipString;
                    script.InitKickerSkillIcon(i, toolTip, true);
                }
                else
                {
                    // Overflow lines use the skill's localized name, not its tooltip string. Each
                    // line is wrapped in a TextMeshPro color tag built from the hex of the design
                    // colour.
                    additionalSkillTooltip += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + SettingsService.GetLocalizedText(_kickerConfig.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                }

                skillCount++;
            }
            if (_kicker.HasFlaw(i))
            {
                if (skillCount < _maxSkillToDisplay)
                {
                    lastSkillIcon = GUIUtilities.SpawnGUI(KickerSkillIconPrefab,true, KickerSkillContainer.transform);
                    SkillIconEnemyComparision script = lastSkillIcon.gameObject.GetComponent<SkillIconEnemyComparision>();
                    string toolTip = "<b>" + SettingsService.GetLocalizedWord("BadAt") + "</b> " + _kickerConfig.SkillList.SkillList[i].LocalizedToolTipString;
                    script.InitKickerSkillIcon(i, toolTip, false);
                }
                else
                {
                    additionalSkillTooltip += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + SettingsService.GetLocalizedText(_kickerConfig.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                }

                skillCount++;
            }
        }

        // When entries overflowed, the last spawned icon is reused as the overflow icon. Its own
        // tooltip is put in front of the list, green if its Image colour equals DarkGreen and red
        // otherwise. The icon then receives the total count. lastSkillIcon is set here, because a
        // count above five means five icons were spawned first.
        if(skillCount > _maxSkillToDisplay)
        {
            Image img = lastSkillIcon.GetComponent<Image>();
            SkillIconEnemyComparision skript = lastSkillIcon.gameObject.GetComponent<SkillIconEnemyComparision>();
            string toolTip = skript.GetToolTipText();
            if (img.color == GameDesignData.Colors.GuiBase.DarkGreen)
            {
                additionalSkillTooltip = "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + toolTip + "</color>" + System.Environment.NewLine + additionalSkillTooltip;
            }
            else
            {
                additionalSkillTooltip = "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + toolTip + "</color>" + System.Environment.NewLine + additionalSkillTooltip;
            }
            
            skript.InitAdditionalSkillsIcon(skillCount, additionalSkillTooltip);
        }
    }

    /// <summary>
    /// The trait list index is cast to the KickerTraits enum, so the list order has to follow that
    /// enum. Each trait the kicker holds gets one icon.
    /// </summary>
    void SetTraitInfo()
    {
        for (int i = 0; i < _kickerConfig.TraitsList.TraitsList.Count; i++)
        {
            if(_kicker.GetTrait((Enums.Training.TrainingEnums.KickerTraits)i) != null)
            {
                SetTraitIcon(i, _kicker.GetTrait((Enums.Training.TrainingEnums.KickerTraits)i));
            }
        }
    }

    /// <summary>
    /// The trait object's Icon sets the image, and the trait is fetched again by index for the
    /// hover tooltip text.
    /// </summary>
    void SetTraitIcon(int i, KickerTraitObject kto)
    {
        GameObject traitIcon = GUIUtilities.SpawnGUI(KickerTraitIconPrefab,true,KickerTraitContainer.transform);
        SkillIconEnemyComparision script = traitIcon.GetComponent<SkillIconEnemyComparision>();
        UIHoverToolTip toolTip = traitIcon.GetComponent<UIHoverToolTip>();

        script.InitStaffSkillIcon(kto.Icon);
        toolTip.UpdateToolTipText(_kicker.GetTrait((Enums.Training.TrainingEnums.KickerTraits)i).LocalizedToolTipString);
    }

    /// <summary>
    /// Three outcomes are possible. An injured kicker with an injury object shows its name, and an
    /// injured kicker without one shows the generic Injury text. A kicker who is not injured shows
    /// the None2 text.
    /// </summary>
    void SetInjuryInfo()
    {
        if (_kicker.Injured)
        {
            if (_kicker.Injury != null)
            {
                TxtInjuriesValue.text = _kicker.Injury.LocalizedInjuryName;
            }
            else
            {
                TxtInjuriesValue.text = SettingsService.GetLocalizedText("Injury", LocalizationManager.Category.Words);
            }
        }
        else
        {
            TxtInjuriesValue.text = SettingsService.GetLocalizedText("None2", LocalizationManager.Category.Words);
        }
    }

    /// <summary>
    /// Writes the main position label and marker, then the side positions as "A|B", with "-" for
    /// either half whose value is None. For example, one side position plus None gives "A|-". Only
    /// side positions other than None get markers.
    /// </summary>
    void SetPositionInfo()
    {
        TxtMainPositionValue.text = SettingsService.GetLocalizedText(_kicker.newPosition.GetLocalizationKey(), LocalizationManager.Category.Words);
        SetPositionMarker(_kicker.newPosition, false);

        Kicker.NewPositions pos1 = _kicker.GetSidePositions().Item1;
        Kicker.NewPositions pos2 = _kicker.GetSidePositions().Item2;

        // With the RandomSidePositionsInKickerDataPopup setting on, the kicker's real side
        // positions are replaced by random enum values. LWB, RWB, LAM and RAM are rerolled until
        // some other value comes up. The two picks are independent of each other, so they can be
        // equal.
        if (SettingsService.Instance.RandomSidePositionsInKickerDataPopup)
        {
            System.Array values = System.Enum.GetValues(typeof(Kicker.NewPositions));
            System.Random random = new System.Random();
            // random.Next(values.Length) returns an index from 0 to Length minus 1, so any enum
            // value can be picked.
            pos1 = (Kicker.NewPositions)values.GetValue(random.Next(values.Length));
            pos2 = (Kicker.NewPositions)values.GetValue(random.Next(values.Length));
            while (pos1 == Kicker.NewPositions.LWB || pos1 == Kicker.NewPositions.RWB || pos1 == Kicker.NewPositions.LAM || pos1 == Kicker.NewPositions.RAM)
            {
                pos1 = (Kicker.NewPositions)values.GetValue(random.Next(values.Length));
            }

            while (pos2 == Kicker.NewPositions.LWB || pos2 == Kicker.NewPositions.RWB || pos2 == Kicker.NewPositions.LAM || pos2 == Kicker.NewPositions.RAM)
            {
                pos2 = (Kicker.NewPositions)values.GetValue(random.Next(values.Length));
            }
        }

        // This starting value is overwritten in both branches below.
        string sidePosition = "-|-";
        if(pos1 != Kicker.NewPositions.None)
        {
            SetPositionMarker(pos1, true);
            sidePosition = SettingsService.GetLocalizedToken(pos1.GetLocalizationKey());
        }
        else
        {
            sidePosition = "-";
        }
        
        if(pos2 != Kicker.NewPositions.None)
        {
            SetPositionMarker(pos2, true);
            sidePosition += "|" + SettingsService.GetLocalizedToken(pos2.GetLocalizationKey());
        }
        else
        {
            sidePosition += "|-";
        }

        TxtSidePositionValue.text = sidePosition;
    }

    /// <summary>
    /// Looks up the marker transform for the position, which throws if positionMarkers has no entry
    /// for it. A new marker is placed under that transform's parent, at its local position and at
    /// half scale.
    /// </summary>
    void SetPositionMarker(Kicker.NewPositions position, bool isSecondaryPosition = false)
    {
        Transform container = _positionMarkerTransforms[position];

        GameObject positionMarker = Instantiate(isSecondaryPosition ? SidePositionMarkerPrefab : MainPositionMarkerPrefab, container.parent);
        positionMarker.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        positionMarker.transform.localPosition = container.localPosition;
    }

    /// <summary>
    /// Both integers are cast to float first, so the ratio is not cut down by integer division. For
    /// example, 3 and 5 give 0.6 rather than 0.
    /// </summary>
    void SetupProgressBar(Image Bar, int Value, int maxValue)
    {

        Bar.fillAmount = (float)Value / (float)(maxValue-0);
    }

    /// <summary>
    /// Only legendary kickers change the background colour, and the colour of every other kicker
    /// stays as it was. A missing TalentBackground skips the step entirely.
    /// </summary>
    void RecolorProfileTabBasedOnLegendaryStatus()
    {
        if(TalentBackground != null)
        {
            if(_kicker.IsLegendary)
            {
                TalentBackground.color = new Color(LegendaryColor.r, LegendaryColor.g, LegendaryColor.b, LegendaryColor.a);
            }
        }
    }


    /// <summary>
    /// Serializable so that positionMarkers can be edited in the Inspector. Type is the dictionary
    /// key and Transform is the placement anchor; the code here does not read Name.
    /// </summary>
    [System.Serializable]
    public struct PositionMarker
    {
        public string Name;
        public Kicker.NewPositions Type;
        public Transform Transform;
    }
}
